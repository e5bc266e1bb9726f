/*
 * Drives the shop screens. Walking up at x 320 opens a shop whose number depends on the stage: 6
 * gives shop 1, 7 gives shop 2 and 13 gives shop 8. Z buys the current row and X leaves.
 * WalkUpAtTheDoor places the player, holds Up until shopf is non-zero or the frame budget runs
 * out, then releases. The 55-frame steps before each press come before every input these tests
 * make inside a shop.
 */
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Dragonflamehighschool2.Tests
{
    public class ShopTests
    {
        static void WalkUpAtTheDoor(GameRun run, int frames)
        {
            run.Player.x = 320;
            run.Hold(Keys.Up);

            // Stopping once shopf is non-zero keeps Up from being held inside the shop; a short
            // budget such as 45 lets a caller check that the door stays shut.
            for (int i = 0; i < frames && run.Player.shopf == 0; i++)
            {
                run.Step();
            }

            run.Hold();
        }

        [Fact]
        public void Walking_up_at_the_stage_6_door_opens_shop_1_where_Z_buys_skill1_and_X_leaves()
        {
            using var run = new GameRun();
            run.EnterStage(6);
            run.Player.gold = 300;
            WalkUpAtTheDoor(run, 200);
            Assert.Equal(1, run.Player.shopf);
            Assert.Equal(1, run.Player.shopmenuno);

            run.Step(55);
            // With 300 gold, buying skill1 leaves 0, so this row costs all 300.
            run.Press(Keys.Z);
            Assert.Equal(1, run.Player.skill1);
            Assert.Equal(0, run.Player.gold);

            run.Step(55);
            run.Press(Keys.X);
            Assert.Equal(0, run.Player.shopf);
            float x = run.Player.x;
            // After leaving, holding Right must raise x within 30 frames, showing that movement is
            // back with the player.
            run.Hold(Keys.Right);
            run.Step(30);
            Assert.True(run.Player.x > x);
        }

        [Fact]
        public void Shop_8s_row_1_takes_100_gold_and_lands_on_stage_18_in_play()
        {
            using var run = new GameRun();
            run.EnterStage(13);
            run.Player.gold = 300;
            WalkUpAtTheDoor(run, 200);
            Assert.Equal(8, run.Player.shopf);

            run.Step(55);
            // Row 1 of shop 8 costs 100 (300 to 200); 40 frames later the player is on stage 18 in
            // mode 1 at x 192 with Enemy[0].state 1.
            run.Press(Keys.Z);
            Assert.Equal(200, run.Player.gold);
            run.Step(40);
            Assert.Equal(18, run.Player.stage);
            Assert.Equal(1, run.Player.mode);
            Assert.Equal(192, run.Player.x);
            Assert.Equal(1, run.Enemy[0].state);
        }

        [Fact]
        public void A_shop_does_not_open_again_within_50_frames_of_leaving()
        {
            using var run = new GameRun();
            run.EnterStage(7);
            WalkUpAtTheDoor(run, 200);
            Assert.Equal(2, run.Player.shopf);
            run.Step(55);
            run.Press(Keys.X);
            Assert.Equal(0, run.Player.shopf);
            // shopframe is read at leaving; a 45-frame walk finds the door shut, the next walk
            // opens it, and the two readings must differ by exactly 51.
            int left = run.Player.shopframe;

            WalkUpAtTheDoor(run, 45);
            Assert.Equal(0, run.Player.shopf);
            WalkUpAtTheDoor(run, 200);
            Assert.Equal(2, run.Player.shopf);
            Assert.Equal(51, run.Player.shopframe - left);
        }
    }
}
