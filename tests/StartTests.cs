/*
 * Checks the title screen. mode is 0 at start, alpha is partway after 20 frames and 255 after 60,
 * and Z, Down, Down puts cursorf on 3. Confirming that row must leave every Texture2D instance
 * field of Game1, read by reflection, disposed.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Reflection;
using Xunit;

namespace Dragonflamehighschool2.Tests
{
    public class StartTests
    {
        [Fact]
        public void Title_fades_in_and_its_exit_row_unloads_every_texture()
        {
            using var run = new GameRun();
            Assert.Equal(0, run.Player.mode);
            run.Step(20);
            Assert.InRange(run.Player.alpha, 1, 254);
            run.Step(40);
            Assert.Equal(255, run.Player.alpha);

            run.Press(Keys.Z);
            run.Step(16);
            run.Press(Keys.Down);
            run.Step(16);
            run.Press(Keys.Down);
            Assert.Equal(3, run.Player.cursorf);
            run.Press(Keys.Z);
            run.Step(55);

            // Fields holding null fail the Texture2D pattern test and are skipped, which is how
            // the never-loaded ones pass.
            foreach (FieldInfo field in typeof(Game1).GetFields(BindingFlags.NonPublic | BindingFlags.Instance))
            {
                // charatex, charatex2, messagetex and messagetex2 are declared but never loaded.
                if (field.GetValue(run.Game) is Texture2D texture)
                {
                    Assert.True(texture.IsDisposed, field.Name);
                }
            }
        }
    }
}
