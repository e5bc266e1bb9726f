using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dragonflamehighschool2.Tests
{
    /// <summary>
    /// Runs the real Game1 one frame at a time under Xvfb, with keys held through MonoGame's own
    /// keyboard state, and reads the game's private fields the way a debugger would.
    /// </summary>
    sealed class GameRun : IDisposable
    {
        public readonly Game1 Game;
        public readonly string SaveRoot;
        readonly List<Keys> keys = new List<Keys>();

        public GameRun(string saveRoot = null)
        {
            // The storage replacement keeps its containers under LocalApplicationData.
            SaveRoot = saveRoot ?? Path.Combine(Path.GetTempPath(), "df2-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(SaveRoot);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveRoot);
            Game = new Game1();
            Game.IsFixedTimeStep = false;
            Game.InactiveSleepTime = TimeSpan.Zero;
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { keys });
            Game.RunOneFrame();
        }

        public Character Player => Get<Character>("player");
        public Character[] Enemy => Get<Character[]>("enemy");
        public Character[] Obj => Get<Character[]>("obj");
        public int Frame => Get<int>("frame");

        public T Get<T>(string name)
        {
            return (T)typeof(Game1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
        }

        public void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Game.RunOneFrame();
            }
        }

        public void Hold(params Keys[] held)
        {
            keys.Clear();
            keys.AddRange(held);
        }

        /// <summary>Holds the keys for the given frames, then lets go for one frame.</summary>
        public void Press(Keys key, int frames = 2)
        {
            Hold(key);
            Step(frames);
            Hold();
            Step(1);
        }

        /// <summary>Title: waits for the fade, confirms once to load the save.</summary>
        public void Load()
        {
            Step(52);
            Press(Keys.Z);
        }

        /// <summary>
        /// Loads, starts from the title with the opening story already seen, then puts the player
        /// on the given stage the way MapInit builds it, with input open (frame past 50).
        /// </summary>
        public void EnterStage(int stage)
        {
            if (Player.loadf == 0)
            {
                Load();
            }

            Player.storyf = 0;
            Step(16);
            Press(Keys.Z);
            Step(52);
            Assert.Equal(1, Player.mode);
            Player.stage = stage;
            Game.MapInit();
            Step(52);
        }

        /// <summary>Draws one frame and reads it back from the back buffer.</summary>
        public Color[] Screen()
        {
            typeof(Game1).GetMethod("Draw", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Game, new object[] { new GameTime() });
            Color[] pixels = new Color[640 * 480];
            Game.GraphicsDevice.GetBackBufferData(pixels);
            return pixels;
        }

        public void Dispose()
        {
            Game.Dispose();
            // Disposing a game shuts OpenAL down for the process; let the next game start it again.
            FieldInfo state = typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
            state.SetValue(null, Enum.ToObject(state.FieldType, 0));
        }
    }
}
