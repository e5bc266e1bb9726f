/*
 * Tests the pause menu: PauseAtRow opens it with Enter and moves down with Down, then each test
 * confirms a row with Z and checks frame, position, stage and mode.
 */
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Dragonflamehighschool2.Tests
{
    public class PauseTests
    {
        /// <summary>Opens the pause menu with Enter and moves its cursor down to the row.</summary>
        static void PauseAtRow(GameRun run, int row)
        {
            run.Press(Keys.Enter);
            Assert.Equal(1, run.Player.pausef);
            // Each press is followed by 10 frames before the next key. Rows count from 1, so
            // reaching row 3 takes two Downs.
            run.Step(10);

            for (int i = 1; i < row; i++)
            {
                run.Press(Keys.Down);
                run.Step(10);
            }

            Assert.Equal(row, run.Player.pauseno);
        }

        [Fact]
        public void Enter_stops_play_until_row_1_resumes_it()
        {
            using var run = new GameRun();
            run.EnterStage(2);
            PauseAtRow(run, 1);
            int frame = run.Frame;
            float x = run.Player.x;
            run.Hold(Keys.Right);
            run.Step(20);
            // While paused, the frame counter and x stay fixed even with Right held.
            Assert.Equal(frame, run.Frame);
            Assert.Equal(x, run.Player.x);

            run.Press(Keys.Z);
            Assert.Equal(0, run.Player.pausef);
            run.Hold(Keys.Right);
            run.Step(20);
            Assert.True(run.Frame > frame);
            Assert.True(run.Player.x > x);
        }

        [Fact]
        public void The_warp_menus_row_1_lands_on_stage_1_in_play()
        {
            using var run = new GameRun();
            run.EnterStage(6);
            PauseAtRow(run, 3);
            // Z on row 3 opens a second menu, with pausef 3. Confirming its first row with Z
            // starts the clearf 3 transition, and 40 frames later play is on stage 1.
            run.Press(Keys.Z);
            Assert.Equal(3, run.Player.pausef);
            run.Press(Keys.Z);
            Assert.Equal(3, run.Player.clearf);
            run.Step(40);
            Assert.Equal(1, run.Player.stage);
            Assert.Equal(1, run.Player.mode);
            Assert.Equal(0, run.Player.clearf);
        }

        [Fact]
        public void Row_4_quits_to_the_title()
        {
            using var run = new GameRun();
            run.EnterStage(6);
            PauseAtRow(run, 4);
            run.Press(Keys.Z);
            // Sixty frames cover the move back to the title, mode 0, with pausef cleared.
            run.Step(60);
            Assert.Equal(0, run.Player.mode);
            Assert.Equal(0, run.Player.pausef);
        }
    }
}
