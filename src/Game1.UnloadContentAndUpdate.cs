/*
 * Releases the game's textures at shutdown and runs the per-frame update. UnloadContent disposes
 * each texture field in turn. Update polls four gamepads and records in player.index the pad that
 * last gave qualifying input, then advances the global frame counter and two animation counters
 * unless paused. It maps those counters to animation cell numbers, clears the save flag 40 frames
 * after a save, then updates the audio engine and calls UpdateSprite. The frame field and the
 * player fields are state that carries from one update to the next.
 */
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace Dragonflamehighschool2
{
    /// <summary>
    /// これがゲームのメイン クラスの型です。
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        #region 解放処理
        /// <summary>
        /// 読み込んだテクスチャをすべて解放します。
        /// </summary>
        protected override void UnloadContent()
        {
            //本体
            Tex_Title.Dispose();
            // Every field here must hold a texture when this method runs. The calls run one after
            // another, so an exception from any call stops all the calls after it and leaves those
            // textures undisposed.
            Tex_Titlet.Dispose();
            Tex_operation.Dispose();
            Tex_operatione.Dispose();
            Tex_pause.Dispose();
            Tex_pausee.Dispose();
            Tex_language.Dispose();

            // Any texture field added to the game needs its own Dispose line here, because nothing
            // else in this method releases it.
            Tex_object.Dispose();
            Tex_item.Dispose();
            Tex_damage.Dispose();

            // The nine character textures are separate fields, not an array, so each one is
            // released by its own call.
            Tex_chara.Dispose();
            Tex_chara2.Dispose();
            Tex_chara3.Dispose();
            Tex_chara4.Dispose();
            Tex_chara5.Dispose();
            Tex_chara6.Dispose();
            Tex_chara7.Dispose();
            Tex_chara8.Dispose();
            Tex_chara9.Dispose();

            Tex_upper.Dispose();
            Tex_command4.Dispose();
            Tex_command13.Dispose();
            Tex_command01.Dispose();
            Tex_command01e.Dispose();
            // Each message texture has a separate field per variant, and the suffixed versions are
            // listed alongside the plain ones. A new message texture must be added to both runs of
            // calls if it has both forms.
            Tex_message00.Dispose();
            Tex_message01.Dispose();
            Tex_message02.Dispose();
            Tex_message03.Dispose();
            Tex_message03f.Dispose();
            Tex_message04.Dispose();
            Tex_message04f.Dispose();
            Tex_message05.Dispose();
            Tex_message06.Dispose();
            Tex_message07.Dispose();
            Tex_message07f.Dispose();
            Tex_message08.Dispose();
            Tex_message09.Dispose();
            Tex_message10.Dispose();
            Tex_message10f.Dispose();
            Tex_message12.Dispose();
            Tex_message13.Dispose();
            Tex_message13f.Dispose();
            Tex_message14.Dispose();
            Tex_message14f.Dispose();
            Tex_message15.Dispose();
            Tex_message15f.Dispose();
            Tex_message16.Dispose();
            Tex_message16f.Dispose();
            Tex_message17.Dispose();
            Tex_message17f.Dispose();
            Tex_message18.Dispose();
            Tex_message19.Dispose();
            Tex_message20.Dispose();
            Tex_messagechara.Dispose();
            Tex_messagee00.Dispose();
            Tex_messagee01.Dispose();
            Tex_messagee02.Dispose();
            Tex_messagee03.Dispose();
            Tex_messagee03f.Dispose();
            Tex_messagee04.Dispose();
            Tex_messagee04f.Dispose();
            Tex_messagee05.Dispose();
            Tex_messagee06.Dispose();
            Tex_messagee07.Dispose();
            Tex_messagee07f.Dispose();
            Tex_messagee08.Dispose();
            Tex_messagee09.Dispose();
            Tex_messagee10.Dispose();
            Tex_messagee10f.Dispose();
            Tex_messagee12.Dispose();
            Tex_messagee13.Dispose();
            Tex_messagee13f.Dispose();
            Tex_messagee14.Dispose();
            Tex_messagee14f.Dispose();
            Tex_messagee15.Dispose();
            Tex_messagee15f.Dispose();
            Tex_messagee16.Dispose();
            Tex_messagee16f.Dispose();
            Tex_messagee17.Dispose();
            Tex_messagee17f.Dispose();
            Tex_messagee18.Dispose();
            Tex_messagee19.Dispose();
            Tex_messagee20.Dispose();
            Tex_messagecharae.Dispose();
            Tex_story1.Dispose();
            Tex_story2.Dispose();
            Tex_story1e.Dispose();
            Tex_story2e.Dispose();
            Tex_ending01.Dispose();
            Tex_ending02.Dispose();
            Tex_ending03.Dispose();
            Tex_ending04.Dispose();
            Tex_ending05.Dispose();
            Tex_ending06.Dispose();
            Tex_ending07.Dispose();
            Tex_ending01e.Dispose();
            Tex_ending02e.Dispose();
            Tex_ending03e.Dispose();
            Tex_ending04e.Dispose();
            Tex_ending05e.Dispose();
            Tex_ending06e.Dispose();
            Tex_max.Dispose();
            Tex_lyrics.Dispose();
            Tex_theend.Dispose();

            // Field textures 0 and 01 through 20 are disposed one by one in numeric order.
            Tex_field0.Dispose();
            Tex_field01.Dispose();
            Tex_field02.Dispose();
            Tex_field03.Dispose();
            Tex_field04.Dispose();
            Tex_field05.Dispose();
            Tex_field06.Dispose();
            Tex_field07.Dispose();
            Tex_field08.Dispose();
            Tex_field09.Dispose();
            Tex_field10.Dispose();
            Tex_field11.Dispose();
            Tex_field12.Dispose();
            Tex_field13.Dispose();
            Tex_field14.Dispose();
            Tex_field15.Dispose();
            Tex_field16.Dispose();
            Tex_field17.Dispose();
            Tex_field18.Dispose();
            Tex_field19.Dispose();
            Tex_field20.Dispose();

            // Shop textures come in groups per shop number. Some shops have extra sub-textures,
            // such as 0201/0202 and 0801 to 0803, so the groups are not all the same size.
            Tex_shop01.Dispose();
            Tex_shop01e.Dispose();
            Tex_shop0101.Dispose();
            Tex_shop02.Dispose();
            Tex_shop02e.Dispose();
            Tex_shop0201.Dispose();
            Tex_shop0202.Dispose();
            Tex_shop03.Dispose();
            Tex_shop03e.Dispose();
            Tex_shop0301.Dispose();
            Tex_shop0302.Dispose();
            Tex_shop04.Dispose();
            Tex_shop04e.Dispose();
            Tex_shop0401.Dispose();
            Tex_shop05.Dispose();
            Tex_shop05e.Dispose();
            Tex_shop0501.Dispose();
            Tex_shop06.Dispose();
            Tex_shop06e.Dispose();
            Tex_shop0601.Dispose();
            Tex_shop07.Dispose();
            Tex_shop07e.Dispose();
            Tex_shop0701.Dispose();
            Tex_shop08.Dispose();
            Tex_shop08e.Dispose();
            Tex_shop0801.Dispose();
            Tex_shop0802.Dispose();
            Tex_shop0803.Dispose();
            Tex_shopso.Dispose();

            Tex_skill1.Dispose();
            Tex_skill1e.Dispose();
            Tex_skill2.Dispose();
            Tex_skill2e.Dispose();

            Tex_menu1.Dispose();
            Tex_menu1e.Dispose();
            Tex_menu2.Dispose();
            Tex_menu2e.Dispose();
            Tex_effect.Dispose();
            Tex_status.Dispose();
            Tex_status2.Dispose();
            Tex_status3.Dispose();
            Tex_statuse.Dispose();
            Tex_stock.Dispose();

            Tex_hpgauge.Dispose();
            Tex_hpgauge2.Dispose();
            Tex_hp.Dispose();

            Tex_stagestart.Dispose();
            Tex_stageyesno.Dispose();
            Tex_pressstart.Dispose();
            Tex_save.Dispose();
            Tex_savee.Dispose();
            Tex_stage.Dispose();
            Tex_stagee.Dispose();
            Tex_score.Dispose();
            Tex_exp.Dispose();
        }
        #endregion

        #region メイン処理
        /// <summary>
        /// ワールドを更新します。
        /// </summary>
        /// <param name="gameTime">このゲームタイムのスナップショット。</param>
        protected override void Update(GameTime gameTime)
        {
            // 前フレームの経過時間
            float frame_time = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // States are stored at slots 1 to 4 to match the player numbers, so gamePadStates
            // needs at least five elements. Slot 0 is not written here.
            gamePadStates[1] = GamePad.GetState(PlayerIndex.One);
            gamePadStates[2] = GamePad.GetState(PlayerIndex.Two);
            gamePadStates[3] = GamePad.GetState(PlayerIndex.Three);
            gamePadStates[4] = GamePad.GetState(PlayerIndex.Four);

            // プレイヤー1 （追加 left Xを追加
            if (gamePadStates[1].DPad.Up == ButtonState.Pressed || (gamePadStates[1].ThumbSticks.Left.Y > 0f && gamePadStates[1].ThumbSticks.Left.X == 0f)
                || gamePadStates[1].DPad.Down == ButtonState.Pressed || (gamePadStates[1].ThumbSticks.Left.Y < 0f && gamePadStates[1].ThumbSticks.Left.X == 0f)
                || gamePadStates[1].Buttons.A == ButtonState.Pressed
                || gamePadStates[1].Buttons.Start == ButtonState.Pressed)
                {
                    // A pad qualifies when D-pad up or down, A, or Start is pressed, or when the
                    // left stick is tilted straight up or down. The stick test needs X to be
                    // exactly 0. For example, a stick at (0, 0.5) qualifies, but one at (0.1, 0.5)
                    // does not. The pads are checked in order 1 to 4, so when several qualify in
                    // one update, the highest-numbered pad wins.
                    player.index = 1;
                    _ = Gamer.SignedInGamers[PlayerIndex.One];
                }

            // プレイヤー2（追加 left Xを追加
            if (gamePadStates[2].DPad.Up == ButtonState.Pressed || (gamePadStates[2].ThumbSticks.Left.Y > 0f && gamePadStates[2].ThumbSticks.Left.X == 0f)
                || gamePadStates[2].DPad.Down == ButtonState.Pressed || (gamePadStates[2].ThumbSticks.Left.Y < 0f && gamePadStates[2].ThumbSticks.Left.X == 0f)
                || gamePadStates[2].Buttons.A == ButtonState.Pressed
                || gamePadStates[2].Buttons.Start == ButtonState.Pressed)
                {
                    player.index = 2;
                    _ = Gamer.SignedInGamers[PlayerIndex.Two];
                }

            // プレイヤー3（追加 left Xを追加
            if (gamePadStates[3].DPad.Up == ButtonState.Pressed || (gamePadStates[3].ThumbSticks.Left.Y > 0f && gamePadStates[3].ThumbSticks.Left.X == 0f)
                || gamePadStates[3].DPad.Down == ButtonState.Pressed || (gamePadStates[3].ThumbSticks.Left.Y < 0f && gamePadStates[3].ThumbSticks.Left.X == 0f)
                || gamePadStates[3].Buttons.A == ButtonState.Pressed
                || gamePadStates[3].Buttons.Start == ButtonState.Pressed)
                {
                    player.index = 3;
                    _ = Gamer.SignedInGamers[PlayerIndex.Three];
                }

            // プレイヤー4（追加 left Xを追加
            if (gamePadStates[4].DPad.Up == ButtonState.Pressed || (gamePadStates[4].ThumbSticks.Left.Y > 0f && gamePadStates[4].ThumbSticks.Left.X == 0f)
                || gamePadStates[4].DPad.Down == ButtonState.Pressed || (gamePadStates[4].ThumbSticks.Left.Y < 0f && gamePadStates[4].ThumbSticks.Left.X == 0f)
                || gamePadStates[4].Buttons.A == ButtonState.Pressed
                || gamePadStates[4].Buttons.Start == ButtonState.Pressed)
                {
                    player.index = 4;
                    _ = Gamer.SignedInGamers[PlayerIndex.Four];
                }

            // frameが増えていく処理...
            //↓ポーズ機能が付いたため、ポーズがかかっていないときは、フレームは増えていく
            if (player.pausef == 0)
            {
                // The counters advance once per Update call, not by elapsed time. Timings below
                // are therefore counted in updates.
                frame = frame + 1;
                player.animeframe = player.animeframe + 1;
                player.animeframe2 = player.animeframe2 + 1;
            }
            else
            {
                // While paused, frame and both animation counters stay frozen and only pauseframe
                // advances. Timers measured against frame, such as the save delay below, do not
                // run during a pause.
                player.pauseframe = player.pauseframe + 1;
            }
            // Animation処理
            if (player.animeframe <= 8)
            {
                // The counter is incremented before this mapping, so in a running cycle it takes
                // the values 1 to 32. Values 1 to 8 give cell 0, 9 to 16 give cell 1, 17 to 24
                // give cell 2, and 25 to 32 give cell 3, so each cell lasts 8 updates.
                player.animef = 0;
            }
            else if (player.animeframe <= 16)
            {
                player.animef = 1;
            }
            else if (player.animeframe <= 24)
            {
                player.animef = 2;
            }
            else if (player.animeframe <= 32)
            {
                player.animef = 3;
            }

            // The reset comes after the mapping, so cell 3 is still chosen when the counter
            // reaches 32. The counter then drops to 0 and becomes 1 on the next update. A value
            // above 32 matches no branch, so animef keeps its old value for that update before the
            // counter is reset.
            if (player.animeframe >= 32)
            {
                player.animeframe = 0;
            }

            // Animation処理
            if (player.animeframe2 <= 6)
            {
                // This second cycle is 18 updates long with three cells. Values 1 to 6 give cell
                // 0, 7 to 12 give cell 1, and 13 to 18 give cell 2.
                player.animef2 = 0;
            }
            else if (player.animeframe2 <= 12)
            {
                player.animef2 = 1;
            }
            else if (player.animeframe2 <= 18)
            {
                player.animef2 = 2;
            }

            // The reset works like the first cycle: cell 2 is chosen at 18, then the counter
            // restarts from 0.
            if (player.animeframe2 >= 18)
            {
                player.animeframe2 = 0;
            }

            // セーブした瞬間はAボタンでの決定をなくす（これ以外のせーぶなし条件はPlayerDataに追加していく
            if (player.savedf==1) //セーブした？
            {
                // For example, with savedframe at 100 the flag clears on the update where frame
                // reaches 141. Because frame is frozen during a pause, a pause lengthens this
                // delay.
                if (frame - player.savedframe > 40) //セーブしたフレームから40フレーム後
                {
                    player.savedf = 0; //セーブはできなくもない
                }
            }

            //サウンドエンジン処理
            audioEngine.Update();
            // UpdateSprite runs after the counters, animation cells and save flag have been
            // updated for this frame, so it sees this frame's values.
            UpdateSprite(gameTime);
            // base.Update is called last, so the game's own update processing runs after all of
            // the work above.
            base.Update(gameTime);
        }
        #endregion
    }
}
