/*
 * Follows a new game through the story pages into stage 1's scripted intro, and checks that
 * leaving stage 17 plays the ending, saves highstage 18 and returns to the title with score reset.
 * StepTo runs to an absolute run.Frame rather than for a count of frames, so the intro checks fall
 * on fixed frame numbers.
 */
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Dragonflamehighschool2.Tests
{
    public class StoryTests
    {
        /// <summary>
        /// Does nothing when run.Frame is already at or past frame.
        /// </summary>
        static void StepTo(GameRun run, int frame)
        {
            while (run.Frame < frame)
            {
                run.Step();
            }
        }

        [Fact]
        public void A_new_game_pages_through_the_story_into_the_stage_1_intro()
        {
            using var run = new GameRun();
            run.Load();
            Assert.Equal(1, run.Player.storyf);
            run.Step(16);
            run.Press(Keys.Z);
            // One Z gives mode 2; another Z brings storyf to 10, and a third Z enters play (mode
            // 1) with storyf cleared.
            Assert.Equal(2, run.Player.mode);
            run.Step(55);
            run.Press(Keys.Z);
            run.Step(55);
            Assert.Equal(10, run.Player.storyf);
            run.Step(50);
            run.Press(Keys.Z);
            Assert.Equal(1, run.Player.mode);
            Assert.Equal(0, run.Player.storyf);

            // The intro walks the player in; the keys do nothing until frame 870.
            StepTo(run, 200);
            float x = run.Player.x;
            // Holding Left and X from frame 200 to 400 must neither move the player nor set
            // attackf.
            run.Hold(Keys.Left, Keys.X);
            StepTo(run, 400);
            Assert.Equal(x, run.Player.x);
            Assert.Equal(0, run.Player.attackf);
            run.Hold();

            StepTo(run, 869);
            // At frame 869 enemies 0 to 2 have state 0 and stageenemyd is 3; by frame 1000
            // Enemy[3] must have closed more than 100 of the x gap, and X then sets attackf.
            Assert.Equal(0, run.Enemy[0].state + run.Enemy[1].state + run.Enemy[2].state);
            Assert.Equal(3, run.Player.stageenemyd);
            float gap = run.Enemy[3].x - run.Player.x;
            StepTo(run, 1000);
            Assert.True(run.Enemy[3].x - run.Player.x < gap - 100);
            run.Press(Keys.X);
            Assert.Equal(1, run.Player.attackf);
        }

        [Fact]
        public void Leaving_stage_17_plays_the_ending_which_saves_and_returns_to_the_title()
        {
            string root;

            using (var run = new GameRun())
            {
                root = run.SaveRoot;
                run.Load();
                // With highstage 17 and storyf cleared, the confirm that follows is expected to
                // land on stage 12 instead of the story.
                run.Player.highstage = 17;
                run.Player.storyf = 0;
                run.Step(16);
                run.Press(Keys.Z);
                run.Step(52);
                Assert.Equal(12, run.Player.stage);

                run.Hold(Keys.Right);

                // Right is held for up to 2000 frames until mode becomes 3, which the test expects
                // on stage 18.
                for (int i = 0; i < 2000 && run.Player.mode != 3; i++)
                {
                    run.Step();
                }

                run.Hold();
                Assert.Equal(3, run.Player.mode);
                Assert.Equal(18, run.Player.stage);
                // Setting score to 1234 lets the later check for 0 show that the return to the
                // title resets it.
                run.Player.score = 1234;

                // The roll is about 4,100 frames; drawing each would take most of the test run.
                for (int i = 0; i < 4200 && run.Player.alpha14 < 255; i++)
                {
                    run.Game.SuppressDraw();
                    run.Step();
                }

                // alpha14 reaching 255 marks the end of the roll; Z and 60 frames then give mode
                // 0.
                Assert.Equal(255, run.Player.alpha14);
                run.Press(Keys.Z);
                run.Step(60);
                Assert.Equal(0, run.Player.mode);
                Assert.Equal(0, run.Player.score);
            }

            using (var next = new GameRun(root))
            {
                next.Load();
                // A fresh run on the same root reading highstage 18 shows that the ending wrote
                // the save.
                Assert.Equal(18, next.Player.highstage);
            }
        }
    }
}
