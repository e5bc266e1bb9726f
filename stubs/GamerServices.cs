// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices, which MonoGame does not ship. The sign-in
// service is not rebuilt: nobody is ever signed in, so every pad's SignedInGamers entry is null.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class SignedInGamer
    {
    }

    public class SignedInGamerCollection
    {
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }

    public abstract class Gamer
    {
        static readonly SignedInGamerCollection signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers
        {
            get { return signedInGamers; }
        }
    }
}
