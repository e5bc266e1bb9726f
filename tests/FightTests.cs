/*
 * Builds fights through GameRun. FaceLoneFoe enters a stage, sets every foe from 1 up to
 * stageenemy to state 0, and puts the player 40 pixels left of foe 0, facing it. The tests then
 * check the hp, gold and state fields after punches, after foe strikes, and after the player is
 * beaten.
 */
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Dragonflamehighschool2.Tests
{
    public class FightTests
    {
        /// <summary>Stage 2 with only foe 0 standing, the player facing it within reach.</summary>
        static GameRun FaceLoneFoe(int stage)
        {
            var run = new GameRun();
            run.EnterStage(stage);

            // The loop starts at 1, so foe 0 keeps its state and is the only one left standing.
            for (int i = 1; i < run.Player.stageenemy; i++)
            {
                run.Enemy[i].state = 0;
            }

            run.Player.x = run.Enemy[0].x - 40;
            run.Player.y = run.Enemy[0].y;
            run.Player.oy = run.Enemy[0].y;
            run.Player.dir = 1;
            return run;
        }

        [Fact]
        public void Punches_lower_a_foes_hp_by_ap_and_a_beaten_foe_pays_gold()
        {
            using var run = FaceLoneFoe(2);
            Character foe = run.Enemy[0];
            int gold = run.Player.gold;
            run.Press(Keys.X);
            run.Step(8);
            // The foe starts at 22 hp, so one punch that lands within 8 frames subtracts ap once:
            // with an ap of 3, hp must read 19.
            Assert.Equal(22 - run.Player.ap, foe.hp);

            // Punches repeat for at most 40 rounds, until the foe's state leaves 1. The Step(20)
            // before each press gives the previous attack time to end; MoveTests sees attackf back
            // at 0 after 20 frames.
            for (int i = 0; i < 40 && foe.state == 1; i++)
            {
                run.Step(20);
                run.Press(Keys.X);
                run.Step(40);
            }

            Assert.Equal(0, foe.state);
            Assert.Equal(3, run.Player.stageenemyd);
            Assert.True(run.Player.gold > gold);
        }

        [Fact]
        public void A_foe_in_reach_strikes_for_its_ap_less_the_players_dp()
        {
            using var run = FaceLoneFoe(3);
            int hp = run.Player.hp;

            // Waits at most 90 frames for the first change in hp, so the assert below sees exactly
            // one strike. With a foe ap of 8 and a dp of 2, the drop must be 6.
            for (int i = 0; i < 90 && run.Player.hp == hp; i++)
            {
                run.Step();
            }

            Assert.Equal(8 - run.Player.dp, hp - run.Player.hp);
            Assert.Equal(1, run.Player.damagef);
        }

        [Fact]
        public void A_beaten_player_retries_on_the_bands_first_stage_with_full_hp()
        {
            using var run = FaceLoneFoe(2);
            // Writing hp directly is enough: one frame later state is 0 and deadcount is 1.
            run.Player.hp = 0;
            run.Step();
            Assert.Equal(0, run.Player.state);
            Assert.Equal(1, run.Player.deadcount);
            // After 62 frames clearf reads 3, the same value PauseTests sees during a warp. After
            // 40 more frames the game is back in play on stage 1 with hp refilled to mhp.
            run.Step(62);
            Assert.Equal(3, run.Player.clearf);
            run.Step(40);
            Assert.Equal(1, run.Player.mode);
            Assert.Equal(1, run.Player.stage);
            Assert.Equal(run.Player.mhp, run.Player.hp);
        }
    }
}
