/*
 * Movement tests hold a direction through GameRun and read the player's fields. They check the
 * move to the next stage, a jump that lands back on its floor line, the walk limits of stage 1,
 * and that one attack ends so the next can start.
 */
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Dragonflamehighschool2.Tests
{
    public class MoveTests
    {
        [Fact]
        public void Walking_right_reaches_the_next_stage_and_a_jump_lands_on_its_floor_line()
        {
            using var run = new GameRun();
            run.EnterStage(2);
            run.Hold(Keys.Right);
            int fading = 0;

            // fading adds up clearf on every frame while the stage is still 2. If clearf reads 1
            // during the fade, the range below means 15 to 30 fade frames pass before the stage
            // number changes.
            for (int i = 0; i < 900 && run.Player.stage == 2; i++)
            {
                run.Step();
                fading += run.Player.clearf;
            }

            // The stage changes once the fade has darkened the screen, not at once.
            Assert.InRange(fading, 15, 30);
            Assert.Equal(3, run.Player.stage);
            // The new stage places the player at x -19, the same left limit the stage 1 test stops
            // at.
            Assert.Equal(-19, run.Player.x);
            Assert.Equal(2, run.Player.highstage);

            run.Hold();
            // Fifty-two frames let input open again after the stage change, as in EnterStage.
            run.Step(52);
            float floor = run.Player.y;
            run.Press(Keys.Z);
            Assert.Equal(1, run.Player.jumpf);
            Assert.True(run.Player.y < floor);

            for (int i = 0; i < 60 && run.Player.jumpf == 1; i++)
            {
                run.Step();
            }

            Assert.Equal(0, run.Player.jumpf);
            Assert.Equal(floor, run.Player.y);
            // The loop stops on the very frame jumpf returns to 0, so chakuchiframe must equal the
            // current frame.
            Assert.Equal(run.Frame, run.Player.chakuchiframe);
        }

        [Fact]
        public void Bounds_hold_at_each_edge_of_stage_1_and_an_attack_ends_so_the_next_can_start()
        {
            using var run = new GameRun();
            run.EnterStage(1);
            // Stage 1 once passed: no intro, no foes, and nothing lies before it.
            run.Player.highstage = 2;
            run.Game.MapInit();
            run.Step(52);

            run.Hold(Keys.Left);
            // The limits are x -19 on the left, where clearf stays 0, y 194 going up and y 416
            // going down. 120 and 80 frames are long enough to reach each one.
            run.Step(120);
            Assert.Equal(-19, run.Player.x);
            Assert.Equal(0, run.Player.clearf);
            run.Hold(Keys.Up);
            run.Step(80);
            Assert.Equal(194, run.Player.y);
            run.Hold(Keys.Down);
            run.Step(120);
            Assert.Equal(416, run.Player.y);

            run.Hold(Keys.X);
            run.Step();
            Assert.Equal(1, run.Player.attackf);
            run.Hold();
            // An attack started by holding X for one frame is over 20 frames later. After 5 more
            // frames a new press starts another.
            run.Step(20);
            Assert.Equal(0, run.Player.attackf);
            run.Step(5);
            run.Press(Keys.X);
            Assert.Equal(1, run.Player.attackf);

            run.Hold(Keys.Right);
            run.Step(230);
            // The right edge stops the player at x 593 and, unlike the left edge, sets clearf to
            // 1.
            Assert.Equal(593, run.Player.x);
            Assert.Equal(1, run.Player.clearf);
        }
    }
}
