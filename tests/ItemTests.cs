/*
 * Item and grab tests: each enters a stage through GameRun and places the player by writing his
 * fields. X then takes an item or a foe and C throws it, and the tests follow itemf, tukamif, job,
 * jumpf and state while the throw flies and lands. The last test holds X with skill9 set and
 * follows the charged shot that is fired on release.
 */
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Dragonflamehighschool2.Tests
{
    public class ItemTests
    {
        [Fact]
        public void The_stage_2_item_is_taken_with_X_and_thrown_with_C_at_a_foe_then_lies_on_the_floor()
        {
            using var run = new GameRun();
            run.EnterStage(2);
            Character item = run.Obj[0];
            Character foe = run.Enemy[1];
            // On stage 2, Obj[0] must be the kind 2 item for the position below to put the player
            // over it.
            Assert.Equal(2, item.kind);

            // Stand over the item, with foe 1 a little way ahead on the same floor line.
            run.Player.x = 112;
            run.Player.y = 212;
            run.Player.oy = 212;
            run.Player.dir = 1;
            foe.x = 220;
            foe.y = 212;
            // One frame lets the game see the new position and raise the player's itemf to 1
            // before X is pressed.
            run.Step();
            Assert.Equal(1, run.Player.itemf);

            run.Press(Keys.X);
            Assert.Equal(1, run.Player.shagamif);
            // Twelve frames after the press, both the player's and the item's itemf read 2 while
            // the item is held.
            run.Step(12);
            Assert.Equal(2, run.Player.itemf);
            Assert.Equal(2, item.itemf);

            run.Step(20);
            run.Press(Keys.C);
            // job 1 marks the item in flight right after C is pressed.
            Assert.Equal(1, item.job);

            // Steps until job leaves 1, for at most 60 frames. The foe is 220 - 112 = 108 pixels
            // ahead on the same floor line, so the throw must lower its hp below the 22 it starts
            // with.
            for (int i = 0; i < 60 && item.job == 1; i++)
            {
                run.Step();
            }

            Assert.True(foe.hp < 22);
            Assert.Equal(0, item.job);
            Assert.Equal(1, item.state);
            Assert.Equal(0, item.itemf);
            Assert.Equal(0, run.Player.itemf);
        }

        [Fact]
        public void A_swung_stage_3_item_goes_back_to_its_hold_so_it_can_still_be_thrown()
        {
            using var run = new GameRun();
            run.EnterStage(3);
            Character item = run.Obj[0];
            run.Player.x = item.x - 16;
            run.Player.y = 194;
            run.Player.oy = 194;
            run.Step();
            run.Press(Keys.X);
            run.Step(12);
            // On stage 3 the held item reads itemf 4, not 2 as on stage 2.
            Assert.Equal(4, item.itemf);

            run.Step(45);
            // X while holding starts a swing, with attackf 14 and the item's itemf at 2. Thirty
            // frames later the item is back at 4, which lets the C below still throw it.
            run.Press(Keys.X);
            Assert.Equal(14, run.Player.attackf);
            Assert.Equal(2, item.itemf);
            run.Step(30);
            Assert.Equal(4, item.itemf);

            run.Step(30);
            run.Press(Keys.C);
            Assert.Equal(1, item.job);
        }

        [Fact]
        public void A_dizzy_foe_is_grabbed_with_X_and_thrown_with_C()
        {
            using var run = new GameRun();
            run.EnterStage(2);
            Character foe = run.Enemy[1];
            run.Player.x = foe.x - 36;
            run.Player.y = foe.y;
            run.Player.oy = foe.y;
            run.Player.dir = 1;
            // damagef 4, tukamif 1 and a damageframe of the current frame make foe 1 grabbable at
            // once, without hitting it first.
            foe.damagef = 4;
            foe.tukamif = 1;
            foe.damageframe = run.Frame;
            run.Step();
            Assert.Equal(1, run.Player.tukamif);

            run.Press(Keys.X);
            run.Step(12);
            Assert.Equal(2, run.Player.tukamif);
            Assert.Equal(2, foe.tukamif);

            run.Step(20);
            run.Press(Keys.C);
            Assert.Equal(3, foe.tukamif);

            // The thrown foe has jumpf 1 while it flies. The loop waits at most 60 frames for it
            // to land, when tukamif must be 0 and hp below 22.
            for (int i = 0; i < 60 && foe.jumpf == 1; i++)
            {
                run.Step();
            }

            Assert.Equal(0, foe.tukamif);
            Assert.True(foe.hp < 22);
        }

        [Fact]
        public void The_charged_shot_flies_ahead_until_it_leaves_the_screen()
        {
            using var run = new GameRun();
            run.EnterStage(6);
            run.Player.skill9 = 1;
            run.Hold(Keys.X);
            // Holding X for 50 frames with skill9 set gives attackf 12. Releasing it gives attackf
            // 20 and makes Obj[0] a shot of kind 10.
            run.Step(50);
            Assert.Equal(12, run.Player.attackf);
            run.Hold();
            run.Step();
            Assert.Equal(20, run.Player.attackf);
            Character shot = run.Obj[0];
            Assert.Equal(10, shot.kind);
            float x = shot.x;
            run.Step(5);
            Assert.True(shot.x > x);

            // The loop ends once the shot's state drops to 0, which must happen only after its x
            // has passed 640, the right edge of the screen.
            for (int i = 0; i < 120 && shot.state == 1; i++)
            {
                run.Step();
            }

            Assert.Equal(0, shot.state);
            Assert.True(shot.x > 640);
        }
    }
}
