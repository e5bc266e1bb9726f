/*
 * Draws one frame of the current mode in a single SpriteBatch pass: the title (mode 0), a story
 * page (mode 2), the ending roll (mode 3), and in mode 1 either a shop or the stage with its pause
 * menus. Draw chooses the branch, and DrawStage, DrawPause and DrawShop queue sprites that read
 * player, obj, enemy, exp, effect1, effect2 and frame. Lang, CharaSource, FloorDepth and
 * DrawNumber pick the language, the sheet cell, the depth and the digit cells. Stacking comes only
 * from each sprite's layer depth, not from call order.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Dragonflamehighschool2
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        // Cell sizes of the sheets: characters, items, sparks and digits.
        const int CharaCell = 64;
        const int ObjectCell = 32;
        const int EffectCell = 32;
        const int DigitWidth = 12;
        const int DigitHeight = 16;

        /// <summary>
        /// Draws the screen of the current mode from the state alone; it changes nothing. Sprites
        /// are sorted back to front by layer depth: the field at the back, characters by their
        /// floor line, then effects, the status bar and menus in front.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            // With BackToFront, depth 1 is the back and 0 the front, so the cursor at 0.01 lies
            // over menus at 0.03 and fields at 1 lie under everything.
            spriteBatch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);
            // player.alpha runs 0 to 255 and scales white into a fade; alpha 51 gives 0.2 of full
            // brightness.
            Color fade = Color.White * (player.alpha / 255f);

            if (player.mode == 0)
            {
                spriteBatch.Draw(Tex_Title, Vector2.Zero, null, fade, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 1f);

                // While loadf is 0 only the press-start prompt shows; once it is set, the menu
                // with language choice and cursor replaces it.
                if (player.loadf == 0)
                {
                    spriteBatch.Draw(Tex_pressstart, new Vector2(160, 360), null, fade, Rotation, Vector2.Zero, Scale, SpriteEffects.None, Depth);
                }
                else
                {
                    spriteBatch.Draw(Tex_Titlet, new Vector2(160, 240), null, fade, Rotation, Vector2.Zero, Scale, SpriteEffects.None, Depth);
                    // The language sheet holds one 40-pixel row per language, so lang 1 cuts the
                    // strip starting at y 40.
                    spriteBatch.Draw(Tex_language, new Vector2(320, 280), new Rectangle(0, player.lang * 40, 160, 40), fade, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.4f);
                    spriteBatch.Draw(Lang(Tex_operation, Tex_operatione), new Vector2(160, 360), null, fade, Rotation, Vector2.Zero, Scale, SpriteEffects.None, Depth);
                    // cursorf counts from 1: item 1 puts the cursor at y 244, item 3 at 324.
                    spriteBatch.Draw(Tex_shopso, new Vector2(128, 244 + (player.cursorf - 1) * 40), null, fade, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.1f);
                }
            }
            else if (player.mode == 2)
            {
                // For any storyf other than 1, 10 or 2, page stays null and only the black clear
                // shows.
                Texture2D page = null;

                if (player.storyf == 1)
                {
                    page = Lang(Tex_story1, Tex_story1e);
                }
                else if (player.storyf == 10)
                {
                    page = Lang(Tex_story2, Tex_story2e);
                }
                else if (player.storyf == 2)
                {
                    page = Lang(Tex_ending01, Tex_ending01e);
                }

                if (page != null)
                {
                    spriteBatch.Draw(page, Vector2.Zero, null, fade, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 1f);
                }
            }
            else if (player.mode == 3)
            {
                // The player walks in from x -100 while the captions come and go.
                Vector2 walk = new Vector2(Math.Min(player.x + frame, 288), player.y);
                // x is player.x plus frame, capped at 288; from x -100 the player stops at frame
                // 388, and at frame 150 stands at 50.
                spriteBatch.Draw(Tex_chara, walk, CharaSource(player), fade, Rotation, Vector2.Zero, Scale, SpriteEffects.None, Depth);
                spriteBatch.Draw(Tex_lyrics, new Vector2(160, 40), null, fade, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.25f);
                // The three arrays line up by index, so caption i fades with its own alpha byte,
                // alpha5 through alpha11.
                byte[] captions = { player.alpha5, player.alpha6, player.alpha7, player.alpha8, player.alpha9, player.alpha10, player.alpha11 };
                Texture2D[] ja = { Tex_ending01, Tex_ending02, Tex_ending03, Tex_ending04, Tex_ending05, Tex_ending06, Tex_ending07 };
                Texture2D[] en = { Tex_ending01e, Tex_ending02e, Tex_ending03e, Tex_ending04e, Tex_ending05e, Tex_ending06e, Tex_ending07 };

                for (int i = 0; i < 7; i++)
                {
                    spriteBatch.Draw(Lang(ja[i], en[i]), Vector2.Zero, null, Color.White * (captions[i] / 255f), Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.9f);
                }

                // The closing title has its own fade, alpha14, instead of the screen fade.
                spriteBatch.Draw(Tex_theend, new Vector2(160, 208), null, Color.White * (player.alpha14 / 255f), Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.2f);
            }
            else if (player.mode == 1 && player.shopf != 0)
            {
                DrawShop();
            }
            else if (player.mode == 1)
            {
                DrawStage();
                // The pause layers use depths 0.03 to 0.01, in front of the status bar at 0.09 to
                // 0.04 queued by DrawStage.
                DrawPause();
            }

            // The Draw calls above only queue sprites; End sorts them by depth and sends them to
            // the device.
            spriteBatch.End();
            base.Draw(gameTime);
        }

        private Texture2D Lang(Texture2D japanese, Texture2D english)
        {
            // Any lang other than 1 falls back to the Japanese texture.
            return player.lang == 1 ? english : japanese;
        }

        /// <summary>
        /// The cell of a character sheet: the column follows animef, the row the pose.
        /// </summary>
        private Rectangle CharaSource(Character c)
        {
            // The first matching test wins: a dizzy character (damagef 4) shows row 6 even while
            // crouching, and a beaten one (state 0) shares the damage row 4.
            int row = 0;

            if (c.damagef == 4)
            {
                row = 6;
            }
            else if (c.damagef != 0 || c.state == 0)
            {
                row = 4;
            }
            else if (c.shagamif != 0)
            {
                row = 5;
            }
            else if (c.attackf != 0)
            {
                row = 3;
            }
            else if (c.jumpf == 1)
            {
                row = 2;
            }
            else if (c.runf == 1)
            {
                row = 1;
            }

            // The column comes from player.animef for every character passed in, so foes use the
            // same column as the player.
            return new Rectangle(player.animef * CharaCell, row * CharaCell, CharaCell, CharaCell);
        }

        /// <summary>
        /// Things on the floor are drawn back to front: a lower floor line is nearer.
        /// </summary>
        private static float FloorDepth(float line)
        {
            return 0.9f - MathHelper.Clamp(line, 0, 640) / 10000f;
        }

        private void DrawNumber(int value, Vector2 position, int row, Color color, float depth)
        {
            // Negative values show as 0; each digit character minus '0' gives its column, so 305
            // draws the cells at x 36, 0 and 60.
            string digits = Math.Max(0, value).ToString();

            for (int i = 0; i < digits.Length; i++)
            {
                // Digits step 12 pixels right, and row picks a 16-pixel-high strip of the digit
                // sheet.
                spriteBatch.Draw(Tex_damage, position + new Vector2(i * DigitWidth, 0), new Rectangle((digits[i] - '0') * DigitWidth, row * DigitHeight, DigitWidth, DigitHeight), color, Rotation, Vector2.Zero, Scale, SpriteEffects.None, depth);
            }
        }

        private void DrawStage()
        {
            // The darker of the screen fade and the stage fade wins, so either one can dim the
            // whole stage.
            Color shade = Color.White * (Math.Min(player.alpha, player.alpha2) / 255f);
            Texture2D[] fields = { Tex_field01, Tex_field02, Tex_field03, Tex_field04, Tex_field05, Tex_field06, Tex_field07, Tex_field08, Tex_field09, Tex_field10, Tex_field11, Tex_field12, Tex_field13, Tex_field14, Tex_field15, Tex_field16, Tex_field17, Tex_field18, Tex_field19, Tex_field20 };
            // stage is clamped to 1..20 before indexing, so stage 0 shows field01 and stage 25
            // shows field20.
            Texture2D field = fields[MathHelper.Clamp(player.stage, 1, 20) - 1];

            // Stage 20 draws its field twice, at stagex and stagex2, so two copies can sit side by
            // side.
            if (player.stage == 20)
            {
                spriteBatch.Draw(field, new Vector2(player.stagex, 0), null, shade, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 1f);
                spriteBatch.Draw(field, new Vector2(player.stagex2, 0), null, shade, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 1f);
            }
            else
            {
                spriteBatch.Draw(field, Vector2.Zero, null, shade, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 1f);
            }

            // Shop N's door on stage N + 5.
            Texture2D[] doors = { Tex_shop0101, Tex_shop0201, Tex_shop0301, Tex_shop0401, Tex_shop0501, Tex_shop0601, Tex_shop0701, Tex_shop0801 };

            // stage minus 6 gives the door index: stage 6 shows shop 1's door, stage 13 shop 8's.
            if (player.stage >= 6 && player.stage <= 13)
            {
                spriteBatch.Draw(doors[player.stage - 6], new Vector2(256, 130), null, shade, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.95f);
            }

            for (int i = 0; i < 10; i++)
            {
                if (obj[i].state == 1)
                {
                    Rectangle cell = new Rectangle(obj[i].kind * ObjectCell, 0, ObjectCell, ObjectCell);
                    SpriteEffects flip = obj[i].dir == 2 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;

                    // A held item (itemf 2 or more) sorts just in front of the player, at the
                    // player's depth less 0.0001.
                    if (obj[i].itemf >= 2)
                    {
                        spriteBatch.Draw(Tex_item, new Vector2(obj[i].x, obj[i].y), cell, shade, Rotation, Vector2.Zero, Scale, flip, FloorDepth(player.y) - 0.0001f);
                    }
                    else
                    {
                        // A thrown item (job 1) or a flying shot (attackdir 1) sorts by oy, its
                        // floor line, not its rising y; the 44 matches the offset UpdatePlayer
                        // uses between item y and player y.
                        float line = obj[i].job == 1 || obj[i].attackdir == 1 ? obj[i].oy : obj[i].y;
                        spriteBatch.Draw(Tex_object, new Vector2(obj[i].x, obj[i].y), cell, shade, Rotation, Vector2.Zero, Scale, flip, FloorDepth(line - 44));
                    }
                }
            }

            Texture2D[] sheets = { Tex_chara2, Tex_chara3, Tex_chara4, Tex_chara5, Tex_chara6, Tex_chara7, Tex_chara8, Tex_chara9 };

            for (int i = 0; i < 50; i++)
            {
                if (enemy[i].state == 1)
                {
                    // A foe in the air sorts by oy, the line it left, so it keeps its place among
                    // the others while airborne.
                    float line = enemy[i].jumpf == 1 ? enemy[i].oy : enemy[i].y;
                    SpriteEffects flip = enemy[i].dir == 2 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
                    // kind is clamped to 1..8, and kind 1 uses Tex_chara2, kind 8 Tex_chara9.
                    spriteBatch.Draw(sheets[MathHelper.Clamp(enemy[i].kind, 1, 8) - 1], new Vector2(enemy[i].x, enemy[i].y), CharaSource(enemy[i]), shade, Rotation, Vector2.Zero, Scale, flip, FloorDepth(line));
                }
            }

            SpriteEffects facing = player.dir == 2 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            // The player sorts by oy, which UpdatePlayer sets to y whenever the player is on the
            // ground.
            spriteBatch.Draw(Tex_chara, new Vector2(player.x, player.y), CharaSource(player), shade, Rotation, Vector2.Zero, Scale, facing, FloorDepth(player.oy));

            for (int i = 0; i < 100; i++)
            {
                if (exp[i].state == 1)
                {
                    // UpdateEnemies places gold 48 below the fallen foe's y, so y - 48 sorts it on
                    // that foe's floor line; its amount floats 16 pixels above.
                    spriteBatch.Draw(Tex_exp, new Vector2(exp[i].x, exp[i].y), null, shade, Rotation, Vector2.Zero, Scale, SpriteEffects.None, FloorDepth(exp[i].y - 48));
                    DrawNumber(exp[i].gold, new Vector2(exp[i].x, exp[i].y - DigitHeight), 0, shade, 0.12f);
                }
            }

            for (int i = 0; i < 50; i++)
            {
                if (effect1[i].state == 1)
                {
                    // The spark moves one cell every 4 frames and holds cell 3: 9 frames after its
                    // start it shows cell 2.
                    int cell = Math.Min(3, (frame - effect1[i].damageframe) / 4);
                    spriteBatch.Draw(Tex_effect, new Vector2(effect1[i].x, effect1[i].y), new Rectangle(cell * EffectCell, 0, EffectCell, EffectCell), shade, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.15f);
                }

                // Numbers rise as they age; the heal number (kind 3) has its own row.
                if (effect2[i].state == 1)
                {
                    // Numbers rise one pixel every 2 frames; at the 40 frames after which
                    // UpdateEffects drops them, they stand 20 pixels up.
                    Vector2 rise = new Vector2(effect2[i].x, effect2[i].y - (frame - effect2[i].damageframe) / 2);
                    DrawNumber(effect2[i].dp, rise, effect2[i].kind == 3 ? 1 : 0, shade, 0.1f);
                }
            }

            // The status bar: hp gauge cut to hp/mhp, gold and score.
            spriteBatch.Draw(Tex_upper, Vector2.Zero, null, shade, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.09f);
            spriteBatch.Draw(Tex_status, new Vector2(8, 4), null, shade, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.08f);
            spriteBatch.Draw(Tex_hp, new Vector2(12, 8), null, shade, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.07f);
            spriteBatch.Draw(Tex_hpgauge, new Vector2(48, 10), null, shade, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.07f);
            // The fill is cut to hp/mhp of the texture width, multiplying before the integer
            // division: width 160, hp 45, mhp 60 gives 120. An mhp of 0 gives an empty gauge
            // without dividing.
            int gauge = player.mhp > 0 ? Tex_hpgauge2.Width * MathHelper.Clamp(player.hp, 0, player.mhp) / player.mhp : 0;
            spriteBatch.Draw(Tex_hpgauge2, new Vector2(48, 10), new Rectangle(0, 0, gauge, Tex_hpgauge2.Height), shade, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.06f);
            spriteBatch.Draw(Tex_stock, new Vector2(216, 26), null, shade, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.07f);
            DrawNumber(player.gold, new Vector2(236, 26), 0, shade, 0.06f);
            spriteBatch.Draw(Tex_score, new Vector2(400, 10), null, shade, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.07f);
            DrawNumber(player.score, new Vector2(470, 10), 0, shade, 0.06f);

            // The stage banner and its number show while frame is below 100.
            if (frame < 100)
            {
                spriteBatch.Draw(Lang(Tex_stage, Tex_stagee), new Vector2(240, 200), null, shade, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.05f);
                DrawNumber(player.stage, new Vector2(376, 208), 0, shade, 0.04f);
            }

            if (player.savedf == 1)
            {
                // The save notice uses plain white, so stage fades do not dim it.
                spriteBatch.Draw(Lang(Tex_save, Tex_savee), new Vector2(496, 440), null, Color.White, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.05f);
            }
        }

        private void DrawPause()
        {
            // The default cursor steps 40 pixels per entry from y 164 for pauseno 1.
            Vector2 cursor = new Vector2(128, 164 + (player.pauseno - 1) * 40);

            if (player.pausef == 1)
            {
                spriteBatch.Draw(Lang(Tex_pause, Tex_pausee), Vector2.Zero, null, Color.White, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.03f);
            }
            else if (player.pausef == 2)
            {
                // The status page with the stats and the 13 rows of skills, owned ones lit.
                spriteBatch.Draw(Tex_status2, Vector2.Zero, null, Color.White, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.03f);
                spriteBatch.Draw(Lang(Tex_status3, Tex_statuse), new Vector2(0, 40), null, Color.White, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.025f);
                int[] stats = { player.mhp, player.ap, player.dp, player.gold };
                // MAX marks mhp at 999 and ap and dp at 99; gold never gets one.
                bool[] capped = { player.mhp >= 999, player.ap >= 99, player.dp >= 99, false };

                for (int i = 0; i < 4; i++)
                {
                    DrawNumber(stats[i], new Vector2(184, 60 + i * 40), 0, Color.White, 0.02f);

                    if (capped[i])
                    {
                        spriteBatch.Draw(Tex_max, new Vector2(256, 60 + i * 40), null, Color.White, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.02f);
                    }
                }

                // The last four rows are set to 1, so they are lit on every visit.
                int[] skills = { player.skill1, player.skill2, player.skill3, player.skill4, player.skill5, player.skill6, player.skill7, player.skill8, player.skill9, 1, 1, 1, 1 };
                Texture2D lit = Lang(Tex_skill2, Tex_skill2e);
                // The sheet is split into 13 equal rows; each lit row is cut from Tex_skill2 at
                // the same offset it is drawn at.
                int row = lit.Height / 13;
                spriteBatch.Draw(Lang(Tex_skill1, Tex_skill1e), new Vector2(320, 40), null, Color.White, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.025f);

                for (int i = 0; i < 13; i++)
                {
                    if (skills[i] == 1)
                    {
                        spriteBatch.Draw(lit, new Vector2(320, 40 + i * row), new Rectangle(0, i * row, lit.Width, row), Color.White, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.02f);
                    }
                }

                // On the status page the cursor moves into the skill list and steps by the skill
                // row height.
                cursor = new Vector2(288, 40 + (player.pauseno - 1) * row);
            }
            else if (player.pausef == 3)
            {
                spriteBatch.Draw(Lang(Tex_menu1, Tex_menu1e), Vector2.Zero, null, Color.White, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.03f);

                // The second menu layer appears only once highstage reaches 4.
                if (player.highstage >= 4)
                {
                    spriteBatch.Draw(Lang(Tex_menu2, Tex_menu2e), Vector2.Zero, null, Color.White, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.025f);
                }
            }

            // The cursor is drawn for any pausef other than 0, at the last position chosen above.
            if (player.pausef != 0)
            {
                spriteBatch.Draw(Tex_shopso, cursor, null, Color.White, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.01f);
            }
        }

        private void DrawShop()
        {
            Texture2D[] ja = { Tex_shop01, Tex_shop02, Tex_shop03, Tex_shop04, Tex_shop05, Tex_shop06, Tex_shop07, Tex_shop08 };
            Texture2D[] en = { Tex_shop01e, Tex_shop02e, Tex_shop03e, Tex_shop04e, Tex_shop05e, Tex_shop06e, Tex_shop07e, Tex_shop08e };
            Texture2D[][] keepers =
            {
                new[] { Tex_shop0101 }, new[] { Tex_shop0201, Tex_shop0202 }, new[] { Tex_shop0301, Tex_shop0302 }, new[] { Tex_shop0401 },
                new[] { Tex_shop0501 }, new[] { Tex_shop0601 }, new[] { Tex_shop0701 }, new[] { Tex_shop0801, Tex_shop0802, Tex_shop0803 },
            };
            // shopf is clamped to 1..8 and turned into an index 0..7.
            int shop = MathHelper.Clamp(player.shopf, 1, 8) - 1;
            spriteBatch.Draw(Lang(ja[shop], en[shop]), Vector2.Zero, null, Color.White, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 1f);

            for (int i = 0; i < keepers[shop].Length; i++)
            {
                // Keepers stand right to left, 136 pixels apart: x 480, 344, then 208 for a third.
                spriteBatch.Draw(keepers[shop][i], new Vector2(480 - i * 136, 320), null, Color.White, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.5f);
            }

            // The shop cursor steps 40 pixels per menu entry from y 100.
            spriteBatch.Draw(Tex_shopso, new Vector2(32, 100 + (player.shopmenuno - 1) * 40), null, Color.White, Rotation, Vector2.Zero, Scale, SpriteEffects.None, 0.1f);
            DrawNumber(player.gold, new Vector2(520, 40), 0, Color.White, 0.1f);
        }
    }
}
