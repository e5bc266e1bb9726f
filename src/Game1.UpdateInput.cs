/*
 * Turns one update's keyboard state and the gamePadStates entry at player.index into changes of
 * player, enemy, obj, effect2, cue, frame, gameData and dataStatus, choosing the work by
 * player.mode. Mode 0 fades a three-row menu in and out, first requesting a storage device with
 * dataStatus "load" and later entering play. Mode 2 steps through screens picked by storyf, and
 * mode 3 runs frame-timed alpha layers before requesting a device with dataStatus "save". In mode
 * 1, clearf drives stage changes and a shared gate admits the Z, X and C handling, movement and
 * the pausef menu, while another branch runs the shopf menu. Latches such as dashkey, changekey,
 * pausekey and Bkey make one press act only once.
 */
using System.IO.IsolatedStorage;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Dragonflamehighschool2
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        private void UpdateInput()
        {
            // Sampled once so every branch in this update sees the same keys. The local copy
            // shadows the keyboardState field, which is written only at the very end of the
            // method.
            KeyboardState keyboardState = Keyboard.GetState();

            // Unlike the menu keys, F1 has no latch field. ToggleFullScreen runs on every update
            // in which the key is down, in any mode, before the mode chain is entered.
            if (keyboardState.IsKeyDown(Keys.F1))
            {
                graphics.ToggleFullScreen();
            }

            // The mode tests form one else-if chain, so a mode set inside one branch is first
            // acted on in the next update. Within mode 0, startf 0 fades in and reads the menu,
            // and startf 1 fades out and then acts on cursorf.
            if (player.mode == 0)
            {
                if (player.startf == 0)
                {
                    // alpha rises by 5 per update and is pinned at 255, so from 0 it takes 51
                    // updates. The confirm test below waits for the full 255, so confirm presses
                    // during the fade-in are ignored, although the language and row moves further
                    // down do not check alpha.
                    if (player.alpha >= 255)
                    {
                        player.alpha = 255;
                    }
                    else
                    {
                        player.alpha += 5;
                    }

                    // dashkey is the latch for the confirm keys. It drops to 0 only when Z, Enter,
                    // A and Start are all up, and the load request sets it to 1, so the press that
                    // opened the selector cannot also start the game on a later update.
                    if (!keyboardState.IsKeyDown(Keys.Z) &&
                        !keyboardState.IsKeyDown(Keys.Enter))
                    {
                        if (gamePadStates[player.index].Buttons.A != ButtonState.Pressed &&
                            gamePadStates[player.index].Buttons.Start != ButtonState.Pressed)
                        {
                            player.dashkey = 0;
                        }
                    }

                    // && binds tighter than ||, so this reads as any one of Z, Enter, A or Start
                    // held while alpha is 255. Both the load request and the row actions below
                    // hang off this one test.
                    if (keyboardState.IsKeyDown(Keys.Z) &&
                        player.alpha >= 255 ||
                        keyboardState.IsKeyDown(Keys.Enter) &&
                        player.alpha >= 255 ||
                        gamePadStates[player.index].Buttons.A == ButtonState.Pressed &&
                        player.alpha >= 255 ||
                        gamePadStates[player.index].Buttons.Start == ButtonState.Pressed &&
                        player.alpha >= 255)
                    {
                        if (player.index == 1)
                        {
                            SignedInGamer gamer = Gamer.SignedInGamers[PlayerIndex.One];
                        }
                        else if (player.index == 2)
                        {
                            SignedInGamer gamer = Gamer.SignedInGamers[PlayerIndex.Two];
                        }
                        else if (player.index == 3)
                        {
                            SignedInGamer gamer = Gamer.SignedInGamers[PlayerIndex.Three];
                        }
                        else if (player.index == 4)
                        {
                            SignedInGamer gamer = Gamer.SignedInGamers[PlayerIndex.Four];
                        }

                        // This reduces to loadf 0 with a confirm key held, which the outer test
                        // already ensures. It plays "pause", sets dataStatus to "load" and calls
                        // BeginShowSelector for PlayerIndex.One whatever player.index is, keeping
                        // the async handle in result; nothing in this method completes it. loadf
                        // is never changed here, so the row actions and cursor moves stay locked
                        // until loadf becomes 1 outside this method.
                        if (player.loadf == 0 &&
                            gamePadStates[player.index].Buttons.A == ButtonState.Pressed ||
                            player.loadf == 0 &&
                            gamePadStates[player.index].Buttons.Start == ButtonState.Pressed ||
                            player.loadf == 0 &&
                            keyboardState.IsKeyDown(Keys.Z) ||
                            player.loadf == 0 &&
                            keyboardState.IsKeyDown(Keys.Enter))
                        {
                            soundBank.GetCue("pause").Play();
                            dataStatus = "load";
                            result = StorageDevice.BeginShowSelector(PlayerIndex.One, null, null);
                            player.dashkey = 1;
                        }
                        else if (player.cursorf == 1 &&
                                 player.loadf == 1 &&
                                 player.dashkey == 0)
                        {
                            // Row 1 with loadf 1 and a fresh press (dashkey 0) begins play.
                            // Setting startf 1 shuts off this menu and starts the fade-out below,
                            // which picks mode 1 or mode 2 from storyf once alpha reaches 0.
                            // dashkey is not set here because the startf 0 branch is no longer
                            // entered.
                            player.startf = 1;

                            // highstage picks the entry stage: 3 or less gives 1, 4 to 7 gives 4,
                            // 8 to 11 gives 8, and anything higher gives 12. For example highstage
                            // 6 gives stage 4 and highstage 17 gives 12. The clearf 3 handling in
                            // mode 1 uses the same bands for stages up to 11.
                            if (player.highstage <= 3)
                            {
                                player.stage = 1;
                            }
                            else if (player.highstage <= 7)
                            {
                                player.stage = 4;
                            }
                            else if (player.highstage <= 11)
                            {
                                player.stage = 8;
                            }
                            else
                            {
                                player.stage = 12;
                            }

                            // x, ox, y, oy and dir get the same values the clearf 3 handling uses,
                            // and hp is set to mhp. All of this happens before MapInit runs, so
                            // MapInit runs with the chosen stage already set.
                            player.x = 96;
                            player.ox = 96;
                            player.y = 224;
                            player.oy = 224;
                            player.dir = 1;
                            player.hp = player.mhp;
                            MapInit();
                            soundBank.GetCue("hit2").Play();

                            // With storyf 0 the stage band picks the cue: 1 to 4 "stage", 5 to 8
                            // "stage2", 9 to 12 "stage3", 13 to 16 "stage4", 17 "stage5", 18 and
                            // 19 "stage6", 20 "stage7". From this menu only stages 1, 4, 8 and 12
                            // occur, giving "stage", "stage", "stage2" and "stage3". The same band
                            // table recurs at every stage cue change in this method.
                            if (player.storyf == 0)
                            {
                                // Stop comes first so the old cue ends at once. GetCue then
                                // replaces cue only when it reports not prepared, and Play starts
                                // whichever cue is held. Every cue change in this method follows
                                // this stop, test, fetch and play order.
                                cue.Stop(AudioStopOptions.Immediate);

                                if (player.stage >= 1 && player.stage <= 4)
                                {
                                    if (!cue.IsPrepared)
                                    {
                                        cue = soundBank.GetCue("stage");
                                    }
                                }
                                else if (player.stage >= 5 && player.stage <= 8)
                                {
                                    if (!cue.IsPrepared)
                                    {
                                        cue = soundBank.GetCue("stage2");
                                    }
                                }
                                else if (player.stage >= 9 && player.stage <= 12)
                                {
                                    if (!cue.IsPrepared)
                                    {
                                        cue = soundBank.GetCue("stage3");
                                    }
                                }
                                else if (player.stage >= 13 && player.stage <= 16)
                                {
                                    if (!cue.IsPrepared)
                                    {
                                        cue = soundBank.GetCue("stage4");
                                    }
                                }
                                else if (player.stage == 17)
                                {
                                    if (!cue.IsPrepared)
                                    {
                                        cue = soundBank.GetCue("stage5");
                                    }
                                }
                                else if (player.stage == 18 ||
                                         player.stage == 19)
                                {
                                    if (!cue.IsPrepared)
                                    {
                                        cue = soundBank.GetCue("stage6");
                                    }
                                }
                                else if (player.stage == 20)
                                {
                                    if (!cue.IsPrepared)
                                    {
                                        cue = soundBank.GetCue("stage7");
                                    }
                                }

                                cue.Play();
                            }
                            else if (player.storyf == 1)
                            {
                                // storyf 1 takes the "opening" cue instead of a stage cue. The
                                // fade-out then sends play to mode 2 rather than mode 1, and that
                                // "opening" cue keeps running through the first mode 2 screen.
                                cue.Stop(AudioStopOptions.Immediate);

                                if (!cue.IsPrepared)
                                {
                                    cue = soundBank.GetCue("opening");
                                }

                                cue.Play();
                            }
                        }
                        else if (player.cursorf == 3)
                        {
                            // Row 3 tests neither loadf nor dashkey, but the cursor can only reach
                            // it through the row moves below, which need loadf 1. It plays "end",
                            // and the fade-out ends in Exit. Row 2 has no confirm action at all;
                            // it only reacts to left and right.
                            player.startf = 1;
                            soundBank.GetCue("end").Play();
                        }
                    }

                    // The language row needs at least 8 updates since keyframe, cursorf 2 and
                    // loadf 1. keyframe is shared with the row moves below, so a row change also
                    // delays a language change by the same counter, and the reverse.
                    if (frame - player.keyframe >= 8 &&
                        player.cursorf == 2 &&
                        player.loadf == 1)
                    {
                        // Right only moves lang from 1 to 0 and Left only from 0 to 1. Holding the
                        // side that is already set does nothing, plays no "cursor" sound and
                        // leaves keyframe alone. Right wins when both sides are held, because Left
                        // sits in the else branch.
                        if (keyboardState.IsKeyDown(Keys.Right) ||
                            gamePadStates[player.index].DPad.Right == ButtonState.Pressed ||
                            gamePadStates[player.index].ThumbSticks.Left.X > 0)
                        {
                            if (player.lang == 1)
                            {
                                player.lang = 0;
                                soundBank.GetCue("cursor").Play();
                                player.keyframe = frame;
                            }
                        }
                        else if (keyboardState.IsKeyDown(Keys.Left) ||
                                 gamePadStates[player.index].DPad.Left == ButtonState.Pressed ||
                                 gamePadStates[player.index].ThumbSticks.Left.X < 0)
                        {
                            if (player.lang == 0)
                            {
                                player.lang = 1;
                                soundBank.GetCue("cursor").Play();
                                player.keyframe = frame;
                            }
                        }
                    }

                    // Row moves need loadf 1, at least 15 updates since keyframe and frame above
                    // 20. Because keyframe takes the current frame on each move, a held direction
                    // steps one row every 15 updates rather than racing through the rows.
                    if (player.loadf == 1 &&
                        frame - player.keyframe >= 15 && frame > 20)
                    {
                        // The stick counts only when its X is exactly 0, so a diagonal push moves
                        // nothing, while the D-pad and the Up key have no such rule. cursorf stays
                        // in 1 to 3: Up acts only from 2 or 3 and Down only from 1 or 2, and Up
                        // wins when both are held.
                        if (keyboardState.IsKeyDown(Keys.Up) ||
                            gamePadStates[player.index].DPad.Up == ButtonState.Pressed ||
                            gamePadStates[player.index].ThumbSticks.Left.Y > 0 &&
                            gamePadStates[player.index].ThumbSticks.Left.X == 0)
                        {
                            if (player.cursorf == 2 || player.cursorf == 3)
                            {
                                player.cursorf -= 1;
                                player.keyframe = frame;
                                soundBank.GetCue("cursor").Play();
                            }
                        }
                        else if (keyboardState.IsKeyDown(Keys.Down) ||
                                 gamePadStates[player.index].DPad.Down == ButtonState.Pressed ||
                                 gamePadStates[player.index].ThumbSticks.Left.Y < 0 &&
                                 gamePadStates[player.index].ThumbSticks.Left.X == 0)
                        {
                            if (player.cursorf == 1 || player.cursorf == 2)
                            {
                                player.cursorf += 1;
                                player.keyframe = frame;
                                soundBank.GetCue("cursor").Play();
                            }
                        }
                    }
                }
                else if (player.startf == 1)
                {
                    // The fade-out runs at 5 per update, so from 255 it takes 51 updates before
                    // cursorf is acted on. startf goes back to 0 so whichever screen comes next
                    // begins with its own fade-in from alpha 0.
                    if (player.alpha <= 0)
                    {
                        player.alpha = 0;
                        player.startf = 0;

                        // Row 1 leads to mode 2 when storyf is 1, the same value that chose the
                        // "opening" cue at the confirm, and to mode 1 otherwise. frame restarts at
                        // 0 because mode 1's first-visit stage 1 sequence and its input gate are
                        // keyed to frame values counted from here.
                        if (player.cursorf == 1)
                        {
                            if (player.storyf == 1)
                            {
                                player.mode = 2;
                            }
                            else
                            {
                                player.mode = 1;
                            }

                            frame = 0;
                        }
                        else if (player.cursorf == 3)
                        {
                            // Exit runs only once alpha has reached 0, so the fade started by the
                            // row 3 confirm always completes first; that is 51 updates after a
                            // confirm made at full alpha.
                            Exit();
                        }
                    }
                    else
                    {
                        player.alpha -= 5;
                    }
                }
            }
            else if (player.mode == 2)
            {
                // Mode 2 screens: a confirm picks the cue from storyf and starts a fade-out, and
                // at alpha 0 storyf decides the next step. storyf 2 and 8 go to mode 3, 1 becomes
                // 10 and stays in mode 2, 11 returns to mode 0 and any other value enters mode 1.
                if (player.startf == 0)
                {
                    // The same 5-per-update fade-in as mode 0; the confirm below waits for alpha
                    // 255, so a screen cannot be passed during its first 51 updates from alpha 0.
                    if (player.alpha >= 255)
                    {
                        player.alpha = 255;
                    }
                    else
                    {
                        player.alpha += 5;
                    }

                    // The confirm keys count as released only when Enter, Z, A and Start are all
                    // up. Unlike mode 0, the confirm below also requires dashkey 0, so a key still
                    // held from the previous screen must be let go before this screen reacts.
                    if (!keyboardState.IsKeyDown(Keys.Enter) &&
                        !keyboardState.IsKeyDown(Keys.Z))
                    {
                        if (gamePadStates[player.index].Buttons.A != ButtonState.Pressed &&
                            gamePadStates[player.index].Buttons.Start != ButtonState.Pressed)
                        {
                            player.dashkey = 0;
                        }
                    }

                    if (player.dashkey == 0)
                    {
                        if (keyboardState.IsKeyDown(Keys.Enter) &&
                            player.alpha >= 255 ||
                            keyboardState.IsKeyDown(Keys.Z) &&
                            player.alpha >= 255 ||
                            gamePadStates[player.index].Buttons.A == ButtonState.Pressed &&
                            player.alpha >= 255 ||
                            gamePadStates[player.index].Buttons.Start == ButtonState.Pressed &&
                            player.alpha >= 255)
                        {
                            // dashkey 1 stops the same hold from confirming the next screen after
                            // it fades in, and startf 1 begins the fade-out handled in the startf
                            // 1 branch below.
                            player.dashkey = 1;
                            player.startf = 1;

                            // The cue choice at confirm: storyf 2 switches to "ending", storyf 1
                            // keeps the current cue so "opening" from the menu runs on, storyf 11
                            // only stops the cue, and any other storyf runs MapInit and starts the
                            // stage band cue. storyf 8 takes that last path, and its stage cue is
                            // then replaced by "ending" when the fade ends.
                            if (player.storyf == 2)
                            {
                                cue.Stop(AudioStopOptions.Immediate);

                                if (!cue.IsPrepared)
                                {
                                    cue = soundBank.GetCue("ending");
                                }

                                cue.Play();
                            }
                            else if (player.storyf == 1)
                            {
                            }
                            else if (player.storyf == 11)
                            {
                                cue.Stop(AudioStopOptions.Immediate);
                            }
                            else
                            {
                                // MapInit runs at the confirm, before the fade-out, so the stage
                                // is already prepared when the fade end sets mode 1. With storyf
                                // 10, left by a first story screen, this is the path that prepares
                                // the stage.
                                MapInit();
                                cue.Stop(AudioStopOptions.Immediate);

                                if (player.stage >= 1 && player.stage <= 4)
                                {
                                    if (!cue.IsPrepared)
                                    {
                                        cue = soundBank.GetCue("stage");
                                    }
                                }
                                else if (player.stage >= 5 && player.stage <= 8)
                                {
                                    if (!cue.IsPrepared)
                                    {
                                        cue = soundBank.GetCue("stage2");
                                    }
                                }
                                else if (player.stage >= 9 && player.stage <= 12)
                                {
                                    if (!cue.IsPrepared)
                                    {
                                        cue = soundBank.GetCue("stage3");
                                    }
                                }
                                else if (player.stage >= 13 && player.stage <= 16)
                                {
                                    if (!cue.IsPrepared)
                                    {
                                        cue = soundBank.GetCue("stage4");
                                    }
                                }
                                else if (player.stage == 17)
                                {
                                    if (!cue.IsPrepared)
                                    {
                                        cue = soundBank.GetCue("stage5");
                                    }
                                }
                                else if (player.stage == 18 ||
                                         player.stage == 19)
                                {
                                    if (!cue.IsPrepared)
                                    {
                                        cue = soundBank.GetCue("stage6");
                                    }
                                }
                                else if (player.stage == 20)
                                {
                                    if (!cue.IsPrepared)
                                    {
                                        cue = soundBank.GetCue("stage7");
                                    }
                                }

                                cue.Play();
                            }
                        }
                    }
                }
                else if (player.startf == 1)
                {
                    // Trace from the menu with storyf 1: the first confirm keeps "opening", and
                    // this fade end sets storyf 10 with startf 0, so the screen fades in again.
                    // The next confirm runs MapInit and starts the stage cue, and the following
                    // fade end clears storyf and sets mode 1.
                    if (player.alpha <= 0)
                    {
                        player.alpha = 0;
                        player.startf = 0;
                        // frame restarts at 0 here, and mode 3's alpha windows and mode 1's frame
                        // gates both count from it.
                        frame = 0;

                        if (player.storyf == 2)
                        {
                            // storyf 2 already switched to "ending" at the confirm, so only x, y
                            // and mode change here. storyf 8 starts "ending" at this point instead
                            // and uses y 170 rather than 280. storyf keeps its value, and mode 3
                            // clears it when it finishes.
                            player.x = -100;
                            player.y = 280;
                            player.mode = 3;
                        }
                        else if (player.storyf == 8)
                        {
                            cue.Stop(AudioStopOptions.Immediate);

                            if (!cue.IsPrepared)
                            {
                                cue = soundBank.GetCue("ending");
                            }

                            cue.Play();
                            player.x = -100;
                            player.y = 170;
                            player.mode = 3;
                        }
                        else if (player.storyf == 1)
                        {
                            // storyf 10 keeps mode 2, so the next update enters the startf 0
                            // branch again with alpha 0 and fades a further screen in; that
                            // screen's confirm then takes the MapInit path.
                            player.storyf = 10;
                        }
                        else if (player.storyf == 11)
                        {
                            // storyf 11 returns to mode 0 with score cleared. The confirm for
                            // storyf 11 only stopped the cue, so mode 0 starts with no cue started
                            // from here.
                            player.storyf = 0;
                            player.mode = 0;
                            player.score = 0;
                        }
                        else
                        {
                            // Any other storyf, such as 10, is cleared and play starts in mode 1
                            // on the stage MapInit prepared at the confirm, with the stage cue
                            // already playing.
                            player.storyf = 0;
                            player.mode = 1;
                        }
                    }
                    else
                    {
                        player.alpha -= 5;
                    }
                }
            }
            else if (player.mode == 3)
            {
                // Mode 3 with startf 0: each of alpha5 to alpha11 rises by 5 per update inside its
                // frame window and falls by 5 outside it, alpha14 only rises after frame 4080, and
                // a Z or A press at full alpha saves and starts the fade back to mode 0.
                if (player.startf == 0)
                {
                    // The windows are open intervals: alpha5 (0,600), alpha6 (600,1190), alpha7
                    // (1190,1800), alpha8 (1800,2320), alpha9 (2320,2900), alpha10 (2900,3500),
                    // alpha11 (3500,4080). At frame 600 neither alpha5 nor alpha6 is open. With
                    // frame rising by 1 per update, alpha5 falls from frame 600 and hits 0 at 650,
                    // while alpha6 rises from 601 and stands at 250 at 650, so neighbours
                    // cross-fade.
                    if (frame > 0 && frame < 600)
                    {
                        if (player.alpha5 >= 255)
                        {
                            player.alpha5 = 255;
                        }
                        else
                        {
                            player.alpha5 += 5;
                        }
                    }
                    else
                    {
                        if (player.alpha5 <= 0)
                        {
                            player.alpha5 = 0;
                        }
                        else
                        {
                            player.alpha5 -= 5;
                        }
                    }

                    // alpha6 is open for 589 frames, 601 to 1189. At 1190 neither it nor alpha7 is
                    // open, the same boundary rule as at 600, so both fall on that one update.
                    if (frame > 600 && frame < 1190)
                    {
                        if (player.alpha6 >= 255)
                        {
                            player.alpha6 = 255;
                        }
                        else
                        {
                            player.alpha6 += 5;
                        }
                    }
                    else
                    {
                        if (player.alpha6 <= 0)
                        {
                            player.alpha6 = 0;
                        }
                        else
                        {
                            player.alpha6 -= 5;
                        }
                    }

                    // alpha7 is open for frames 1191 to 1799, 609 frames, the longest window; it
                    // then falls for 51 updates while alpha8 rises from 1801.
                    if (frame > 1190 && frame < 1800)
                    {
                        if (player.alpha7 >= 255)
                        {
                            player.alpha7 = 255;
                        }
                        else
                        {
                            player.alpha7 += 5;
                        }
                    }
                    else
                    {
                        if (player.alpha7 <= 0)
                        {
                            player.alpha7 = 0;
                        }
                        else
                        {
                            player.alpha7 -= 5;
                        }
                    }

                    // alpha8 covers frames 1801 to 2319, 519 frames, the shortest of these
                    // windows.
                    if (frame > 1800 && frame < 2320)
                    {
                        if (player.alpha8 >= 255)
                        {
                            player.alpha8 = 255;
                        }
                        else
                        {
                            player.alpha8 += 5;
                        }
                    }
                    else
                    {
                        if (player.alpha8 <= 0)
                        {
                            player.alpha8 = 0;
                        }
                        else
                        {
                            player.alpha8 -= 5;
                        }
                    }

                    // alpha9 covers frames 2321 to 2899, 579 frames, with the same single-frame
                    // gap at 2320 where neither it nor alpha8 is open.
                    if (frame > 2320 && frame < 2900)
                    {
                        if (player.alpha9 >= 255)
                        {
                            player.alpha9 = 255;
                        }
                        else
                        {
                            player.alpha9 += 5;
                        }
                    }
                    else
                    {
                        if (player.alpha9 <= 0)
                        {
                            player.alpha9 = 0;
                        }
                        else
                        {
                            player.alpha9 -= 5;
                        }
                    }

                    // alpha10 covers frames 2901 to 3499, 599 frames.
                    if (frame > 2900 && frame < 3500)
                    {
                        if (player.alpha10 >= 255)
                        {
                            player.alpha10 = 255;
                        }
                        else
                        {
                            player.alpha10 += 5;
                        }
                    }
                    else
                    {
                        if (player.alpha10 <= 0)
                        {
                            player.alpha10 = 0;
                        }
                        else
                        {
                            player.alpha10 -= 5;
                        }
                    }

                    // alpha11 covers frames 3501 to 4079, 579 frames. After it only alpha14 rises;
                    // no window in this branch opens later than 4080.
                    if (frame > 3500 && frame < 4080)
                    {
                        if (player.alpha11 >= 255)
                        {
                            player.alpha11 = 255;
                        }
                        else
                        {
                            player.alpha11 += 5;
                        }
                    }
                    else
                    {
                        if (player.alpha11 <= 0)
                        {
                            player.alpha11 = 0;
                        }
                        else
                        {
                            player.alpha11 -= 5;
                        }
                    }

                    // alpha14 has no falling branch here: once frame passes 4080 it climbs to 255
                    // in 51 updates and holds until the startf 1 branch lowers it together with
                    // alpha.
                    if (frame > 4080)
                    {
                        if (player.alpha14 >= 255)
                        {
                            player.alpha14 = 255;
                        }
                        else
                        {
                            player.alpha14 += 5;
                        }
                    }

                    // alpha starts at 0 after mode 2's fade-out and reaches 255 after 51 updates;
                    // only then can the Z or A test below pass.
                    if (player.alpha >= 255)
                    {
                        player.alpha = 255;
                    }
                    else
                    {
                        player.alpha += 5;
                    }

                    // Only Z or A ends this sequence; Enter and Start do not, and no dashkey test
                    // applies, so a Z still held from mode 2 acts as soon as alpha reaches 255,
                    // well before the later windows open.
                    if (keyboardState.IsKeyDown(Keys.Z) &&
                        player.alpha >= 255 ||
                        gamePadStates[player.index].Buttons.A == ButtonState.Pressed &&
                        player.alpha >= 255)
                    {
                        if (player.startf == 0)
                        {
                            player.startf = 1;
                            // The cue stops at once before the save request, so the fade-out in
                            // the startf 1 branch runs with nothing started from here.
                            cue.Stop(AudioStopOptions.Immediate);

                            // highstage becomes the larger of itself and stage. For example
                            // highstage 12 with stage 18 becomes 18, while highstage 18 with stage
                            // 12 stays 18.
                            if (player.highstage <= player.stage)
                            {
                                player.highstage = player.stage;
                            }

                            // gameData is filled from player before the selector is requested with
                            // dataStatus "save". The same list of fields, from lang through
                            // skill9, is set at both stage-edge saves in mode 1.
                            gameData.langmax = player.lang;
                            gameData.highstagemax = player.highstage;
                            gameData.goldmax = player.gold;
                            gameData.mhpmax = player.mhp;
                            gameData.apmax = player.ap;
                            gameData.dpmax = player.dp;
                            gameData.skill1max = player.skill1;
                            gameData.skill2max = player.skill2;
                            gameData.skill3max = player.skill3;
                            gameData.skill4max = player.skill4;
                            gameData.skill5max = player.skill5;
                            gameData.skill6max = player.skill6;
                            gameData.skill7max = player.skill7;
                            gameData.skill8max = player.skill8;
                            gameData.skill9max = player.skill9;

                            // As with the load, the selector is requested for PlayerIndex.One and
                            // the async handle is kept in result; nothing in this method completes
                            // it.
                            dataStatus = "save";
                            result = StorageDevice.BeginShowSelector(PlayerIndex.One, null, null);
                        }
                    }
                }
                else if (player.startf == 1)
                {
                    // Fade-out: alpha and alpha14 fall by 5 per update, while alpha5 to alpha11
                    // are not touched in this branch. At alpha 0, storyf, frame and score are
                    // cleared and mode 0 starts with startf 0, so its menu fades in again from
                    // alpha 0.
                    if (player.alpha <= 0)
                    {
                        player.alpha = 0;
                        player.startf = 0;
                        player.storyf = 0;
                        frame = 0;
                        player.score = 0;
                        player.mode = 0;
                    }
                    else
                    {
                        player.alpha -= 5;

                        if (player.alpha14 <= 0)
                        {
                            player.alpha14 = 0;
                        }
                        else
                        {
                            player.alpha14 -= 5;
                        }
                    }
                }
            }
            else if (player.mode == 1)
            {
                // Mode 1. clearf 0 means no stage change is pending: alpha fades in by 5 per
                // update and, on stage 20 while pausef is 0, the two stagex offsets move.
                if (player.clearf == 0)
                {
                    if (player.alpha >= 255)
                    {
                        player.alpha = 255;
                    }
                    else
                    {
                        player.alpha += 5;
                    }

                    if (player.stage == 20 &&
                        player.pausef == 0)
                    {
                        // stagex and stagex2 each fall by 6 per update and jump to 640 once at or
                        // below -640. Starting from 0, stagex reaches -642 after 107 updates and
                        // becomes 640. Each offset wraps on its own test, and pausing freezes
                        // both.
                        player.stagex -= 6;

                        if (player.stagex <= -640)
                        {
                            player.stagex = 640;
                        }

                        player.stagex2 -= 6;

                        if (player.stagex2 <= -640)
                        {
                            player.stagex2 = 640;
                        }
                    }
                }

                // clearf means 1 left by the right edge (next stage), 2 left by the left edge
                // (previous stage), 3 retry or warp (to the band's first stage or the warp's stage)
                // or, from the pause menu's quit, back to the title screen. Cases 1 and 2 save
                // progress before the stage changes.
                if (player.clearf == 1 ||
                    player.clearf == 2 ||
                    player.clearf == 3)
                {
                    // Each clear waits more than 10 updates after clearframe. Then alpha falls by
                    // 10 per update, twice the usual rate, so 255 reaches 0 in 26 updates.
                    if (frame - player.clearframe > 10)
                    {
                        if (player.alpha <= 0)
                        {
                            player.alpha = 0;
                        }
                        else
                        {
                            player.alpha -= 10;
                        }

                        // alpha2 is only clamped in this method, never lowered, so the stage
                        // change waits for alpha2 to be at 0 or below; until then only alpha keeps
                        // falling.
                        if (player.alpha2 <= 0)
                        {
                            player.alpha2 = 0;

                            // Right edge: highstage is raised and gameData filled before the
                            // increment, so the saved highstage is the stage just left. Clearing
                            // stage 5 with highstage 4 saves 5, and a later start from mode 0 maps
                            // highstage 5 to stage 4.
                            if (player.clearf == 1)
                            {
                                if (player.highstage <= player.stage)
                                {
                                    player.highstage = player.stage;
                                }

                                gameData.langmax = player.lang;
                                gameData.highstagemax = player.highstage;
                                gameData.goldmax = player.gold;
                                gameData.mhpmax = player.mhp;
                                gameData.apmax = player.ap;
                                gameData.dpmax = player.dp;
                                gameData.skill1max = player.skill1;
                                gameData.skill2max = player.skill2;
                                gameData.skill3max = player.skill3;
                                gameData.skill4max = player.skill4;
                                gameData.skill5max = player.skill5;
                                gameData.skill6max = player.skill6;
                                gameData.skill7max = player.skill7;
                                gameData.skill8max = player.skill8;
                                gameData.skill9max = player.skill9;

                                dataStatus = "save";
                                // The save request is made before the stage changes; like the
                                // others it is for PlayerIndex.One with the handle kept in result.
                                result = StorageDevice.BeginShowSelector(PlayerIndex.One, null, null);

                                // x and ox go to MinX while y takes the oy value; arrivals at
                                // stages 14 to 17 override some of these after the increment.
                                player.x = MinX;
                                player.ox = MinX;
                                player.y = player.oy;

                                // Tested on the stage being left. When it holds, that stage's band
                                // cue restarts at once; for example leaving stage 3 with
                                // enemy[0].enemyno 0 and enemy[0].state 1 restarts "stage". Stages
                                // 1, 4 and 8 also need battlef 1, stage 13 needs enemyno 7, and
                                // other stages skip this restart, leaving the decision to the
                                // storyf 0 test further down.
                                if (player.stage == 1 &&
                                    enemy[0].enemyno == 0 &&
                                    enemy[0].state == 1 &&
                                    player.battlef == 1 ||
                                    player.stage == 3 &&
                                    enemy[0].enemyno == 0 &&
                                    enemy[0].state == 1 ||
                                    player.stage == 4 &&
                                    enemy[0].enemyno == 0 &&
                                    enemy[0].state == 1 &&
                                    player.battlef == 1 ||
                                    player.stage == 8 &&
                                    enemy[0].enemyno == 0 &&
                                    enemy[0].state == 1 &&
                                    player.battlef == 1 ||
                                    player.stage == 7 &&
                                    enemy[0].enemyno == 0 &&
                                    enemy[0].state == 1 ||
                                    player.stage == 11 &&
                                    enemy[0].enemyno == 0 &&
                                    enemy[0].state == 1 ||
                                    player.stage == 13 &&
                                    enemy[0].enemyno == 7 &&
                                    enemy[0].state == 1)
                                {
                                    cue.Stop(AudioStopOptions.Immediate);

                                    if (player.stage >= 1 && player.stage <= 4)
                                    {
                                        if (!cue.IsPrepared)
                                        {
                                            cue = soundBank.GetCue("stage");
                                        }
                                    }
                                    else if (player.stage >= 5 && player.stage <= 8)
                                    {
                                        if (!cue.IsPrepared)
                                        {
                                            cue = soundBank.GetCue("stage2");
                                        }
                                    }
                                    else if (player.stage >= 9 && player.stage <= 12)
                                    {
                                        if (!cue.IsPrepared)
                                        {
                                            cue = soundBank.GetCue("stage3");
                                        }
                                    }
                                    else if (player.stage >= 13 && player.stage <= 16)
                                    {
                                        if (!cue.IsPrepared)
                                        {
                                            cue = soundBank.GetCue("stage4");
                                        }
                                    }
                                    else if (player.stage == 17)
                                    {
                                        if (!cue.IsPrepared)
                                        {
                                            cue = soundBank.GetCue("stage5");
                                        }
                                    }
                                    else if (player.stage == 18 ||
                                             player.stage == 19)
                                    {
                                        if (!cue.IsPrepared)
                                        {
                                            cue = soundBank.GetCue("stage6");
                                        }
                                    }
                                    else if (player.stage == 20)
                                    {
                                        if (!cue.IsPrepared)
                                        {
                                            cue = soundBank.GetCue("stage7");
                                        }
                                    }

                                    cue.Play();
                                }

                                player.stage += 1;

                                // After the increment: arriving at 14 sets y and oy to MinY + 128,
                                // 15 or 16 sets x 160 with y and oy MinY, and 17 sets x 54 with y
                                // and oy MinY. Reaching 18 or more pins stage at 18 and sets
                                // storyf 2 and startf 1; the storyf 2 branch below then moves to
                                // mode 2 with "ending", where startf 1 runs the fade-out that
                                // leads to mode 3.
                                if (player.stage == 14)
                                {
                                    player.y = MinY + 128;
                                    player.oy = MinY + 128;
                                }
                                else if
                                    (player.stage == 15 ||
                                     player.stage == 16)
                                {
                                    player.x = 160;
                                    player.y = MinY;
                                    player.oy = MinY;
                                }
                                else if (player.stage == 17)
                                {
                                    player.x = 54;
                                    player.y = MinY;
                                    player.oy = MinY;
                                }
                                else if (player.stage >= 18)
                                {
                                    player.stage = 18;
                                    player.storyf = 2;
                                    player.startf = 1;
                                }
                            }
                            else if (player.clearf == 2)
                            {
                                // Left edge: the same highstage update and gameData fill as the
                                // right edge, so moving back also requests a save; x and ox then
                                // go to MaxX while y takes oy.
                                if (player.highstage <= player.stage)
                                {
                                    player.highstage = player.stage;
                                }

                                gameData.langmax = player.lang;
                                gameData.highstagemax = player.highstage;
                                gameData.goldmax = player.gold;
                                gameData.mhpmax = player.mhp;
                                gameData.apmax = player.ap;
                                gameData.dpmax = player.dp;
                                gameData.skill1max = player.skill1;
                                gameData.skill2max = player.skill2;
                                gameData.skill3max = player.skill3;
                                gameData.skill4max = player.skill4;
                                gameData.skill5max = player.skill5;
                                gameData.skill6max = player.skill6;
                                gameData.skill7max = player.skill7;
                                gameData.skill8max = player.skill8;
                                gameData.skill9max = player.skill9;

                                dataStatus = "save";
                                result = StorageDevice.BeginShowSelector(PlayerIndex.One, null, null);

                                player.x = MaxX;
                                player.ox = MaxX;
                                player.y = player.oy;

                                // The same restart test as the right edge, on the stage being
                                // left, but only for stages 3, 4, 7, 8 and 11; stages 1 and 13
                                // have no case here. Stages 4 and 8 still need battlef 1.
                                if (player.stage == 3 &&
                                    enemy[0].enemyno == 0 &&
                                    enemy[0].state == 1 ||
                                    player.stage == 4 &&
                                    enemy[0].enemyno == 0 &&
                                    enemy[0].state == 1 &&
                                    player.battlef == 1 ||
                                    player.stage == 8 &&
                                    enemy[0].enemyno == 0 &&
                                    enemy[0].state == 1 &&
                                    player.battlef == 1 ||
                                    player.stage == 7 &&
                                    enemy[0].enemyno == 0 &&
                                    enemy[0].state == 1 ||
                                    player.stage == 11 &&
                                    enemy[0].enemyno == 0 &&
                                    enemy[0].state == 1)
                                {
                                    cue.Stop(AudioStopOptions.Immediate);

                                    if (player.stage >= 1 && player.stage <= 4)
                                    {
                                        if (!cue.IsPrepared)
                                        {
                                            cue = soundBank.GetCue("stage");
                                        }
                                    }
                                    else if (player.stage >= 5 && player.stage <= 8)
                                    {
                                        if (!cue.IsPrepared)
                                        {
                                            cue = soundBank.GetCue("stage2");
                                        }
                                    }
                                    else if (player.stage >= 9 && player.stage <= 12)
                                    {
                                        if (!cue.IsPrepared)
                                        {
                                            cue = soundBank.GetCue("stage3");
                                        }
                                    }
                                    else if (player.stage >= 13 && player.stage <= 16)
                                    {
                                        if (!cue.IsPrepared)
                                        {
                                            cue = soundBank.GetCue("stage4");
                                        }
                                    }
                                    else if (player.stage == 17)
                                    {
                                        if (!cue.IsPrepared)
                                        {
                                            cue = soundBank.GetCue("stage5");
                                        }
                                    }
                                    else if (player.stage == 18 ||
                                             player.stage == 19)
                                    {
                                        if (!cue.IsPrepared)
                                        {
                                            cue = soundBank.GetCue("stage6");
                                        }
                                    }
                                    else if (player.stage == 20)
                                    {
                                        if (!cue.IsPrepared)
                                        {
                                            cue = soundBank.GetCue("stage7");
                                        }
                                    }

                                    cue.Play();
                                }

                                // Tested before the decrement, so it places arrivals: leaving 14
                                // lands on 13 at x MaxX - 288 with y and oy MinY, and leaving 15,
                                // 16 or 17 lands on 14, 15 or 16 at x 64 with y and oy MinY.
                                if (player.stage == 14)
                                {
                                    player.x = MaxX - 96 - 96 - 96;
                                    player.y = MinY;
                                    player.oy = MinY;
                                }
                                else if
                                    (player.stage == 15 || player.stage == 16 ||
                                     player.stage == 17)
                                {
                                    player.x = 64;
                                    player.y = MinY;
                                    player.oy = MinY;
                                }

                                // Stage 1 cannot go lower: 0 is raised back to 1, so leaving stage
                                // 1 by the left edge reloads stage 1 with x at MaxX.
                                player.stage -= 1;

                                if (player.stage <= 1)
                                {
                                    player.stage = 1;
                                }
                            }
                            else if (player.clearf == 3)
                            {
                                // Retry and warp: x, ox, y, oy and dir reset to the menu's start
                                // values, and hp is refilled except on stage 20. A pausef 3 or
                                // shopf 8 warp has already set stage to 1, 4 or 18 before this
                                // runs, and the cases below keep those.
                                player.x = 96;
                                player.ox = 96;
                                player.y = 224;
                                player.oy = 224;
                                player.dir = 1;

                                if (player.stage != 20)
                                {
                                    player.hp = player.mhp;
                                }

                                // Stage 3 with goalframe nonzero is retried from x 416 with dir 2,
                                // the goal fields cleared and stage kept at 3; with goalframe 0 it
                                // falls back to 1. Otherwise stages fall back by band: 1 to 3 to
                                // 1, 4 to 7 to 4, 8 to 11 to 8, 12 to 17 to 12, while 18, 19 and
                                // 20 are kept. For example stage 6 goes to 4 and stage 15 to 12.
                                if (player.stage == 3 && player.goalframe != 0)
                                {
                                    player.x = 416;
                                    player.ox = 416;
                                    player.y = 224;
                                    player.oy = 224;
                                    player.dir = 2;
                                    player.goal1 = 0;
                                    player.goal2 = 0;
                                    player.goalframe = 0;
                                    player.hp = player.mhp;
                                }
                                else if (player.stage <= 3)
                                {
                                    player.stage = 1;
                                }
                                else if (player.stage <= 7)
                                {
                                    player.stage = 4;
                                }
                                else if (player.stage <= 11)
                                {
                                    player.stage = 8;
                                }
                                else if (player.stage == 18)
                                {
                                    // Stages 18, 19 and 20 share one placement, x and ox 192, y
                                    // and oy 320, with goal1, goal2 and goalframe cleared, and
                                    // keep their stage number, so a retry restarts within that
                                    // stage.
                                    player.x = 192;
                                    player.ox = 192;
                                    player.y = 320;
                                    player.oy = 320;
                                    player.goal1 = 0;
                                    player.goal2 = 0;
                                    player.goalframe = 0;
                                }
                                else if (player.stage == 19)
                                {
                                    player.x = 192;
                                    player.ox = 192;
                                    player.y = 320;
                                    player.oy = 320;
                                    player.goal1 = 0;
                                    player.goal2 = 0;
                                    player.goalframe = 0;
                                }
                                else if (player.stage == 20)
                                {
                                    player.x = 192;
                                    player.ox = 192;
                                    player.y = 320;
                                    player.oy = 320;
                                    player.goal1 = 0;
                                    player.goal2 = 0;
                                    player.goalframe = 0;
                                }
                                else
                                {
                                    player.stage = 12;
                                }
                            }

                            // With storyf 0 the stage cue restarts unless the move stays inside a
                            // band. Going right it restarts on arriving at 5, 9, 13 or 17, going
                            // left on arriving at 4, 8, 12, 16 or higher, and clearf 3 always
                            // restarts it. For example clearf 1 from 4 to 5 stops "stage" and
                            // plays "stage2", while 5 to 6 leaves "stage2" running.
                            if (player.storyf == 0)
                            {
                                // Each pair names a clearf and an arrival stage that keeps the
                                // current cue; clearf 3 appears in no pair, so a retry or warp
                                // always restarts the cue of the stage it ends on.
                                if (!(player.clearf == 1 && player.stage == 2) &&
                                    !(player.clearf == 1 && player.stage == 3) &&
                                    !(player.clearf == 1 && player.stage == 4) &&
                                    !(player.clearf == 1 && player.stage == 6) &&
                                    !(player.clearf == 1 && player.stage == 7) &&
                                    !(player.clearf == 1 && player.stage == 8) &&
                                    !(player.clearf == 1 && player.stage == 10) &&
                                    !(player.clearf == 1 && player.stage == 11) &&
                                    !(player.clearf == 1 && player.stage == 12) &&
                                    !(player.clearf == 1 && player.stage == 14) &&
                                    !(player.clearf == 1 && player.stage == 15) &&
                                    !(player.clearf == 1 && player.stage == 16) &&
                                    !(player.clearf == 2 && player.stage == 1) &&
                                    !(player.clearf == 2 && player.stage == 2) &&
                                    !(player.clearf == 2 && player.stage == 3) &&
                                    !(player.clearf == 2 && player.stage == 5) &&
                                    !(player.clearf == 2 && player.stage == 6) &&
                                    !(player.clearf == 2 && player.stage == 7) &&
                                    !(player.clearf == 2 && player.stage == 9) &&
                                    !(player.clearf == 2 && player.stage == 10) &&
                                    !(player.clearf == 2 && player.stage == 11) &&
                                    !(player.clearf == 2 && player.stage == 13) &&
                                    !(player.clearf == 2 && player.stage == 14) &&
                                    !(player.clearf == 2 && player.stage == 15))
                                {
                                    cue.Stop(AudioStopOptions.Immediate);

                                    if (player.stage >= 1 && player.stage <= 4)
                                    {
                                        if (!cue.IsPrepared)
                                        {
                                            cue = soundBank.GetCue("stage");
                                        }
                                    }
                                    else if (player.stage >= 5 && player.stage <= 8)
                                    {
                                        if (!cue.IsPrepared)
                                        {
                                            cue = soundBank.GetCue("stage2");
                                        }
                                    }
                                    else if (player.stage >= 9 && player.stage <= 12)
                                    {
                                        if (!cue.IsPrepared)
                                        {
                                            cue = soundBank.GetCue("stage3");
                                        }
                                    }
                                    else if (player.stage >= 13 && player.stage <= 16)
                                    {
                                        if (!cue.IsPrepared)
                                        {
                                            cue = soundBank.GetCue("stage4");
                                        }
                                    }
                                    else if (player.stage == 17)
                                    {
                                        if (!cue.IsPrepared)
                                        {
                                            cue = soundBank.GetCue("stage5");
                                        }
                                    }
                                    else if (player.stage == 18 ||
                                             player.stage == 19)
                                    {
                                        if (!cue.IsPrepared)
                                        {
                                            cue = soundBank.GetCue("stage6");
                                        }
                                    }
                                    else if (player.stage == 20)
                                    {
                                        if (!cue.IsPrepared)
                                        {
                                            cue = soundBank.GetCue("stage7");
                                        }
                                    }

                                    cue.Play();
                                }
                            }
                            else if (player.storyf == 2)
                            {
                                // storyf 2, as set above when stage passes 17, switches to
                                // "ending" and mode 2. Mode 2 finds startf 1 already set and goes
                                // straight into its fade-out, which then leads to mode 3.
                                cue.Stop(AudioStopOptions.Immediate);

                                if (!cue.IsPrepared)
                                {
                                    cue = soundBank.GetCue("ending");
                                }

                                cue.Play();
                                player.mode = 2;
                            }
                            else if (player.storyf == 11)
                            {
                                // storyf 11 plays "opening" and moves to mode 2; that screen's
                                // confirm stops the cue and its fade end returns to mode 0 with
                                // score cleared.
                                cue.Stop(AudioStopOptions.Immediate);

                                if (!cue.IsPrepared)
                                {
                                    cue = soundBank.GetCue("opening");
                                }

                                cue.Play();
                                player.mode = 2;
                            }
                            else
                            {
                                // Other nonzero storyf values play "story" and move to mode 2,
                                // where the fade end of that screen sets storyf 0 and mode 1 for
                                // values other than 1, 8 and 11.
                                cue.Stop(AudioStopOptions.Immediate);

                                if (!cue.IsPrepared)
                                {
                                    cue = soundBank.GetCue("story");
                                }

                                cue.Play();
                                player.mode = 2;
                            }

                            // MapInit runs once per completed change, after stage, x, y, storyf
                            // and mode have been set, so it runs with the new stage already in
                            // place.
                            MapInit();
                        }
                    }
                }

                // A clearf 3 fades alpha by 5 per frame and, at 0, returns to mode 0 with the pause
                // cleared and frame restarted. A retry or warp changes the stage above first, and
                // MapInit clears clearf; only the pause quit, which keeps pausef 1 and so stops
                // frame before the clear's wait ends, reaches the title here.
                if (player.clearf == 3)
                {
                    if (player.alpha <= 0)
                    {
                        player.alpha = 0;
                    }
                    else
                    {
                        player.alpha -= 5;
                    }

                    if (player.alpha <= 0)
                    {
                        player.startf = 0;
                        player.mode = 0;
                        player.pausef = 0;
                        frame = 0;
                    }
                }

                // First-visit sequence on stage 1, run while highstage is at most 1; once
                // highstage passes 1 the block is skipped and the input gate below opens after
                // frame 50 instead of 870. frame is not advanced in this method, and every step
                // here is keyed to exact frame values.
                if (player.stage == 1 &&
                    player.highstage <= player.stage)
                {
                    // x gains 1 per update for frames 1 to 169, 169 in all, so from the menu's
                    // start of 96 it ends at 265. runf stays 1 until frame 180, ten updates after
                    // x stops.
                    if (frame > 0 && frame < 170)
                    {
                        player.x += 1;
                        player.runf = 1;
                    }

                    if (frame == 180)
                    {
                        player.runf = 0;
                    }

                    // enemy 0 to 2 gain 1 in x per update for frames 1 to 469, 469 in all; their
                    // runf is set each update but not cleared anywhere in this block.
                    if (frame > 0 && frame < 470)
                    {
                        enemy[0].x += 1;
                        enemy[1].x += 1;
                        enemy[2].x += 1;
                        enemy[0].runf = 1;
                        enemy[1].runf = 1;
                        enemy[2].runf = 1;
                    }

                    // At frame 500 all three are put into the same state at once: damagef 3 with
                    // damageframe 500, hp 0, fl 12, g 5 and jumpf 1, with one "hit6" sound for the
                    // group.
                    if (frame == 500)
                    {
                        enemy[0].damagef = 3;
                        enemy[0].damageframe = frame;
                        enemy[0].hp = 0;
                        enemy[0].fl = 12;
                        enemy[0].g = 5;
                        enemy[0].jumpf = 1;
                        enemy[1].damagef = 3;
                        enemy[1].damageframe = frame;
                        enemy[1].hp = 0;
                        enemy[1].fl = 12;
                        enemy[1].g = 5;
                        enemy[1].jumpf = 1;
                        enemy[2].damagef = 3;
                        enemy[2].damageframe = frame;
                        enemy[2].hp = 0;
                        enemy[2].fl = 12;
                        enemy[2].g = 5;
                        enemy[2].jumpf = 1;
                        soundBank.GetCue("hit6").Play();
                    }

                    // enemy 3 to 5 lose 1 in x per update for frames 601 to 669, 69 in all, and
                    // their runf is cleared at 670.
                    if (frame > 600 && frame < 670)
                    {
                        enemy[3].x -= 1;
                        enemy[4].x -= 1;
                        enemy[5].x -= 1;
                        enemy[3].runf = 1;
                        enemy[4].runf = 1;
                        enemy[5].runf = 1;
                    }

                    if (frame == 670)
                    {
                        enemy[3].runf = 0;
                        enemy[4].runf = 0;
                        enemy[5].runf = 0;
                    }

                    // At 870 all six enemies get paturnf 1 and battlef becomes 1. The input gate
                    // below passes from frame 871, and so does the pause key, so the Z, X, C and
                    // movement handling starts on the update after this one.
                    if (frame == 870)
                    {
                        enemy[0].paturnf = 1;
                        enemy[1].paturnf = 1;
                        enemy[2].paturnf = 1;
                        enemy[3].paturnf = 1;
                        enemy[4].paturnf = 1;
                        enemy[5].paturnf = 1;
                        player.battlef = 1;
                    }
                }

                // Input gate, with && binding tighter than ||: any stage but 1 after frame 50,
                // stage 1 after 870, or stage 1 after 50 once highstage exceeds it; shopf must be
                // 0 in each case. While it fails with shopf 0, nothing below reacts to keys, the
                // pause key included; with shopf nonzero the else branch runs the shopf menu
                // instead.
                if (frame > 50 &&
                    player.shopf == 0 &&
                    player.stage != 1 ||
                    player.stage == 1 &&
                    frame > 870 &&
                    player.shopf == 0 ||
                    player.highstage > player.stage &&
                    player.stage == 1 &&
                    frame > 50 &&
                    player.shopf == 0)
                {
                    // hp top-up: with damagef 0, hp from 1 up to below mhp and any stage but 20,
                    // healcount counts qualifying updates. It is not reset when the condition
                    // fails, so the count carries over. Every 300th count adds 5 to hp, capped at
                    // mhp, so hp 97 with mhp 100 becomes 100.
                    if (player.damagef == 0 &&
                        player.hp >= 1 &&
                        player.hp < player.mhp &&
                        player.stage != 20)
                    {
                        player.healcount += 1;

                        if (player.healcount >= 300)
                        {
                            player.healcount = 0;
                            player.hp += 5;

                            if (player.hp >= player.mhp)
                            {
                                player.hp = player.mhp;
                            }

                            // The first free effect2 slot of 50 shows the amount, and i = 50 ends
                            // the loop after one slot. If every slot is busy no effect appears but
                            // hp still rises. dp is set to 5 whatever the cap left.
                            for (int i = 0; i < 50; i++)
                            {
                                if (effect2[i].state == 0)
                                {
                                    effect2[i].state = 1;
                                    effect2[i].kind = 3;
                                    effect2[i].dp = 5;
                                    effect2[i].x = player.x + 26;
                                    effect2[i].y = player.y + 0;
                                    effect2[i].damageframe = frame;
                                    i = 50;
                                }
                            }
                        }
                    }

                    // Bkey is cleared when both the X key and the B button are up; the X key
                    // counts toward both the X branch and the pause close below.
                    if (!keyboardState.IsKeyDown(Keys.X))
                    {
                        if (gamePadStates[player.index].Buttons.B != ButtonState.Pressed)
                        {
                            player.Bkey = 0;
                        }
                    }

                    // dashkey is cleared when Z and A are both up; the Z test below and the pausef
                    // menu confirm both need it at 0, so one press acts once.
                    if (!keyboardState.IsKeyDown(Keys.Z))
                    {
                        if (gamePadStates[player.index].Buttons.A != ButtonState.Pressed)
                        {
                            player.dashkey = 0;
                        }
                    }

                    // All of X, C, the X and Y buttons and both shoulders must be up. That clears
                    // changekey, so the next press of any of them counts as fresh, and clears
                    // hadoucount, so a charge must be built again from zero.
                    if (!keyboardState.IsKeyDown(Keys.X) &&
                        gamePadStates[player.index].Buttons.X != ButtonState.Pressed &&
                        gamePadStates[player.index].Buttons.RightShoulder !=
                        ButtonState.Pressed &&
                        !keyboardState.IsKeyDown(Keys.C) &&
                        gamePadStates[player.index].Buttons.Y != ButtonState.Pressed &&
                        gamePadStates[player.index].Buttons.LeftShoulder !=
                        ButtonState.Pressed)
                    {
                        player.changekey = 0;
                        player.hadoucount = 0;

                        // attackf 10 is cleared only on this full release of the attack buttons.
                        if (player.attackf == 10)
                        {
                            player.attackf = 0;
                        }

                        // Releasing with attackf 12, which the charge test further down sets once
                        // hadoucount reaches 30, changes it to 20 with attackframe set to now and
                        // fills one obj slot.
                        if (player.attackf == 12)
                        {
                            player.attackf = 20;
                            player.attackframe = frame;

                            // The first free slot of 10 gets kind 10 with attackdir 1 and
                            // player.dir. x is player.x + 42 when dir is 1 and player.x - 10
                            // otherwise, y is player.y + 23 and oy is player.y. i = 10 ends the
                            // loop; with all 10 slots busy nothing is placed, though attackf still
                            // becomes 20.
                            for (int i = 0; i < 10; i++)
                            {
                                if (obj[i].state == 0)
                                {
                                    obj[i].attackdir = 1;
                                    obj[i].dir = player.dir;
                                    obj[i].state = 1;
                                    obj[i].kind = 10;

                                    if (player.dir == 1)
                                    {
                                        obj[i].x = player.x + 42;
                                    }
                                    else
                                    {
                                        obj[i].x = player.x - 10;
                                    }

                                    obj[i].y = player.y + 23;
                                    obj[i].oy = player.y;
                                    i = 10;
                                }
                            }
                        }
                    }

                    // Z is tested first in an else-if chain, so while Z or A is held the X and C
                    // branches are skipped that update; the charge test further down is a separate
                    // if and still runs. The press acts only with dashkey 0, pausef 0, any stage
                    // but 20, state 1, jumpf 0, damagef 0 and attackf 0, then sets dashkey 1 so
                    // one press acts once.
                    if (keyboardState.IsKeyDown(Keys.Z) ||
                        gamePadStates[player.index].Buttons.A == ButtonState.Pressed)
                    {
                        if (player.pausef == 0 &&
                            player.dashkey == 0 &&
                            player.stage != 20 &&
                            player.state == 1 &&
                            player.jumpf == 0 &&
                            player.damagef == 0 &&
                            player.attackf == 0)
                        {
                            player.dashkey = 1;
                            player.jumpf = 1;
                            player.g = 6;
                        }
                    }
                    else if (keyboardState.IsKeyDown(Keys.X) ||
                             gamePadStates[player.index].Buttons.X == ButtonState.Pressed ||
                             gamePadStates[player.index].Buttons.RightShoulder ==
                             ButtonState.Pressed)
                    {
                        // X, the X button or RightShoulder act only with pausef 0, changekey 0 and
                        // any stage but 20. changekey is set by the branches below and by the
                        // pause close, and cleared only on the full release above, so holding X
                        // does not repeat an action.
                        if (player.pausef == 0 &&
                            player.changekey == 0 &&
                            player.stage != 20)
                        {
                            // With tukamif 1 and jumpf 0, the first enemy among stageenemy with
                            // state 1, hp above 0, damagef 4 and tukamif 1 sets shagamif and
                            // shagamiframe; i = player.stageenemy ends the scan. These two cases
                            // run before, not instead of, the chain that starts at the skill8
                            // test.
                            if (player.state == 1 &&
                                player.damagef == 0 &&
                                player.attackf == 0 &&
                                player.tukamif == 1 &&
                                player.jumpf == 0 &&
                                player.shagamif == 0)
                            {
                                for (int i = 0; i < player.stageenemy; i++)
                                {
                                    if (enemy[i].state == 1 &&
                                        enemy[i].hp > 0 &&
                                        enemy[i].damagef == 4 &&
                                        enemy[i].tukamif == 1)
                                    {
                                        player.changekey = 1;
                                        player.attackf = 0;
                                        player.shagamif = 1;
                                        player.shagamiframe = frame;
                                        i = player.stageenemy;
                                    }
                                }
                            }
                            else if (player.state == 1 &&
                                     player.damagef == 0 &&
                                     player.attackf == 0 &&
                                     player.itemf == 1 &&
                                     player.shagamif == 0 &&
                                     player.stage != 18)
                            {
                                // With itemf 1, any active obj of a kind other than 1 that holds
                                // itemf 1 sets shagamif and shagamiframe. The loop has no early
                                // exit, so several matches repeat the same assignments, and none
                                // of them sets attackf.
                                for (int i = 0; i < 10; i++)
                                {
                                    if (obj[i].state == 1 &&
                                        obj[i].kind != 1 &&
                                        obj[i].itemf == 1)
                                    {
                                        player.changekey = 1;
                                        player.shagamif = 1;
                                        player.shagamiframe = frame;
                                    }
                                }
                            }

                            // Second chain, taken in order: skill8, the tukamif 2 cases, the itemf
                            // cases, then the plain case. skill8 needs tukamif 0, jumpf 0 and
                            // frame within 6 of chakuchiframe: with chakuchiframe 100, frame 106
                            // qualifies and 107 does not. itemf 2, 4 and 5 and stage 18 exclude
                            // it. It sets attackf 11, jumpf 1, g 7 and fr or fl 4 by dir.
                            if (player.skill8 == 1 &&
                                player.state == 1 &&
                                player.damagef == 0 &&
                                player.jumpf == 0 &&
                                player.attackf == 0 &&
                                player.tukamif == 0 &&
                                frame - player.chakuchiframe <= 6 &&
                                player.itemf != 2 &&
                                player.itemf != 4 &&
                                player.itemf != 5 &&
                                player.stage != 18)
                            {
                                player.attackf = 11;
                                player.attackframe = frame;
                                player.jumpf = 1;
                                player.g = 7;

                                if (player.dir == 1)
                                {
                                    player.fr = 4;
                                }
                                else
                                {
                                    player.fl = 4;
                                }

                                soundBank.GetCue("attack01").Play();
                            }
                            else if (player.skill6 == 1 &&
                                     player.state == 1 &&
                                     player.damagef == 0 &&
                                     player.attackf == 0 &&
                                     player.tukamif == 2 &&
                                     player.jumpf == 1 &&
                                     frame - player.attackframe > 20 &&
                                     player.shagamif == 0 &&
                                     (keyboardState.IsKeyDown(Keys.Down) ||
                                      gamePadStates[player.index].DPad.Down ==
                                      ButtonState.Pressed ||
                                      gamePadStates[player.index].ThumbSticks.Left.Y < 0 &&
                                      gamePadStates[player.index].ThumbSticks.Left.X == 0))
                            {
                                // skill6 case: tukamif 2, jumpf 1, more than 20 updates since
                                // attackframe and Down held, with the stick counting only when its
                                // X is exactly 0. It sets attackf 26, and the first enemy with
                                // tukamif 2 gets damageframe = frame before i = player.stageenemy
                                // stops the scan.
                                player.changekey = 1;
                                player.attackf = 26;
                                player.attackframe = frame;
                                soundBank.GetCue("attack01").Play();

                                for (int i = 0; i < player.stageenemy; i++)
                                {
                                    if (enemy[i].tukamif == 2)
                                    {
                                        enemy[i].damageframe = frame;
                                        i = player.stageenemy;
                                    }
                                }
                            }
                            else if (player.state == 1 &&
                                     player.damagef == 0 &&
                                     player.attackf == 0 &&
                                     player.tukamif == 2 &&
                                     frame - player.attackframe > 20 &&
                                     player.shagamif == 0)
                            {
                                // Without skill6 or Down, tukamif 2 gives attackf 22 after the
                                // same 20-update spacing; this case does not look at jumpf.
                                player.changekey = 1;
                                player.attackf = 22;
                                player.attackframe = frame;
                                soundBank.GetCue("attack01").Play();
                            }
                            else if (player.state == 1 &&
                                     player.damagef == 0 &&
                                     player.attackf == 0 &&
                                     player.itemf == 2 &&
                                     frame - player.attackframe > 10 &&
                                     player.shagamif == 0)
                            {
                                // itemf 2 with more than 10 updates since attackframe: an active
                                // obj of kind 2, 4 or 18 holding itemf 2 sets attackf 1. Kind 4
                                // sets attackframe to frame + 5, pushing each frame - attackframe
                                // test back by 5: pressing at 200 with kind 4 means the next itemf
                                // 2 action needs frame above 215 instead of 210.
                                for (int i = 0; i < 10; i++)
                                {
                                    if (obj[i].state == 1 &&
                                        obj[i].kind == 2)
                                    {
                                        if (obj[i].itemf == 2)
                                        {
                                            player.changekey = 1;
                                            player.attackf = 1;
                                            player.attackframe = frame;
                                        }
                                    }
                                    else if (obj[i].state == 1 &&
                                             obj[i].kind == 4)
                                    {
                                        if (obj[i].itemf == 2)
                                        {
                                            player.changekey = 1;
                                            player.attackf = 1;
                                            player.attackframe = frame + 5;
                                        }
                                    }
                                    else if (obj[i].state == 1 &&
                                             obj[i].kind == 18 &&
                                             obj[i].itemf == 2)
                                    {
                                        player.changekey = 1;
                                        player.attackf = 1;
                                        player.attackframe = frame;
                                    }
                                }

                                // The "attack01" sound plays once here whether or not an obj
                                // matched.
                                soundBank.GetCue("attack01").Play();
                            }
                            else if (player.state == 1 &&
                                     player.damagef == 0 &&
                                     player.attackf == 0 &&
                                     player.itemf == 4 &&
                                     frame - player.attackframe > 40 &&
                                     player.shagamif == 0)
                            {
                                // itemf 4 needs more than 40 updates since attackframe. attackf 14
                                // is set before the scan, and each active obj of kind 3, 5 or 17
                                // holding itemf 4 has its itemf changed to 2, while player.itemf
                                // itself stays 4.
                                player.changekey = 1;
                                player.attackf = 14;
                                player.attackframe = frame;

                                for (int i = 0; i < 10; i++)
                                {
                                    if (obj[i].state == 1 &&
                                        obj[i].kind == 3)
                                    {
                                        if (obj[i].itemf == 4)
                                        {
                                            obj[i].itemf = 2;
                                        }
                                    }
                                    else if (obj[i].state == 1 &&
                                             obj[i].kind == 5)
                                    {
                                        if (obj[i].itemf == 4)
                                        {
                                            obj[i].itemf = 2;
                                        }
                                    }
                                    else if (obj[i].state == 1 &&
                                             obj[i].kind == 17 &&
                                             obj[i].itemf == 4)
                                    {
                                        obj[i].itemf = 2;
                                    }
                                }

                                soundBank.GetCue("attack01").Play();
                            }
                            else if (player.state == 1 &&
                                     player.damagef == 0 &&
                                     player.attackf == 0 &&
                                     player.itemf == 5 &&
                                     frame - player.attackframe > 30 &&
                                     player.shagamif == 0)
                            {
                                // itemf 5 needs more than 30 updates; attackf 16 is set, and each
                                // active kind 6 obj holding itemf 5 has its itemf changed to 2.
                                player.changekey = 1;
                                player.attackf = 16;
                                player.attackframe = frame;

                                for (int i = 0; i < 10; i++)
                                {
                                    if (obj[i].state == 1 &&
                                        obj[i].kind == 6 &&
                                        obj[i].itemf == 5)
                                    {
                                        obj[i].itemf = 2;
                                    }
                                }

                                soundBank.GetCue("attack01").Play();
                            }
                            else if (player.state == 1 &&
                                     player.damagef == 0 &&
                                     player.attackf == 0 &&
                                     player.itemf == 6 &&
                                     frame - player.attackframe > 20 &&
                                     player.shagamif == 0)
                            {
                                // itemf 6 needs more than 20 updates; attackf 18 is set with
                                // attackframe 5 ahead when jumpf is 1, and each active kind 9 obj
                                // holding itemf 6 has its itemf changed to 2. Unlike the plain
                                // case, stage 18 does not exclude it.
                                player.changekey = 1;
                                player.attackf = 18;
                                player.attackframe = frame;

                                if (player.jumpf == 1)
                                {
                                    player.attackframe = frame + 5;
                                }

                                for (int i = 0; i < 10; i++)
                                {
                                    if (obj[i].state == 1 &&
                                        obj[i].kind == 9 &&
                                        obj[i].itemf == 6)
                                    {
                                        obj[i].itemf = 2;
                                    }
                                }

                                soundBank.GetCue("attack01").Play();
                            }
                            else if (player.state == 1 &&
                                     player.damagef == 0 &&
                                     player.attackf == 0 &&
                                     player.itemf == 7 &&
                                     frame - player.attackframe > 20 &&
                                     player.shagamif == 0)
                            {
                                // itemf 7 mirrors itemf 6 with attackf 28 and kind 16 objs,
                                // including the 5-update shift of attackframe when jumpf is 1.
                                player.changekey = 1;
                                player.attackf = 28;
                                player.attackframe = frame;

                                if (player.jumpf == 1)
                                {
                                    player.attackframe = frame + 5;
                                }

                                for (int i = 0; i < 10; i++)
                                {
                                    if (obj[i].state == 1 &&
                                        obj[i].kind == 16 &&
                                        obj[i].itemf == 7)
                                    {
                                        obj[i].itemf = 2;
                                    }
                                }

                                soundBank.GetCue("attack01").Play();
                            }
                            else if (player.state == 1 &&
                                     player.damagef == 0 &&
                                     player.attackf == 0 &&
                                     frame - player.attackframe > 20 &&
                                     player.shagamif == 0 &&
                                     player.itemf != 2 &&
                                     player.itemf != 4 &&
                                     player.itemf != 5 &&
                                     player.stage != 18)
                            {
                                // Plain case, reached with itemf other than 2, 4 and 5, off stage
                                // 18, after more than 20 updates. attackf 1 is the default, and
                                // the tests below may replace it.
                                player.changekey = 1;
                                player.attackf = 1;
                                player.attackframe = frame;

                                // The held direction matches the facing when Right, its D-pad or
                                // the stick's positive X goes with dir 1, or Left or negative X
                                // with dir 2; the same test recurs in the C branch and in the
                                // skill7 combo.
                                if (keyboardState.IsKeyDown(Keys.Right) &&
                                    player.dir == 1 ||
                                    gamePadStates[player.index].DPad.Right ==
                                    ButtonState.Pressed && player.dir == 1 ||
                                    gamePadStates[player.index].ThumbSticks.Left.X > 0 &&
                                    player.dir == 1 ||
                                    keyboardState.IsKeyDown(Keys.Left) &&
                                    player.dir == 2 ||
                                    gamePadStates[player.index].DPad.Left ==
                                    ButtonState.Pressed && player.dir == 2 ||
                                    gamePadStates[player.index].ThumbSticks.Left.X <
                                    0 && player.dir == 2)
                                {
                                    // With skill1, jumpf 1 and g above 0, facing forward turns the
                                    // action into attackf 23 with g set to 0.5 and fr or fl 9 by
                                    // dir.
                                    if (player.skill1 == 1 &&
                                        player.jumpf == 1 &&
                                        player.g > 0)
                                    {
                                        player.g = 0.5f;
                                        player.attackf = 23;
                                        player.attackframe = frame;

                                        if (player.dir == 1)
                                        {
                                            player.fr = 9;
                                        }
                                        else
                                        {
                                            player.fl = 9;
                                        }
                                    }
                                }

                                // With jumpf 0 off stage 19, combocount and punchcount rise by 1.
                                // From the third counted action attackf becomes 3, or 30 if
                                // kickcount is 2 or more. If nothing resets the counters between,
                                // two C actions then this X action give combocount 3 and kickcount
                                // 2, so attackf 30. These counters are not reset in this method.
                                if (player.jumpf == 0 &&
                                    player.stage != 19)
                                {
                                    player.combocount += 1;
                                    player.punchcount += 1;

                                    if (player.combocount >= 3)
                                    {
                                        player.attackf = 3;

                                        if (player.kickcount >= 2)
                                        {
                                            player.attackf = 30;
                                        }
                                    }
                                }

                                soundBank.GetCue("attack01").Play();
                            }
                        }
                    }
                    else if (keyboardState.IsKeyDown(Keys.C) ||
                             gamePadStates[player.index].Buttons.Y == ButtonState.Pressed ||
                             gamePadStates[player.index].Buttons.LeftShoulder ==
                             ButtonState.Pressed)
                    {
                        // C, the Y button or LeftShoulder: the same pausef, changekey and stage 20
                        // limits as X, and reached only when neither Z nor X is held that update.
                        if (player.pausef == 0 &&
                            player.changekey == 0 &&
                            player.stage != 20)
                        {
                            // skill2 case: tukamif 2, jumpf 0, more than 40 updates since
                            // attackframe and the held direction matching the facing. It sets
                            // attackf 24, and the first enemy with tukamif 2 gets damageframe =
                            // frame.
                            if (player.state == 1 &&
                                player.damagef == 0 &&
                                player.attackf == 0 &&
                                player.tukamif == 2 &&
                                player.jumpf == 0 &&
                                player.skill2 == 1 &&
                                frame - player.attackframe > 40 &&
                                player.shagamif == 0 &&
                                (keyboardState.IsKeyDown(Keys.Right) &&
                                 player.dir == 1 ||
                                 gamePadStates[player.index].DPad.Right ==
                                 ButtonState.Pressed && player.dir == 1 ||
                                 gamePadStates[player.index].ThumbSticks.Left.X > 0 &&
                                 player.dir == 1 ||
                                 keyboardState.IsKeyDown(Keys.Left) && player.dir == 2 ||
                                 gamePadStates[player.index].DPad.Left ==
                                 ButtonState.Pressed && player.dir == 2 ||
                                 gamePadStates[player.index].ThumbSticks.Left.X <
                                 0 && player.dir == 2))
                            {
                                player.changekey = 1;
                                player.attackf = 24;
                                player.attackframe = frame;
                                soundBank.GetCue("attack01").Play();

                                for (int i = 0; i < player.stageenemy; i++)
                                {
                                    if (enemy[i].tukamif == 2)
                                    {
                                        enemy[i].damageframe = frame;
                                        i = player.stageenemy;
                                    }
                                }
                            }
                            else if (player.state == 1 &&
                                     player.damagef == 0 &&
                                     player.attackf == 0 &&
                                     frame - player.attackframe > 20 &&
                                     player.tukamif == 2 &&
                                     player.shagamif == 0)
                            {
                                // Otherwise tukamif 2 after 20 updates: each enemy with tukamif 2
                                // becomes tukamif 3 and takes player.dir, fr or fl 8, g 4, jumpf 1
                                // and oy = player.oy + 3, while player.tukamif goes to 0 and
                                // attackf to 21. The scan has no early exit.
                                for (int i = 0; i < player.stageenemy; i++)
                                {
                                    if (enemy[i].tukamif == 2)
                                    {
                                        player.tukamif = 0;
                                        enemy[i].tukamif = 3;

                                        if (player.dir == 1)
                                        {
                                            enemy[i].fr = 8;
                                        }
                                        else
                                        {
                                            enemy[i].fl = 8;
                                        }

                                        player.changekey = 1;
                                        player.attackf = 21;
                                        player.attackframe = frame;
                                        soundBank.GetCue("attack01").Play();
                                        enemy[i].dir = player.dir;
                                        enemy[i].g = 4;
                                        enemy[i].jumpf = 1;
                                        enemy[i].oy = player.oy + 3;
                                    }
                                }
                            }
                            else if (player.state == 1 &&
                                     player.damagef == 0 &&
                                     player.attackf == 0 &&
                                     frame - player.attackframe > 20 &&
                                     player.itemf == 2 &&
                                     player.shagamif == 0 ||
                                     player.state == 1 &&
                                     player.damagef == 0 &&
                                     player.attackf == 0 &&
                                     frame - player.attackframe > 20 &&
                                     player.itemf == 4 &&
                                     player.shagamif == 0 ||
                                     player.state == 1 &&
                                     player.damagef == 0 &&
                                     player.attackf == 0 &&
                                     frame - player.attackframe > 20 &&
                                     player.itemf == 5 &&
                                     player.shagamif == 0 ||
                                     player.state == 1 &&
                                     player.damagef == 0 &&
                                     player.attackf == 0 &&
                                     frame - player.attackframe > 20 &&
                                     player.itemf == 6 &&
                                     player.shagamif == 0 ||
                                     player.state == 1 &&
                                     player.damagef == 0 &&
                                     player.attackf == 0 &&
                                     frame - player.attackframe > 20 &&
                                     player.itemf == 7 && player.shagamif == 0)
                            {
                                // Holding itemf 2, 4, 5, 6 or 7 after 20 updates sends out an obj.
                                // The kind and its own itemf must pair: kind 2 or 4 with 2, kind
                                // 3, 5 or 17 with 4, kind 6 with 5, kind 9 with 6, kind 16 with 7,
                                // kind 18 with 2. Each match sets the obj's dir to player.dir,
                                // jumpf 1, job 1 and itemf 0, clears player.itemf, and sets oy
                                // from player.oy plus a per-kind offset.
                                for (int i = 0; i < 10; i++)
                                {
                                    if (obj[i].state == 1 &&
                                        obj[i].kind == 2)
                                    {
                                        // kind 2 holding itemf 2: fr or fl 7 by dir, attackf 13, g
                                        // 4, oy offset 44.
                                        if (obj[i].itemf == 2)
                                        {
                                            if (player.dir == 1)
                                            {
                                                obj[i].fr = 7;
                                            }
                                            else
                                            {
                                                obj[i].fl = 7;
                                            }

                                            player.changekey = 1;
                                            player.attackf = 13;
                                            player.attackframe = frame;
                                            soundBank.GetCue("attack01").Play();
                                            obj[i].dir = player.dir;
                                            obj[i].g = 4;
                                            obj[i].jumpf = 1;
                                            obj[i].job = 1;
                                            obj[i].itemf = 0;
                                            player.itemf = 0;
                                            obj[i].oy = player.oy + 44;
                                        }
                                    }
                                    else if (obj[i].state == 1 &&
                                             obj[i].kind == 3)
                                    {
                                        // kind 3 holding itemf 4: fr or fl 7, attackf 15, g 3, oy
                                        // offset 32; kind 17 uses exactly these values.
                                        if (obj[i].itemf == 4)
                                        {
                                            if (player.dir == 1)
                                            {
                                                obj[i].fr = 7;
                                            }
                                            else
                                            {
                                                obj[i].fl = 7;
                                            }

                                            player.changekey = 1;
                                            player.attackf = 15;
                                            player.attackframe = frame;
                                            soundBank.GetCue("attack01").Play();
                                            obj[i].dir = player.dir;
                                            obj[i].g = 3;
                                            obj[i].jumpf = 1;
                                            obj[i].job = 1;
                                            obj[i].itemf = 0;
                                            player.itemf = 0;
                                            obj[i].oy = player.oy + 32;
                                        }
                                    }
                                    else if (obj[i].state == 1 &&
                                             obj[i].kind == 4)
                                    {
                                        // kind 4 holding itemf 2: fr or fl 20, attackf 13, g 3, oy
                                        // offset 40.
                                        if (obj[i].itemf == 2)
                                        {
                                            if (player.dir == 1)
                                            {
                                                obj[i].fr = 20;
                                            }
                                            else
                                            {
                                                obj[i].fl = 20;
                                            }

                                            player.changekey = 1;
                                            player.attackf = 13;
                                            player.attackframe = frame;
                                            soundBank.GetCue("attack01").Play();
                                            obj[i].dir = player.dir;
                                            obj[i].g = 3;
                                            obj[i].jumpf = 1;
                                            obj[i].job = 1;
                                            obj[i].itemf = 0;
                                            player.itemf = 0;
                                            obj[i].oy = player.oy + 40;
                                        }
                                    }
                                    else if (obj[i].state == 1 &&
                                             obj[i].kind == 5)
                                    {
                                        // kind 5 holding itemf 4: fr or fl 7, attackf 15, g 4, oy
                                        // offset 34.
                                        if (obj[i].itemf == 4)
                                        {
                                            if (player.dir == 1)
                                            {
                                                obj[i].fr = 7;
                                            }
                                            else
                                            {
                                                obj[i].fl = 7;
                                            }

                                            player.changekey = 1;
                                            player.attackf = 15;
                                            player.attackframe = frame;
                                            soundBank.GetCue("attack01").Play();
                                            obj[i].dir = player.dir;
                                            obj[i].g = 4;
                                            obj[i].jumpf = 1;
                                            obj[i].job = 1;
                                            obj[i].itemf = 0;
                                            player.itemf = 0;
                                            obj[i].oy = player.oy + 34;
                                        }
                                    }
                                    else if (obj[i].state == 1 &&
                                             obj[i].kind == 6)
                                    {
                                        // kind 6 holding itemf 5: fr or fl 8, attackf 17, g 1, oy
                                        // offset 46.
                                        if (obj[i].itemf == 5)
                                        {
                                            if (player.dir == 1)
                                            {
                                                obj[i].fr = 8;
                                            }
                                            else
                                            {
                                                obj[i].fl = 8;
                                            }

                                            player.changekey = 1;
                                            player.attackf = 17;
                                            player.attackframe = frame;
                                            soundBank.GetCue("attack01").Play();
                                            obj[i].dir = player.dir;
                                            obj[i].g = 1;
                                            obj[i].jumpf = 1;
                                            obj[i].job = 1;
                                            obj[i].itemf = 0;
                                            player.itemf = 0;
                                            obj[i].oy = player.oy + 46;
                                        }
                                    }
                                    else if (obj[i].state == 1 &&
                                             obj[i].kind == 9)
                                    {
                                        // kind 9 and kind 16 both use attackf 19, g 1 and oy
                                        // offset 46; kind 9 sets fr or fl 12 and kind 16 sets 10.
                                        if (obj[i].itemf == 6)
                                        {
                                            if (player.dir == 1)
                                            {
                                                obj[i].fr = 12;
                                            }
                                            else
                                            {
                                                obj[i].fl = 12;
                                            }

                                            player.changekey = 1;
                                            player.attackf = 19;
                                            player.attackframe = frame;
                                            soundBank.GetCue("attack01").Play();
                                            obj[i].dir = player.dir;
                                            obj[i].g = 1;
                                            obj[i].jumpf = 1;
                                            obj[i].job = 1;
                                            obj[i].itemf = 0;
                                            player.itemf = 0;
                                            obj[i].oy = player.oy + 46;
                                        }
                                    }
                                    else if (obj[i].state == 1 &&
                                             obj[i].kind == 16)
                                    {
                                        if (obj[i].itemf == 7)
                                        {
                                            if (player.dir == 1)
                                            {
                                                obj[i].fr = 10;
                                            }
                                            else
                                            {
                                                obj[i].fl = 10;
                                            }

                                            player.changekey = 1;
                                            player.attackf = 19;
                                            player.attackframe = frame;
                                            soundBank.GetCue("attack01").Play();
                                            obj[i].dir = player.dir;
                                            obj[i].g = 1;
                                            obj[i].jumpf = 1;
                                            obj[i].job = 1;
                                            obj[i].itemf = 0;
                                            player.itemf = 0;
                                            obj[i].oy = player.oy + 46;
                                        }
                                    }
                                    else if (obj[i].state == 1 &&
                                             obj[i].kind == 17)
                                    {
                                        if (obj[i].itemf == 4)
                                        {
                                            if (player.dir == 1)
                                            {
                                                obj[i].fr = 7;
                                            }
                                            else
                                            {
                                                obj[i].fl = 7;
                                            }

                                            player.changekey = 1;
                                            player.attackf = 15;
                                            player.attackframe = frame;
                                            soundBank.GetCue("attack01").Play();
                                            obj[i].dir = player.dir;
                                            obj[i].g = 3;
                                            obj[i].jumpf = 1;
                                            obj[i].job = 1;
                                            obj[i].itemf = 0;
                                            player.itemf = 0;
                                            obj[i].oy = player.oy + 32;
                                        }
                                    }
                                    else if (obj[i].state == 1 &&
                                             obj[i].kind == 18 &&
                                             obj[i].itemf == 2)
                                    {
                                        // kind 18 holding itemf 2: facing dir 1, fr is 3 at x 454
                                        // or more and 4 below; facing the other way, fl is 3 at x
                                        // 185 or less and 4 above.
                                        if (player.dir == 1)
                                        {
                                            if (player.x >= 454)
                                            {
                                                obj[i].fr = 3;
                                            }
                                            else
                                            {
                                                obj[i].fr = 4;
                                            }

                                            // Then y + 64 with jumpf 0, or oy + 64 with jumpf 1,
                                            // picks fd or fu: at most 320 gives fd 3, 340 fd 2,
                                            // 360 fd 1; at least 435 gives fu 3, 415 fu 2, 395 fu
                                            // 1; 361 to 394 sets neither. For example y 250 with
                                            // jumpf 0 gives 314 and fd 3.
                                            if (player.y + 64 <= 320 && player.jumpf == 0 ||
                                                player.oy + 64 <= 320 && player.jumpf == 1)
                                            {
                                                obj[i].fd = 3;
                                            }
                                            else if
                                                (player.y + 64 <= 340 && player.jumpf == 0 ||
                                                 player.oy + 64 <= 340 && player.jumpf == 1)
                                            {
                                                obj[i].fd = 2;
                                            }
                                            else if
                                                (player.y + 64 <= 360 && player.jumpf == 0 ||
                                                 player.oy + 64 <= 360 && player.jumpf == 1)
                                            {
                                                obj[i].fd = 1;
                                            }
                                            else if
                                                (player.y + 64 >= 435 && player.jumpf == 0 ||
                                                 player.oy + 64 >= 435 && player.jumpf == 1)
                                            {
                                                obj[i].fu = 3;
                                            }
                                            else if
                                                (player.y + 64 >= 415 && player.jumpf == 0 ||
                                                 player.oy + 64 >= 415 && player.jumpf == 1)
                                            {
                                                obj[i].fu = 2;
                                            }
                                            else if
                                                (player.y + 64 >= 395 && player.jumpf == 0 ||
                                                 player.oy + 64 >= 395 && player.jumpf == 1)
                                            {
                                                obj[i].fu = 1;
                                            }
                                        }
                                        else
                                        {
                                            if (player.x <= 185)
                                            {
                                                obj[i].fl = 3;
                                            }
                                            else
                                            {
                                                obj[i].fl = 4;
                                            }

                                            // The same height bands as for dir 1, read from y or
                                            // oy by jumpf.
                                            if (player.y + 64 <= 320 && player.jumpf == 0 ||
                                                player.oy + 64 <= 320 && player.jumpf == 1)
                                            {
                                                obj[i].fd = 3;
                                            }
                                            else if
                                                (player.y + 64 <= 340 && player.jumpf == 0 ||
                                                 player.oy + 64 <= 340 && player.jumpf == 1)
                                            {
                                                obj[i].fd = 2;
                                            }
                                            else if
                                                (player.y + 64 <= 360 && player.jumpf == 0 ||
                                                 player.oy + 64 <= 360 && player.jumpf == 1)
                                            {
                                                obj[i].fd = 1;
                                            }
                                            else if
                                                (player.y + 64 >= 435 && player.jumpf == 0 ||
                                                 player.oy + 64 >= 435 && player.jumpf == 1)
                                            {
                                                obj[i].fu = 3;
                                            }
                                            else if
                                                (player.y + 64 >= 415 && player.jumpf == 0 ||
                                                 player.oy + 64 >= 415 && player.jumpf == 1)
                                            {
                                                obj[i].fu = 2;
                                            }
                                            else if
                                                (player.y + 64 >= 395 && player.jumpf == 0 ||
                                                 player.oy + 64 >= 395 && player.jumpf == 1)
                                            {
                                                obj[i].fu = 1;
                                            }
                                        }

                                        // Whichever way it faced, kind 18 gets attackf 15, g 8 and
                                        // oy offset 34.
                                        player.changekey = 1;
                                        player.attackf = 15;
                                        player.attackframe = frame;
                                        soundBank.GetCue("attack01").Play();
                                        obj[i].dir = player.dir;
                                        obj[i].g = 8;
                                        obj[i].jumpf = 1;
                                        obj[i].job = 1;
                                        obj[i].itemf = 0;
                                        player.itemf = 0;
                                        obj[i].oy = player.oy + 34;
                                    }
                                }
                            }
                            else if (player.skill5 == 1 &&
                                     player.jumpf == 1 &&
                                     player.wazacount == 1 &&
                                     player.stage != 19)
                            {
                                // skill5 case: with jumpf 1 and wazacount 1, off stage 19, Up sets
                                // attackf 7 and adds 1 to g if g is above 0, or sets g to 4
                                // otherwise; wazacount becomes 2. No changekey is set, but
                                // wazacount 2 keeps it from repeating while C stays held. Once
                                // this case is chosen, nothing else in the chain runs, even
                                // without Up.
                                if (keyboardState.IsKeyDown(Keys.Up) ||
                                    gamePadStates[player.index].DPad.Up ==
                                    ButtonState.Pressed ||
                                    gamePadStates[player.index].ThumbSticks.Left.Y > 0)
                                {
                                    if (player.g > 0)
                                    {
                                        player.g += 1;
                                        player.wazacount += 1;
                                    }
                                    else
                                    {
                                        player.g = 4;
                                        player.wazacount += 1;
                                    }

                                    player.attackf = 7;
                                    player.attackframe = frame;
                                }
                            }
                            else if (player.state == 1 &&
                                     player.damagef == 0 &&
                                     player.attackf == 0 &&
                                     frame - player.attackframe > 20 &&
                                     player.shagamif == 0 &&
                                     player.itemf != 2 &&
                                     player.itemf != 4 &&
                                     player.stage != 19)
                            {
                                // Plain C case, itemf other than 2 and 4, off stage 19, after 20
                                // updates: attackf 2 is the default, then the first matching test
                                // below replaces it.
                                player.changekey = 1;
                                player.attackf = 2;
                                player.attackframe = frame;

                                // skill4 with jumpf 0 within 6 updates of chakuchiframe, itemf not
                                // 6 and off stage 18: attackf 25, jumpf 1, g 5 and fr or fl 10 by
                                // dir.
                                if (player.skill4 == 1 &&
                                    player.jumpf == 0 &&
                                    frame - player.chakuchiframe <= 6 &&
                                    player.itemf != 6 &&
                                    player.stage != 18)
                                {
                                    player.attackf = 25;
                                    player.attackframe = frame;
                                    player.jumpf = 1;
                                    player.g = 5;

                                    if (player.dir == 1)
                                    {
                                        player.fr = 10;
                                    }
                                    else
                                    {
                                        player.fl = 10;
                                    }
                                }
                                else if (player.jumpf == 0 &&
                                         player.stage != 18 &&
                                         player.stage != 19)
                                {
                                    // Otherwise with jumpf 0 off stages 18 and 19 attackf becomes
                                    // 6; the remaining cases need jumpf 1.
                                    player.attackf = 6;
                                    player.attackframe = frame;
                                }
                                else if (keyboardState.IsKeyDown(Keys.Down) ||
                                         gamePadStates[player.index].DPad.Down ==
                                         ButtonState.Pressed ||
                                         gamePadStates[player.index].ThumbSticks.Left.Y < 0)
                                {
                                    // Down with jumpf 1 and g below 0 gives attackf 5; with g at
                                    // or above 0 attackf stays 2, since Down has already claimed
                                    // this else-if.
                                    if (player.jumpf == 1 &&
                                        player.g < 0 &&
                                        player.stage != 19)
                                    {
                                        player.attackf = 5;
                                        player.attackframe = frame;
                                    }
                                }
                                else if (keyboardState.IsKeyDown(Keys.Up) ||
                                         gamePadStates[player.index].DPad.Up ==
                                         ButtonState.Pressed ||
                                         gamePadStates[player.index].ThumbSticks.Left.Y > 0)
                                {
                                    // Up with jumpf 1 and wazacount 0 gives attackf 7 and sets
                                    // wazacount 1: g rises by 1 if above 0, else becomes 4. With
                                    // skill5 the case above allows one more such step.
                                    if (player.jumpf == 1 &&
                                        player.wazacount == 0 &&
                                        player.stage != 19)
                                    {
                                        if (player.g > 0)
                                        {
                                            player.g += 1;
                                            player.wazacount += 1;
                                        }
                                        else
                                        {
                                            player.g = 4;
                                            player.wazacount += 1;
                                        }

                                        player.attackf = 7;
                                        player.attackframe = frame;
                                    }
                                }
                                else if (player.skill3 == 1 &&
                                         player.jumpf == 1 &&
                                         player.g <= 1 &&
                                         player.g >= -1.2f &&
                                         player.senpuf == 0 &&
                                         player.stage != 19)
                                {
                                    // skill3 with jumpf 1, g between -1.2 and 1 inclusive and
                                    // senpuf 0 gives attackf 8 and sets senpuf, which is not
                                    // cleared in this method, so it cannot happen twice here.
                                    player.senpuf = 1;
                                    player.attackf = 8;
                                    player.attackframe = frame;
                                }
                                else if ((keyboardState.IsKeyDown(Keys.Right) &&
                                          player.dir == 1 ||
                                          gamePadStates[player.index].DPad.Right ==
                                          ButtonState.Pressed && player.dir == 1 ||
                                          gamePadStates[player.index].ThumbSticks.Left.X >
                                          0 && player.dir == 1 ||
                                          keyboardState.IsKeyDown(Keys.Left) &&
                                          player.dir == 2 ||
                                          gamePadStates[player.index].DPad.Left ==
                                          ButtonState.Pressed && player.dir == 2 ||
                                          gamePadStates[player.index].ThumbSticks.Left.X <
                                          0 && player.dir == 2) &&
                                         player.jumpf == 1 &&
                                         player.g > 0 &&
                                         player.stage != 19)
                                {
                                    // The held direction matching the facing, with jumpf 1 and g
                                    // above 0, gives attackf 9 and fr or fl 8. attackf 9 also
                                    // stops the left and right handling below from setting v2.
                                    player.attackf = 9;
                                    player.attackframe = frame;

                                    if (player.dir == 1)
                                    {
                                        player.fr = 8;
                                    }
                                    else
                                    {
                                        player.fl = 8;
                                    }
                                }

                                // With jumpf 0 off stage 19, combocount and kickcount rise. From
                                // the third counted action attackf becomes 27 with skill7 and the
                                // held direction matching the facing, else 4, or 31 when
                                // punchcount is 2 or more. Stage 18 skips the combo change but
                                // still counts.
                                if (player.jumpf == 0 &&
                                    player.stage != 19)
                                {
                                    player.combocount += 1;
                                    player.kickcount += 1;

                                    if (player.combocount >= 3 &&
                                        player.stage != 18)
                                    {
                                        // For example with skill7, a third counted C action while
                                        // Right is held and dir is 1 gives attackf 27 and a fresh
                                        // attackframe.
                                        if (player.skill7 == 1 &&
                                            keyboardState.IsKeyDown(Keys.Right) &&
                                            player.dir == 1 &&
                                            player.jumpf == 0 &&
                                            player.combocount >= 2 ||
                                            player.skill7 == 1 &&
                                            gamePadStates[player.index].DPad.Right ==
                                            ButtonState.Pressed && player.dir == 1 &&
                                            player.jumpf == 0 && player.combocount >= 2 ||
                                            player.skill7 == 1 &&
                                            gamePadStates[player.index].ThumbSticks.Left.X >
                                            0 && player.dir == 1 &&
                                            player.jumpf == 0 &&
                                            player.combocount >= 2 ||
                                            player.skill7 == 1 &&
                                            keyboardState.IsKeyDown(Keys.Left) &&
                                            player.dir == 2 && player.jumpf == 0 &&
                                            player.combocount >= 2 ||
                                            player.skill7 == 1 &&
                                            gamePadStates[player.index].DPad.Left ==
                                            ButtonState.Pressed && player.dir == 2 &&
                                            player.jumpf == 0 && player.combocount >= 2 ||
                                            player.skill7 == 1 &&
                                            gamePadStates[player.index].ThumbSticks.Left.X <
                                            0 && player.dir == 2 &&
                                            player.jumpf == 0 && player.combocount >= 2)
                                        {
                                            player.attackf = 27;
                                            player.attackframe = frame;
                                        }
                                        else
                                        {
                                            player.attackf = 4;

                                            if (player.punchcount >= 2)
                                            {
                                                player.attackf = 31;
                                            }
                                        }
                                    }
                                }

                                soundBank.GetCue("attack01").Play();
                            }
                        }
                    }

                    // Charge: while X is still held after its action has ended (changekey 1,
                    // attackf back to 0), with skill9, jumpf 0, tukamif 0 and itemf at most 1,
                    // hadoucount rises by 1 per update. At 30 it is pinned and attackf becomes 12;
                    // releasing every attack button then sends out the kind 10 obj in the release
                    // handling above.
                    if (keyboardState.IsKeyDown(Keys.X) ||
                        gamePadStates[player.index].Buttons.X == ButtonState.Pressed ||
                        gamePadStates[player.index].Buttons.RightShoulder ==
                        ButtonState.Pressed)
                    {
                        if (player.skill9 == 1 &&
                            player.pausef == 0 &&
                            player.changekey == 1 &&
                            player.jumpf == 0 &&
                            player.tukamif == 0 &&
                            player.state == 1 &&
                            player.damagef == 0 &&
                            player.attackf == 0 &&
                            player.itemf <= 1)
                        {
                            player.hadoucount += 1;

                            if (player.hadoucount >= 30)
                            {
                                player.hadoucount = 30;
                                player.attackf = 12;
                            }
                        }
                    }

                    // On stage 20 with nanamef 1 and pausef 0, y falls by 2 per update with runf
                    // 1, and the Up and Down handling is skipped. Once more than 15 updates have
                    // passed since nanameframe, nanamef becomes 2 with jumpf 1, g 9 and fr 8.
                    if (player.stage == 20 &&
                        player.nanamef == 1 &&
                        player.pausef == 0)
                    {
                        player.y -= 2;
                        player.runf = 1;

                        if (frame - player.nanameframe > 15)
                        {
                            player.nanamef = 2;
                            player.jumpf = 1;
                            player.g = 9;
                            player.fr = 8;
                        }
                    }
                    else
                    {
                        // Up and Down change v1 by 2 for each update held, only with state 1,
                        // jumpf 0, attackf 0, damagef 0, shagamif 0 and floorf and nanamef 0. v1
                        // is not reset in this method. Unlike the menus, the stick counts here at
                        // any X.
                        if (keyboardState.IsKeyDown(Keys.Up) ||
                            gamePadStates[player.index].DPad.Up == ButtonState.Pressed ||
                            gamePadStates[player.index].ThumbSticks.Left.Y > 0)
                        {
                            if (player.state == 1 &&
                                player.pausef == 0 &&
                                player.attackf == 0 &&
                                player.jumpf == 0 &&
                                player.damagef == 0 &&
                                player.shagamif == 0 &&
                                player.floorf == 0 &&
                                player.nanamef == 0)
                            {
                                player.v1 += 2;
                                player.runf = 1;
                            }
                        }
                        else if (keyboardState.IsKeyDown(Keys.Down) ||
                                 gamePadStates[player.index].DPad.Down ==
                                 ButtonState.Pressed ||
                                 gamePadStates[player.index].ThumbSticks.Left.Y < 0)
                        {
                            if (player.state == 1 &&
                                player.pausef == 0 &&
                                player.attackf == 0 &&
                                player.jumpf == 0 &&
                                player.damagef == 0 &&
                                player.shagamif == 0 &&
                                player.floorf == 0 &&
                                player.nanamef == 0)
                            {
                                player.v1 -= 2;
                                player.runf = 1;
                            }
                        }
                    }

                    // Right sets v2 in two cases: with attackf 0, or with jumpf 1 during any
                    // attackf except 9 and 11; state 1, pausef 0, damagef 0, shagamif 0 and
                    // nanamef 0 are needed in both. Right wins when both sides are held.
                    if (keyboardState.IsKeyDown(Keys.Right) ||
                        gamePadStates[player.index].DPad.Right == ButtonState.Pressed ||
                        gamePadStates[player.index].ThumbSticks.Left.X > 0)
                    {
                        if (player.state == 1 &&
                            player.pausef == 0 &&
                            player.attackf == 0 &&
                            player.damagef == 0 &&
                            player.shagamif == 0 &&
                            player.attackf != 9 &&
                            player.attackf != 11 &&
                            player.nanamef == 0 ||
                            player.state == 1 &&
                            player.pausef == 0 &&
                            player.jumpf == 1 &&
                            player.damagef == 0 &&
                            player.shagamif == 0 &&
                            player.attackf != 9 &&
                            player.attackf != 11 &&
                            player.nanamef == 0)
                        {
                            player.v2 = 3;

                            // v2 is 3 with jumpf 0 and 2 with jumpf 1, except that attackf 8 keeps
                            // 3.
                            if (player.jumpf == 1)
                            {
                                if (player.attackf == 8)
                                {
                                    player.v2 = 3;
                                }
                                else
                                {
                                    player.v2 = 2;
                                }
                            }

                            player.runf = 1;

                            // dir follows the key only when attackf is 0, so an action in progress
                            // keeps its facing while v2 still changes.
                            if (player.attackf == 0)
                            {
                                player.dir = 1;
                            }
                        }
                    }
                    else if (keyboardState.IsKeyDown(Keys.Left) ||
                             gamePadStates[player.index].DPad.Left == ButtonState.Pressed ||
                             gamePadStates[player.index].ThumbSticks.Left.X < 0)
                    {
                        // Left mirrors Right with v2 of -3, or -2 with jumpf 1 outside attackf 8,
                        // and dir 2.
                        if (player.state == 1 &&
                            player.pausef == 0 &&
                            player.attackf == 0 &&
                            player.damagef == 0 &&
                            player.shagamif == 0 &&
                            player.attackf != 9 &&
                            player.attackf != 11 &&
                            player.nanamef == 0 ||
                            player.state == 1 &&
                            player.pausef == 0 &&
                            player.jumpf == 1 &&
                            player.damagef == 0 &&
                            player.shagamif == 0 &&
                            player.attackf != 9 &&
                            player.attackf != 11 &&
                            player.nanamef == 0)
                        {
                            player.v2 = -3;

                            if (player.jumpf == 1)
                            {
                                if (player.attackf == 8)
                                {
                                    player.v2 = -3;
                                }
                                else
                                {
                                    player.v2 = -2;
                                }
                            }

                            player.runf = 1;

                            if (player.attackf == 0)
                            {
                                player.dir = 2;
                            }
                        }
                    }

                    // With no direction from the keys, D-pad or stick, in state 1 and pausef 0,
                    // runf is cleared; the stick must read exactly 0 on both axes.
                    if (!keyboardState.IsKeyDown(Keys.Right) &&
                        gamePadStates[player.index].DPad.Right != ButtonState.Pressed &&
                        gamePadStates[player.index].ThumbSticks.Left.X <= 0 &&
                        !keyboardState.IsKeyDown(Keys.Left) &&
                        gamePadStates[player.index].DPad.Left != ButtonState.Pressed &&
                        gamePadStates[player.index].ThumbSticks.Left.X >= 0 &&
                        !keyboardState.IsKeyDown(Keys.Up) &&
                        gamePadStates[player.index].DPad.Up != ButtonState.Pressed &&
                        gamePadStates[player.index].ThumbSticks.Left.Y <= 0 &&
                        !keyboardState.IsKeyDown(Keys.Down) &&
                        gamePadStates[player.index].DPad.Down != ButtonState.Pressed &&
                        gamePadStates[player.index].ThumbSticks.Left.Y >= 0 &&
                        player.state == 1 &&
                        player.pausef == 0)
                    {
                        // Skipped during the first-visit stage 1 sequence before frame 900, so
                        // runf is left alone there until then.
                        if (player.stage != 1 || frame >= 900 || player.highstage > player.stage)
                        {
                            player.runf = 0;
                        }
                    }

                    // pausekey is cleared when Enter and Start are both up, so a held Enter or
                    // Start opens or closes the menu only once.
                    if (!keyboardState.IsKeyDown(Keys.Enter))
                    {
                        if (gamePadStates[player.index].Buttons.Start != ButtonState.Pressed)
                        {
                            player.pausekey = 0;
                        }
                    }

                    // Bkey is cleared again with the same test, after the X handling has run; the
                    // pause close below reads this value.
                    if (!keyboardState.IsKeyDown(Keys.X))
                    {
                        if (gamePadStates[player.index].Buttons.B != ButtonState.Pressed)
                        {
                            player.Bkey = 0;
                        }
                    }

                    // Opening needs pausef 0, pausekey 0, clearf 0, alpha1 0 and savedf 0.
                    // pausekey 1 is set here, so the close test just below, which needs pausekey
                    // 0, cannot undo the pause in the same update.
                    if (keyboardState.IsKeyDown(Keys.Enter) ||
                        gamePadStates[player.index].Buttons.Start == ButtonState.Pressed)
                    {
                        if (player.pausef == 0 &&
                            player.pausekey == 0 &&
                            player.clearf == 0 &&
                            player.alpha1 == 0 &&
                            player.savedf == 0)
                        {
                            // During the first-visit stage 1 sequence the pause opens only from
                            // frame 871, the update after battlef is set.
                            if (player.stage != 1 || frame >= 871 || player.highstage > player.stage)
                            {
                                player.pausekey = 1;
                                player.pausef = 1;
                                player.pauseno = 1;
                                player.keyframe = 0;
                                // cue.Pause holds the stage cue so the close can Resume it; the
                                // "pause" sound is a separate cue.
                                cue.Pause();
                                soundBank.GetCue("pause").Play();
                            }
                        }
                    }

                    // Any nonzero pausef, 2 and 3 included, closes on Enter, Start, X or B with
                    // pausekey and Bkey both 0. pausekey and Bkey 1 stop the held key from
                    // reopening or closing again, and changekey 1 stops a held X from starting an
                    // action on the next update.
                    if (keyboardState.IsKeyDown(Keys.Enter) ||
                        gamePadStates[player.index].Buttons.Start == ButtonState.Pressed ||
                        keyboardState.IsKeyDown(Keys.X) ||
                        gamePadStates[player.index].Buttons.B == ButtonState.Pressed)
                    {
                        if (player.pausef != 0 &&
                            player.pausekey == 0 &&
                            player.Bkey == 0 &&
                            player.clearf == 0 &&
                            player.alpha1 == 0 &&
                            player.savedf == 0)
                        {
                            player.pausekey = 1;
                            player.Bkey = 1;
                            player.changekey = 1;
                            player.pausef = 0;
                            player.pauseno = 0;
                            player.pauseframe = 0;
                            player.keyframe = 0;
                            cue.Resume();
                        }
                    }

                    // Z or A confirms in the pausef menu. Entry 1 closes it, entries 2 and 3 open
                    // the pausef 2 and 3 lists at entry 1, and entry 4 ends play.
                    if (keyboardState.IsKeyDown(Keys.Z) ||
                        gamePadStates[player.index].Buttons.A == ButtonState.Pressed)
                    {
                        if (player.pausef == 1 &&
                            player.dashkey == 0 &&
                            player.clearf == 0 &&
                            player.alpha1 == 0)
                        {
                            // Each case sets dashkey 1, so the pausef 3 test below, which needs
                            // dashkey 0, cannot also fire in the same update in which entry 3 has
                            // just opened that list.
                            if (player.pauseno == 1)
                            {
                                player.dashkey = 1;
                                player.pausef = 0;
                                player.pauseno = 0;
                                player.pauseframe = 0;
                                player.keyframe = 0;
                                cue.Resume();
                                soundBank.GetCue("cursor").Play();
                            }
                            else if (player.pauseno == 2)
                            {
                                // pausef 2 opens at entry 1 with keyframe and pauseframe at 0, so
                                // its cursor waits until pauseframe passes 10.
                                player.dashkey = 1;
                                player.pausef = 2;
                                player.pauseno = 1;
                                player.pauseframe = 0;
                                player.keyframe = 0;
                                soundBank.GetCue("cursor").Play();
                            }
                            else if (player.pauseno == 3)
                            {
                                // pausef 3 opens the same way; its confirm handling is the block
                                // just below.
                                player.dashkey = 1;
                                player.pausef = 3;
                                player.pauseno = 1;
                                player.pauseframe = 0;
                                player.keyframe = 0;
                                soundBank.GetCue("cursor").Play();
                            }
                            else if (player.pauseno == 4)
                            {
                                // Entry 4 clears damagef and sets clearf 3 and clearframe,
                                // stopping the cue and playing "end"; pausef is left at 1.
                                player.damagef = 0;
                                player.dashkey = 1;
                                player.clearf = 3;
                                player.clearframe = frame;
                                player.pauseframe = 0;
                                player.keyframe = 0;
                                cue.Stop(AudioStopOptions.Immediate);
                                soundBank.GetCue("end").Play();
                            }
                        }

                        // pausef 3 list: entry 1 sends play to stage 1, entry 2 to stage 4 once
                        // highstage is 4 or more, and entries 3 and 4 do nothing on confirm.
                        if (player.pausef == 3 &&
                            player.dashkey == 0 &&
                            player.clearf == 0 &&
                            player.alpha1 == 0)
                        {
                            // The menu closes with the cue resumed and then stopped, clearf 3
                            // starts the stage change, and stage and the carried fields are set
                            // before the clearf 3 handling runs; its band rule keeps stage 1 and
                            // places x 96 and y 224.
                            if (player.pauseno == 1)
                            {
                                player.dashkey = 1;
                                player.pausef = 0;
                                player.pauseno = 0;
                                player.pauseframe = 0;
                                player.keyframe = 0;
                                cue.Resume();
                                soundBank.GetCue("cursor").Play();
                                player.clearf = 3;
                                player.clearframe = frame;
                                cue.Stop(AudioStopOptions.Immediate);

                                // At stage 20 hp is refilled here; the clearf 3 handling refills
                                // as well, because stage is no longer 20 by then.
                                if (player.stage == 20)
                                {
                                    player.hp = player.mhp;
                                }

                                player.stage = 1;
                                player.damagef = 0;
                                player.jumpf = 0;
                                player.nanamef = 0;
                                player.g = 0;
                                player.x = 96;
                                player.ox = 96;
                                player.y = 224;
                                player.oy = 224;
                                player.dir = 1;
                                player.itemf = 0;
                                player.tukamif = 0;
                                player.chakuchiframe = 0;
                                player.nanamef = 0;

                                // Each enemy among stageenemy with tukamif 2 is set back to 0,
                                // matching player.tukamif 0 above, and every active obj's itemf is
                                // cleared, matching player.itemf 0.
                                for (int i = 0; i < player.stageenemy; i++)
                                {
                                    if (enemy[i].tukamif == 2)
                                    {
                                        enemy[i].tukamif = 0;
                                    }
                                }

                                for (int i = 0; i < 10; i++)
                                {
                                    if (obj[i].state == 1)
                                    {
                                        obj[i].itemf = 0;
                                    }
                                }
                            }
                            else if (player.pauseno == 2 &&
                                     player.highstage >= 4)
                            {
                                // Entry 2 repeats entry 1 with stage 4; with highstage below 4 the
                                // confirm does nothing and dashkey stays 0.
                                player.dashkey = 1;
                                player.pausef = 0;
                                player.pauseno = 0;
                                player.pauseframe = 0;
                                player.keyframe = 0;
                                cue.Resume();
                                soundBank.GetCue("cursor").Play();
                                player.clearf = 3;
                                player.clearframe = frame;
                                cue.Stop(AudioStopOptions.Immediate);

                                if (player.stage == 20)
                                {
                                    player.hp = player.mhp;
                                }

                                player.stage = 4;
                                player.damagef = 0;
                                player.jumpf = 0;
                                player.nanamef = 0;
                                player.g = 0;
                                player.x = 96;
                                player.ox = 96;
                                player.y = 224;
                                player.oy = 224;
                                player.dir = 1;
                                player.itemf = 0;
                                player.tukamif = 0;
                                player.chakuchiframe = 0;
                                player.nanamef = 0;

                                for (int i = 0; i < player.stageenemy; i++)
                                {
                                    if (enemy[i].tukamif == 2)
                                    {
                                        enemy[i].tukamif = 0;
                                    }
                                }

                                for (int i = 0; i < 10; i++)
                                {
                                    if (obj[i].state == 1)
                                    {
                                        obj[i].itemf = 0;
                                    }
                                }
                            }
                        }
                    }

                    // The cursor for pausef 1 and 3 runs over entries 1 to 4. Moves need
                    // pauseframe - keyframe at least 10 and pauseframe above 10. pauseframe is not
                    // advanced in this method; opening sets keyframe 0, and closing or entering a
                    // sub-list also sets pauseframe 0, so the first move comes after pauseframe
                    // passes 10.
                    if (player.pausef == 1 ||
                        player.pausef == 3)
                    {
                        if (player.pauseframe - player.keyframe >= 10)
                        {
                            if (keyboardState.IsKeyDown(Keys.Up) ||
                                gamePadStates[player.index].DPad.Up == ButtonState.Pressed ||
                                gamePadStates[player.index].ThumbSticks.Left.Y > 0 &&
                                gamePadStates[player.index].ThumbSticks.Left.X == 0)
                            {
                                // The stick needs X exactly 0, as in mode 0; Up wins if both are
                                // held.
                                if (player.pauseno != 1 && player.pauseframe > 10)
                                {
                                    player.pauseno -= 1;
                                    // keyframe takes pauseframe, not frame, so the spacing runs on
                                    // the pause counter while the menu is open.
                                    player.keyframe = player.pauseframe;
                                    soundBank.GetCue("cursor").Play();
                                }
                            }
                            else if (keyboardState.IsKeyDown(Keys.Down) ||
                                     gamePadStates[player.index].DPad.Down ==
                                     ButtonState.Pressed ||
                                     gamePadStates[player.index].ThumbSticks.Left.Y < 0 &&
                                     gamePadStates[player.index].ThumbSticks.Left.X == 0)
                            {
                                if (player.pauseno != 4 && player.pauseframe > 10)
                                {
                                    // Down stops at entry 4 for both pausef 1 and 3.
                                    player.pauseno += 1;
                                    player.keyframe = player.pauseframe;
                                    soundBank.GetCue("cursor").Play();
                                }
                            }
                        }
                    }
                    else if (player.pausef == 2)
                    {
                        // pausef 2 has entries 1 to 13 with the same spacing rules; a confirm in
                        // it does nothing in this method, and only Enter, Start, X or B leave it.
                        if (player.pauseframe - player.keyframe >= 10)
                        {
                            if (keyboardState.IsKeyDown(Keys.Up) ||
                                gamePadStates[player.index].DPad.Up == ButtonState.Pressed ||
                                gamePadStates[player.index].ThumbSticks.Left.Y > 0 &&
                                gamePadStates[player.index].ThumbSticks.Left.X == 0)
                            {
                                if (player.pauseno != 1 && player.pauseframe > 10)
                                {
                                    player.pauseno -= 1;
                                    player.keyframe = player.pauseframe;
                                    soundBank.GetCue("cursor").Play();
                                }
                            }
                            else if (keyboardState.IsKeyDown(Keys.Down) ||
                                     gamePadStates[player.index].DPad.Down ==
                                     ButtonState.Pressed ||
                                     gamePadStates[player.index].ThumbSticks.Left.Y < 0 &&
                                     gamePadStates[player.index].ThumbSticks.Left.X == 0)
                            {
                                if (player.pauseno != 13 && player.pauseframe > 10)
                                {
                                    player.pauseno += 1;
                                    player.keyframe = player.pauseframe;
                                    soundBank.GetCue("cursor").Play();
                                }
                            }
                        }
                    }
                }
                else if (player.shopf != 0)
                {
                    // shopf menu, reached when the input gate fails because shopf is nonzero.
                    // Everything here waits at least 10 updates since keyframe, and each action
                    // also needs more than 50 since shopframe, which every purchase and exit sets:
                    // buying at frame 1000 blocks the next action until 1051.
                    if (frame - player.keyframe >= 10)
                    {
                        // Bkey clears only inside the 10-update gate, so a release during the
                        // spacing is seen on a later update.
                        if (!keyboardState.IsKeyDown(Keys.X))
                        {
                            if (gamePadStates[player.index].Buttons.B != ButtonState.Pressed)
                            {
                                player.Bkey = 0;
                            }
                        }

                        // X or B leaves with a fresh press after 50 updates: shopf 0, shopframe
                        // set, Bkey 1, and the stage band cue restarted.
                        if (keyboardState.IsKeyDown(Keys.X) ||
                            gamePadStates[player.index].Buttons.B == ButtonState.Pressed)
                        {
                            if (player.Bkey == 0 &&
                                frame - player.shopframe > 50)
                            {
                                player.shopf = 0;
                                player.shopframe = frame;
                                player.Bkey = 1;
                                cue.Stop(AudioStopOptions.Immediate);

                                if (player.stage >= 1 && player.stage <= 4)
                                {
                                    if (!cue.IsPrepared)
                                    {
                                        cue = soundBank.GetCue("stage");
                                    }
                                }
                                else if (player.stage >= 5 && player.stage <= 8)
                                {
                                    if (!cue.IsPrepared)
                                    {
                                        cue = soundBank.GetCue("stage2");
                                    }
                                }
                                else if (player.stage >= 9 && player.stage <= 12)
                                {
                                    if (!cue.IsPrepared)
                                    {
                                        cue = soundBank.GetCue("stage3");
                                    }
                                }
                                else if (player.stage >= 13 && player.stage <= 16)
                                {
                                    if (!cue.IsPrepared)
                                    {
                                        cue = soundBank.GetCue("stage4");
                                    }
                                }
                                else if (player.stage == 17)
                                {
                                    if (!cue.IsPrepared)
                                    {
                                        cue = soundBank.GetCue("stage5");
                                    }
                                }
                                else if (player.stage == 18 ||
                                         player.stage == 19)
                                {
                                    if (!cue.IsPrepared)
                                    {
                                        cue = soundBank.GetCue("stage6");
                                    }
                                }
                                else if (player.stage == 20)
                                {
                                    if (!cue.IsPrepared)
                                    {
                                        cue = soundBank.GetCue("stage7");
                                    }
                                }

                                cue.Play();
                            }
                        }

                        // Up lowers shopmenuno to no less than 1; the stick needs X exactly 0.
                        if (keyboardState.IsKeyDown(Keys.Up) ||
                            gamePadStates[player.index].DPad.Up == ButtonState.Pressed ||
                            gamePadStates[player.index].ThumbSticks.Left.Y > 0 &&
                            gamePadStates[player.index].ThumbSticks.Left.X == 0)
                        {
                            if (player.shopmenuno != 1 && frame - player.shopframe > 50)
                            {
                                player.shopmenuno -= 1;
                                player.keyframe = frame;
                                soundBank.GetCue("cursor").Play();
                            }
                        }
                        else if (keyboardState.IsKeyDown(Keys.Down) ||
                                 gamePadStates[player.index].DPad.Down ==
                                 ButtonState.Pressed ||
                                 gamePadStates[player.index].ThumbSticks.Left.Y < 0 &&
                                 gamePadStates[player.index].ThumbSticks.Left.X == 0)
                        {
                            // The last entry depends on shopf: 4 for shopf 1, 4, 6 and 8, 8 for
                            // shopf 2, 5 and 7, and 5 for shopf 3. Down stops there.
                            if (player.shopf == 1 &&
                                player.shopmenuno != 4 && frame - player.shopframe > 50 ||
                                player.shopf == 4 &&
                                player.shopmenuno != 4 && frame - player.shopframe > 50 ||
                                player.shopf == 6 &&
                                player.shopmenuno != 4 && frame - player.shopframe > 50 ||
                                player.shopf == 8 &&
                                player.shopmenuno != 4 && frame - player.shopframe > 50)
                            {
                                player.shopmenuno += 1;
                                player.keyframe = frame;
                                soundBank.GetCue("cursor").Play();
                            }
                            else if (player.shopf == 2 &&
                                     player.shopmenuno != 8 &&
                                     frame - player.shopframe > 50 ||
                                     player.shopf == 5 &&
                                     player.shopmenuno != 8 &&
                                     frame - player.shopframe > 50 ||
                                     player.shopf == 7 &&
                                     player.shopmenuno != 8 &&
                                     frame - player.shopframe > 50)
                            {
                                player.shopmenuno += 1;
                                player.keyframe = frame;
                                soundBank.GetCue("cursor").Play();
                            }
                            else if (player.shopf == 3 &&
                                     player.shopmenuno != 5 &&
                                     frame - player.shopframe > 50)
                            {
                                player.shopmenuno += 1;
                                player.keyframe = frame;
                                soundBank.GetCue("cursor").Play();
                            }
                        }

                        // dashkey is cleared only inside the 10-update gate and then gates the
                        // confirm.
                        if (!keyboardState.IsKeyDown(Keys.Z))
                        {
                            if (gamePadStates[player.index].Buttons.A != ButtonState.Pressed)
                            {
                                player.dashkey = 0;
                            }
                        }

                        // Z or A confirms the current entry with a fresh press after 50 updates.
                        // dashkey 1 is set first, so even a refused purchase uses up the press.
                        // The shopf tests below are separate ifs, but leaving sets shopf 0, so
                        // only the current shopf's own block acts.
                        if (keyboardState.IsKeyDown(Keys.Z) ||
                            gamePadStates[player.index].Buttons.A == ButtonState.Pressed)
                        {
                            if (player.dashkey == 0 &&
                                frame - player.shopframe > 50)
                            {
                                player.dashkey = 1;

                                // shopf 1 sells skill1 and skill2 for 300 and skill3 for 500, each
                                // only while the skill is still 0 and gold covers it; a refused
                                // entry changes nothing and plays no sound. Entry 4 leaves.
                                if (player.shopf == 1)
                                {
                                    if (player.shopmenuno == 1)
                                    {
                                        if (player.gold >= 300 && player.skill1 == 0)
                                        {
                                            // gold falls by the price and shopframe moves to now,
                                            // which also starts the 50-update wait for the next
                                            // action.
                                            player.gold -= 300;
                                            player.skill1 = 1;
                                            player.shopframe = frame;
                                            soundBank.GetCue("levelup").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 2)
                                    {
                                        if (player.gold >= 300 && player.skill2 == 0)
                                        {
                                            player.gold -= 300;
                                            player.skill2 = 1;
                                            player.shopframe = frame;
                                            soundBank.GetCue("levelup").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 3)
                                    {
                                        if (player.gold >= 500 && player.skill3 == 0)
                                        {
                                            player.gold -= 500;
                                            player.skill3 = 1;
                                            player.shopframe = frame;
                                            soundBank.GetCue("levelup").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 4)
                                    {
                                        // Leaving by the last entry does what X or B does: shopf
                                        // 0, shopframe set and the stage band cue restarted.
                                        player.shopf = 0;
                                        player.shopframe = frame;
                                        cue.Stop(AudioStopOptions.Immediate);

                                        if (player.stage >= 1 && player.stage <= 4)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage");
                                            }
                                        }
                                        else if (player.stage >= 5 && player.stage <= 8)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage2");
                                            }
                                        }
                                        else if (player.stage >= 9 && player.stage <= 12)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage3");
                                            }
                                        }
                                        else if (player.stage >= 13 && player.stage <= 16)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage4");
                                            }
                                        }
                                        else if (player.stage == 17)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage5");
                                            }
                                        }
                                        else if (player.stage == 18 ||
                                                 player.stage == 19)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage6");
                                            }
                                        }
                                        else if (player.stage == 20)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage7");
                                            }
                                        }

                                        cue.Play();
                                    }
                                }

                                // shopf 4 sells skill7 and skill8 for 600 and skill9 for 800 under
                                // the same rules; entry 4 leaves.
                                if (player.shopf == 4)
                                {
                                    if (player.shopmenuno == 1)
                                    {
                                        if (player.gold >= 600 && player.skill7 == 0)
                                        {
                                            player.gold -= 600;
                                            player.skill7 = 1;
                                            player.shopframe = frame;
                                            soundBank.GetCue("levelup").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 2)
                                    {
                                        if (player.gold >= 600 && player.skill8 == 0)
                                        {
                                            player.gold -= 600;
                                            player.skill8 = 1;
                                            player.shopframe = frame;
                                            soundBank.GetCue("levelup").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 3)
                                    {
                                        if (player.gold >= 800 && player.skill9 == 0)
                                        {
                                            player.gold -= 800;
                                            player.skill9 = 1;
                                            player.shopframe = frame;
                                            soundBank.GetCue("levelup").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 4)
                                    {
                                        player.shopf = 0;
                                        player.shopframe = frame;
                                        cue.Stop(AudioStopOptions.Immediate);

                                        if (player.stage >= 1 && player.stage <= 4)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage");
                                            }
                                        }
                                        else if (player.stage >= 5 && player.stage <= 8)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage2");
                                            }
                                        }
                                        else if (player.stage >= 9 && player.stage <= 12)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage3");
                                            }
                                        }
                                        else if (player.stage >= 13 && player.stage <= 16)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage4");
                                            }
                                        }
                                        else if (player.stage == 17)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage5");
                                            }
                                        }
                                        else if (player.stage == 18 ||
                                                 player.stage == 19)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage6");
                                            }
                                        }
                                        else if (player.stage == 20)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage7");
                                            }
                                        }

                                        cue.Play();
                                    }
                                }

                                // shopf 6 sells skill4, skill5 and skill6 for 400 each; entry 4
                                // leaves.
                                if (player.shopf == 6)
                                {
                                    if (player.shopmenuno == 1)
                                    {
                                        if (player.gold >= 400 && player.skill4 == 0)
                                        {
                                            player.gold -= 400;
                                            player.skill4 = 1;
                                            player.shopframe = frame;
                                            soundBank.GetCue("levelup").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 2)
                                    {
                                        if (player.gold >= 400 && player.skill5 == 0)
                                        {
                                            player.gold -= 400;
                                            player.skill5 = 1;
                                            player.shopframe = frame;
                                            soundBank.GetCue("levelup").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 3)
                                    {
                                        if (player.gold >= 400 && player.skill6 == 0)
                                        {
                                            player.gold -= 400;
                                            player.skill6 = 1;
                                            player.shopframe = frame;
                                            soundBank.GetCue("levelup").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 4)
                                    {
                                        player.shopf = 0;
                                        player.shopframe = frame;
                                        cue.Stop(AudioStopOptions.Immediate);

                                        if (player.stage >= 1 && player.stage <= 4)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage");
                                            }
                                        }
                                        else if (player.stage >= 5 && player.stage <= 8)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage2");
                                            }
                                        }
                                        else if (player.stage >= 9 && player.stage <= 12)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage3");
                                            }
                                        }
                                        else if (player.stage >= 13 && player.stage <= 16)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage4");
                                            }
                                        }
                                        else if (player.stage == 17)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage5");
                                            }
                                        }
                                        else if (player.stage == 18 ||
                                                 player.stage == 19)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage6");
                                            }
                                        }
                                        else if (player.stage == 20)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage7");
                                            }
                                        }

                                        cue.Play();
                                    }
                                }

                                // shopf 8, entry 1: for 100 gold it closes the menu and warps to
                                // stage 18 through clearf 3. The x, y and dir set here are
                                // replaced when the clearf 3 handling meets stage 18, which places
                                // x 192 and y 320, and with storyf 0 the cue test then starts
                                // "stage6". Entries 2 and 3 do nothing, entry 4 leaves, and
                                // without 100 gold nothing happens.
                                if (player.shopf == 8)
                                {
                                    if (player.shopmenuno == 1)
                                    {
                                        if (player.gold >= 100)
                                        {
                                            player.gold -= 100;
                                            player.shopf = 0;
                                            player.shopframe = frame;
                                            cue.Stop(AudioStopOptions.Immediate);
                                            player.dashkey = 1;
                                            player.keyframe = 0;
                                            cue.Resume();
                                            soundBank.GetCue("cursor").Play();
                                            player.clearf = 3;
                                            player.clearframe = frame;
                                            cue.Stop(AudioStopOptions.Immediate);
                                            player.stage = 18;
                                            player.damagef = 0;
                                            player.jumpf = 0;
                                            player.g = 0;
                                            player.x = 96;
                                            player.ox = 96;
                                            player.y = 224;
                                            player.oy = 224;
                                            player.dir = 1;
                                            player.itemf = 0;
                                            player.tukamif = 0;
                                            player.chakuchiframe = 0;

                                            // Each enemy with tukamif 2 and every active obj's
                                            // itemf are cleared, as in the pausef 3 warp.
                                            for (int i = 0; i < player.stageenemy; i++)
                                            {
                                                if (enemy[i].tukamif == 2)
                                                {
                                                    enemy[i].tukamif = 0;
                                                }
                                            }

                                            for (int i = 0; i < 10; i++)
                                            {
                                                if (obj[i].state == 1)
                                                {
                                                    obj[i].itemf = 0;
                                                }
                                            }
                                        }
                                    }
                                    else if (player.shopmenuno == 4)
                                    {
                                        player.shopf = 0;
                                        player.shopframe = frame;
                                        cue.Stop(AudioStopOptions.Immediate);

                                        if (player.stage >= 1 && player.stage <= 4)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage");
                                            }
                                        }
                                        else if (player.stage >= 5 && player.stage <= 8)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage2");
                                            }
                                        }
                                        else if (player.stage >= 9 && player.stage <= 12)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage3");
                                            }
                                        }
                                        else if (player.stage >= 13 && player.stage <= 16)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage4");
                                            }
                                        }
                                        else if (player.stage == 17)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage5");
                                            }
                                        }
                                        else if (player.stage == 18 ||
                                                 player.stage == 19)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage6");
                                            }
                                        }
                                        else if (player.stage == 20)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage7");
                                            }
                                        }

                                        cue.Play();
                                    }
                                }

                                // shopf 2: entry 1 refills hp for free. Entries 2 to 7 trade gold
                                // for ap, dp or mhp and refill hp: ap +1 for 100, ap +3 for 300,
                                // dp +1 for 100, dp +3 for 300, mhp +5 for 100, mhp +10 for 200.
                                // Entry 8 leaves.
                                if (player.shopf == 2)
                                {
                                    if (player.shopmenuno == 1)
                                    {
                                        // The refill has no gold test and costs nothing, but it
                                        // still resets shopframe, so it also starts the 50-update
                                        // wait.
                                        player.hp = player.mhp;
                                        player.shopframe = frame;
                                        soundBank.GetCue("levelup").Play();
                                    }
                                    else if (player.shopmenuno == 2)
                                    {
                                        // The 99 limit is tested before the rise, so ap 98 buying
                                        // +3 reaches 101 and the clamp at the end of this block
                                        // sets it to 99.
                                        if (player.gold >= 100 && player.ap < 99)
                                        {
                                            player.gold -= 100;
                                            player.ap += 1;
                                            player.hp = player.mhp;
                                            player.shopframe = frame;
                                            soundBank.GetCue("eat").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 3)
                                    {
                                        if (player.gold >= 300 && player.ap < 99)
                                        {
                                            player.gold -= 300;
                                            player.ap += 3;
                                            player.hp = player.mhp;
                                            player.shopframe = frame;
                                            soundBank.GetCue("eat").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 4)
                                    {
                                        if (player.gold >= 100 && player.dp < 99)
                                        {
                                            player.gold -= 100;
                                            player.dp += 1;
                                            player.hp = player.mhp;
                                            player.shopframe = frame;
                                            soundBank.GetCue("eat").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 5)
                                    {
                                        if (player.gold >= 300 && player.dp < 99)
                                        {
                                            player.gold -= 300;
                                            player.dp += 3;
                                            player.hp = player.mhp;
                                            player.shopframe = frame;
                                            soundBank.GetCue("eat").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 6)
                                    {
                                        // mhp is tested against 999 before the rise; hp is set to
                                        // the raised mhp, so both can pass 999 until the clamps
                                        // below bring them back.
                                        if (player.gold >= 100 && player.mhp < 999)
                                        {
                                            player.gold -= 100;
                                            player.mhp += 5;
                                            player.hp = player.mhp;
                                            player.shopframe = frame;
                                            soundBank.GetCue("eat").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 7)
                                    {
                                        if (player.gold >= 200 && player.mhp < 999)
                                        {
                                            player.gold -= 200;
                                            player.mhp += 10;
                                            player.hp = player.mhp;
                                            player.shopframe = frame;
                                            soundBank.GetCue("eat").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 8)
                                    {
                                        player.shopf = 0;
                                        player.shopframe = frame;
                                        cue.Stop(AudioStopOptions.Immediate);

                                        if (player.stage >= 1 && player.stage <= 4)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage");
                                            }
                                        }
                                        else if (player.stage >= 5 && player.stage <= 8)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage2");
                                            }
                                        }
                                        else if (player.stage >= 9 && player.stage <= 12)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage3");
                                            }
                                        }
                                        else if (player.stage >= 13 && player.stage <= 16)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage4");
                                            }
                                        }
                                        else if (player.stage == 17)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage5");
                                            }
                                        }
                                        else if (player.stage == 18 ||
                                                 player.stage == 19)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage6");
                                            }
                                        }
                                        else if (player.stage == 20)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage7");
                                            }
                                        }

                                        cue.Play();
                                    }
                                }

                                // shopf 5: the free refill, then ap +1 for 100, ap +2 for 200, dp
                                // +1 for 100, dp +2 for 200, mhp +10 for 200 and mhp +20 for 400;
                                // entry 8 leaves.
                                if (player.shopf == 5)
                                {
                                    if (player.shopmenuno == 1)
                                    {
                                        player.hp = player.mhp;
                                        player.shopframe = frame;
                                        soundBank.GetCue("eat").Play();
                                    }
                                    else if (player.shopmenuno == 2)
                                    {
                                        if (player.gold >= 100 && player.ap < 99)
                                        {
                                            player.gold -= 100;
                                            player.ap += 1;
                                            player.hp = player.mhp;
                                            player.shopframe = frame;
                                            soundBank.GetCue("eat").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 3)
                                    {
                                        if (player.gold >= 200 && player.ap < 99)
                                        {
                                            player.gold -= 200;
                                            player.ap += 2;
                                            player.hp = player.mhp;
                                            player.shopframe = frame;
                                            soundBank.GetCue("eat").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 4)
                                    {
                                        if (player.gold >= 100 && player.dp < 99)
                                        {
                                            player.gold -= 100;
                                            player.dp += 1;
                                            player.hp = player.mhp;
                                            player.shopframe = frame;
                                            soundBank.GetCue("eat").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 5)
                                    {
                                        if (player.gold >= 200 && player.dp < 99)
                                        {
                                            player.gold -= 200;
                                            player.dp += 2;
                                            player.hp = player.mhp;
                                            player.shopframe = frame;
                                            soundBank.GetCue("eat").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 6)
                                    {
                                        if (player.gold >= 200 && player.mhp < 999)
                                        {
                                            player.gold -= 200;
                                            player.mhp += 10;
                                            player.hp = player.mhp;
                                            player.shopframe = frame;
                                            soundBank.GetCue("eat").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 7)
                                    {
                                        if (player.gold >= 400 && player.mhp < 999)
                                        {
                                            player.gold -= 400;
                                            player.mhp += 20;
                                            player.hp = player.mhp;
                                            player.shopframe = frame;
                                            soundBank.GetCue("eat").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 8)
                                    {
                                        player.shopf = 0;
                                        player.shopframe = frame;
                                        cue.Stop(AudioStopOptions.Immediate);

                                        if (player.stage >= 1 && player.stage <= 4)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage");
                                            }
                                        }
                                        else if (player.stage >= 5 && player.stage <= 8)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage2");
                                            }
                                        }
                                        else if (player.stage >= 9 && player.stage <= 12)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage3");
                                            }
                                        }
                                        else if (player.stage >= 13 && player.stage <= 16)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage4");
                                            }
                                        }
                                        else if (player.stage == 17)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage5");
                                            }
                                        }
                                        else if (player.stage == 18 ||
                                                 player.stage == 19)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage6");
                                            }
                                        }
                                        else if (player.stage == 20)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage7");
                                            }
                                        }

                                        cue.Play();
                                    }
                                }

                                // shopf 7: the free refill, then ap +2 for 200, ap +4 for 400, dp
                                // +2 for 200, dp +4 for 400, mhp +15 for 300 and mhp +30 for 600;
                                // entry 8 leaves. The else-if for shopf 3 hangs off this if.
                                if (player.shopf == 7)
                                {
                                    if (player.shopmenuno == 1)
                                    {
                                        player.hp = player.mhp;
                                        player.shopframe = frame;
                                        soundBank.GetCue("eat").Play();
                                    }
                                    else if (player.shopmenuno == 2)
                                    {
                                        if (player.gold >= 200 && player.ap < 99)
                                        {
                                            player.gold -= 200;
                                            player.ap += 2;
                                            player.hp = player.mhp;
                                            player.shopframe = frame;
                                            soundBank.GetCue("eat").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 3)
                                    {
                                        if (player.gold >= 400 && player.ap < 99)
                                        {
                                            player.gold -= 400;
                                            player.ap += 4;
                                            player.hp = player.mhp;
                                            player.shopframe = frame;
                                            soundBank.GetCue("eat").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 4)
                                    {
                                        if (player.gold >= 200 && player.dp < 99)
                                        {
                                            player.gold -= 200;
                                            player.dp += 2;
                                            player.hp = player.mhp;
                                            player.shopframe = frame;
                                            soundBank.GetCue("eat").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 5)
                                    {
                                        if (player.gold >= 400 && player.dp < 99)
                                        {
                                            player.gold -= 400;
                                            player.dp += 4;
                                            player.hp = player.mhp;
                                            player.shopframe = frame;
                                            soundBank.GetCue("eat").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 6)
                                    {
                                        if (player.gold >= 300 && player.mhp < 999)
                                        {
                                            player.gold -= 300;
                                            player.mhp += 15;
                                            player.hp = player.mhp;
                                            player.shopframe = frame;
                                            soundBank.GetCue("eat").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 7)
                                    {
                                        if (player.gold >= 600 && player.mhp < 999)
                                        {
                                            player.gold -= 600;
                                            player.mhp += 30;
                                            player.hp = player.mhp;
                                            player.shopframe = frame;
                                            soundBank.GetCue("eat").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 8)
                                    {
                                        player.shopf = 0;
                                        player.shopframe = frame;
                                        cue.Stop(AudioStopOptions.Immediate);

                                        if (player.stage >= 1 && player.stage <= 4)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage");
                                            }
                                        }
                                        else if (player.stage >= 5 && player.stage <= 8)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage2");
                                            }
                                        }
                                        else if (player.stage >= 9 && player.stage <= 12)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage3");
                                            }
                                        }
                                        else if (player.stage >= 13 && player.stage <= 16)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage4");
                                            }
                                        }
                                        else if (player.stage == 17)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage5");
                                            }
                                        }
                                        else if (player.stage == 18 ||
                                                 player.stage == 19)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage6");
                                            }
                                        }
                                        else if (player.stage == 20)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage7");
                                            }
                                        }

                                        cue.Play();
                                    }
                                }
                                else if (player.shopf == 3)
                                {
                                    // shopf 3 has five entries: the free refill, ap +1, dp +1 and
                                    // mhp +5 for 100 each, and entry 5 leaves.
                                    if (player.shopmenuno == 1)
                                    {
                                        player.hp = player.mhp;
                                        player.shopframe = frame;
                                        soundBank.GetCue("levelup").Play();
                                    }
                                    else if (player.shopmenuno == 2)
                                    {
                                        if (player.gold >= 100 && player.ap < 99)
                                        {
                                            player.gold -= 100;
                                            player.ap += 1;
                                            player.hp = player.mhp;
                                            player.shopframe = frame;
                                            soundBank.GetCue("eat").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 3)
                                    {
                                        if (player.gold >= 100 && player.dp < 99)
                                        {
                                            player.gold -= 100;
                                            player.dp += 1;
                                            player.hp = player.mhp;
                                            player.shopframe = frame;
                                            soundBank.GetCue("eat").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 4)
                                    {
                                        if (player.gold >= 100 && player.mhp < 999)
                                        {
                                            player.gold -= 100;
                                            player.mhp += 5;
                                            player.hp = player.mhp;
                                            player.shopframe = frame;
                                            soundBank.GetCue("eat").Play();
                                        }
                                    }
                                    else if (player.shopmenuno == 5)
                                    {
                                        player.shopf = 0;
                                        player.shopframe = frame;
                                        cue.Stop(AudioStopOptions.Immediate);

                                        if (player.stage >= 1 && player.stage <= 4)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage");
                                            }
                                        }
                                        else if (player.stage >= 5 && player.stage <= 8)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage2");
                                            }
                                        }
                                        else if (player.stage >= 9 && player.stage <= 12)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage3");
                                            }
                                        }
                                        else if (player.stage >= 13 && player.stage <= 16)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage4");
                                            }
                                        }
                                        else if (player.stage == 17)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage5");
                                            }
                                        }
                                        else if (player.stage == 18 ||
                                                 player.stage == 19)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage6");
                                            }
                                        }
                                        else if (player.stage == 20)
                                        {
                                            if (!cue.IsPrepared)
                                            {
                                                cue = soundBank.GetCue("stage7");
                                            }
                                        }

                                        cue.Play();
                                    }
                                }

                                // The clamps run after every shopf confirm: mhp and hp at most
                                // 999, ap and dp at most 99. For example mhp 995 buying +30 gives
                                // 1025, hp is set to 1025 with it, and both end at 999.
                                if (player.mhp >= 999)
                                {
                                    player.mhp = 999;
                                }

                                if (player.hp >= 999)
                                {
                                    player.hp = 999;
                                }

                                if (player.ap >= 99)
                                {
                                    player.ap = 99;
                                }

                                if (player.dp >= 99)
                                {
                                    player.dp = 99;
                                }
                            }
                        }
                    }
                }
            }

            // Written last, after every check has used the local copy, so code reading the
            // keyboardState field sees this update's keys.
            this.keyboardState = keyboardState;
        }
    }
}
