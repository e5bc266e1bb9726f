/*
 * Checks that a stage change writes a save file under the run's save root, and that a new GameRun
 * given that root loads the saved values instead of defaults. WalkOffRight holds Right until the
 * stage number changes, then releases the keys and asserts the player moved exactly one stage on.
 * The second test saves twice, with smaller numbers the second time, and expects the later values
 * to load.
 */
using System.IO;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Dragonflamehighschool2.Tests
{
    public class SaveTests
    {
        static void WalkOffRight(GameRun run)
        {
            int stage = run.Player.stage;
            run.Hold(Keys.Right);

            // The 900-frame cap keeps the loop from running forever if the stage never changes;
            // the Assert below then fails instead.
            for (int i = 0; i < 900 && run.Player.stage == stage; i++)
            {
                run.Step();
            }

            run.Hold();
            Assert.Equal(stage + 1, run.Player.stage);
        }

        [Fact]
        public void First_confirm_loads_defaults_and_a_stage_change_save_carries_into_a_new_game()
        {
            string root;

            using (var run = new GameRun())
            {
                root = run.SaveRoot;
                // The first Load on a fresh root is expected to give defaults: loadf 1, mhp 50, ap
                // and dp 6, highstage 1.
                run.Load();
                Assert.Equal(1, run.Player.loadf);
                Assert.Equal(50, run.Player.mhp);
                Assert.Equal(6, run.Player.ap);
                Assert.Equal(6, run.Player.dp);
                Assert.Equal(1, run.Player.highstage);

                run.EnterStage(2);
                run.Player.gold = 345;
                WalkOffRight(run);
                Assert.True(File.Exists(Path.Combine(root, "Dragonflamehighschool2Savedata", "Dragonflamehighschool2Savedata.xml")));
                Assert.Equal(1, run.Player.savedf);
            }

            // Passing root reuses the first run's save directory, so Load reads the file written
            // above.
            using (var next = new GameRun(root))
            {
                next.Load();
                Assert.Equal(345, next.Player.gold);
                Assert.Equal(2, next.Player.highstage);
            }
        }

        [Fact]
        public void A_save_of_smaller_numbers_after_larger_ones_still_loads()
        {
            string root;

            using (var run = new GameRun())
            {
                root = run.SaveRoot;
                run.EnterStage(2);
                run.Player.gold = 123456789;
                run.Player.mhp = 999;
                // WalkOffRight compares with the stage at its own start, so this walk expects 2 to
                // 3 and the later one 3 to 4.
                WalkOffRight(run);
                run.Step(60);
                run.Player.gold = 7;
                run.Player.mhp = 50;
                WalkOffRight(run);
            }

            using (var next = new GameRun(root))
            {
                // Gold 7 and mhp 50, rather than 123456789 and 999, show that the second, smaller
                // save is the one that loads.
                next.Load();
                Assert.Equal(7, next.Player.gold);
                Assert.Equal(50, next.Player.mhp);
            }
        }
    }
}
