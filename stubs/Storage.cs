// Small working replacement for XNA's Microsoft.Xna.Framework.Storage, which MonoGame does not ship.
// There is one device and no selector screen, so BeginShowSelector completes at once. A container is a
// real folder, named by the container name, under the user's LocalApplicationData folder.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            return Completed(new StorageDevice(), callback);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), displayName);
            Directory.CreateDirectory(folder);
            return Completed(new StorageContainer(folder), callback);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return ((Task<StorageContainer>)result).Result;
        }

        /// <summary>
        /// Task.FromResult gives an already completed result whose AsyncState is null, and the
        /// callback runs here before Begin returns. The state argument of either Begin method is
        /// therefore never handed back, unlike the usual Begin/End pattern.
        /// </summary>
        static IAsyncResult Completed<T>(T value, AsyncCallback callback)
        {
            Task<T> task = Task.FromResult(value);
            if (callback != null)
            {
                callback(task);
            }
            return task;
        }
    }

    public sealed class StorageContainer : IDisposable
    {
        readonly string folder;
        bool disposed;

        internal StorageContainer(string folder)
        {
            this.folder = folder;
        }

        public Stream OpenFile(string file, FileMode fileMode)
        {
            return OpenFile(file, fileMode, FileAccess.ReadWrite);
        }

        public Stream OpenFile(string file, FileMode fileMode, FileAccess fileAccess)
        {
            return new FileStream(PathOf(file), fileMode, fileAccess);
        }

        public bool FileExists(string file)
        {
            return File.Exists(PathOf(file));
        }

        public void Dispose()
        {
            disposed = true;
        }

        string PathOf(string file)
        {
            if (disposed)
            {
                throw new ObjectDisposedException(nameof(StorageContainer));
            }
            return Path.Combine(folder, file);
        }
    }
}
