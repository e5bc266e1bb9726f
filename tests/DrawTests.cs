/*
 * Drives the game through GameRun and compares pixel colours read back by two Screen calls, one
 * before and one after input. It checks that the title cursor changes pixels after Down, and that
 * a player held walking right changes the pixel at the spot where he stood.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Dragonflamehighschool2.Tests
{
    public class DrawTests
    {
        static Color At(Color[] screen, float x, float y)
        {
            // The screen is 640 pixels wide and stored row by row, so the point (140, 256) is
            // index 256 * 640 + 140 = 163980. Fractional coordinates are truncated.
            return screen[(int)y * 640 + (int)x];
        }

        [Fact]
        public void The_title_cursor_and_a_walking_player_move_on_screen()
        {
            using var run = new GameRun();
            run.Load();
            run.Step(20);
            Color[] before = run.Screen();
            run.Press(Keys.Down);
            Assert.Equal(2, run.Player.cursorf);
            Color[] after = run.Screen();
            // The cursor stands left of the menu, one row per cursorf.
            Assert.NotEqual(At(before, 140, 256), At(after, 140, 256));
            Assert.NotEqual(At(before, 140, 296), At(after, 140, 296));

            run.Step(16);
            // Up puts the cursor back where it started, so the Z that EnterStage presses confirms
            // the same row as in the other tests.
            run.Press(Keys.Up);
            run.EnterStage(6);
            // The sample point, 32 pixels right of and below the player's position, is taken
            // before walking, so the same point can be compared after he moves off it.
            float x = run.Player.x + 32;
            float y = run.Player.y + 32;
            Color[] standing = run.Screen();
            run.Hold(Keys.Right);
            run.Step(30);
            Color[] walked = run.Screen();
            Assert.NotEqual(At(standing, x, y), At(walked, x, y));
        }
    }
}
