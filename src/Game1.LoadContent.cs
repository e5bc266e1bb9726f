/*
 * Creates the SpriteBatch and loads every texture the game uses into Game1 fields, then stores the
 * graphics device viewport. XNA calls this LoadContent override once during startup, before the
 * first Update and Draw. Each Content.Load call reads a compiled asset by name from the content
 * manager's root directory and keeps it in a Tex_ field, so images are loaded once rather than
 * every frame. Loading runs straight through in a single pass with no branching. One missing or
 * misnamed asset throws and stops the method there, leaving every field after it unset. The
 * content manager owns the loaded textures and disposes them when it is unloaded.
 */
using System.Media;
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
    /// これがゲームの主なタイプです
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
       //コンテンツの読み込み

        protected override void LoadContent()
        {
            // 各画像の用意
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // In every Load call below, the asset name matches the field name after Tex_,
            // differing only by the capital T here. Adding an image therefore takes a field, the
            // asset in the content project and one matching line. ContentManager caches assets by
            // name, so loading the same name twice returns the same texture object rather than a
            // second copy.
            Tex_Title = Content.Load<Texture2D>("title");//タイトル
            Tex_Titlet = Content.Load<Texture2D>("titlet");
            Tex_operation = Content.Load<Texture2D>("operation");
            // Names ending in e follow the suffix that the existing comment at messagee00 marks as
            // English, and each one is loaded right after its base name. Keep the pair together
            // when adding another translated screen.
            Tex_operatione = Content.Load<Texture2D>("operatione");
            Tex_pause = Content.Load<Texture2D>("pause");
            Tex_pausee = Content.Load<Texture2D>("pausee");
            // language is loaded alone, with no e partner.
            Tex_language = Content.Load<Texture2D>("language");

            // Object, item and damage sheets load before the nine character sheets. The first
            // sheet is plain chara and the rest are numbered chara2 to chara9, so code indexing
            // these by number has no chara1 asset.
            Tex_object = Content.Load<Texture2D>("object");
            Tex_item = Content.Load<Texture2D>("item");
            Tex_damage = Content.Load<Texture2D>("damage");
            Tex_chara = Content.Load<Texture2D>("chara");
            Tex_chara2 = Content.Load<Texture2D>("chara2");
            Tex_chara3 = Content.Load<Texture2D>("chara3");
            Tex_chara4 = Content.Load<Texture2D>("chara4");
            Tex_chara5 = Content.Load<Texture2D>("chara5");
            Tex_chara6 = Content.Load<Texture2D>("chara6");
            Tex_chara7 = Content.Load<Texture2D>("chara7");
            Tex_chara8 = Content.Load<Texture2D>("chara8");
            Tex_chara9 = Content.Load<Texture2D>("chara9");

            Tex_upper = Content.Load<Texture2D>("upper");

            // Command images are loaded by scattered numbers, 4, 13 and 01, rather than as a run.
            // Only 01 has an e partner.
            Tex_command4 = Content.Load<Texture2D>("command4");
            Tex_command13 = Content.Load<Texture2D>("command13");
            Tex_command01 = Content.Load<Texture2D>("command01");
            Tex_command01e = Content.Load<Texture2D>("command01e");

            // The Japanese block and the English block starting at messagee00 load the same
            // numbers and the same f variants in the same order, so a new dialogue image needs a
            // line in both blocks to keep the two languages aligned.
            Tex_message00 = Content.Load<Texture2D>("message00");//日本語会話
            Tex_message01 = Content.Load<Texture2D>("message01");
            Tex_message02 = Content.Load<Texture2D>("message02");//プロローグ
            Tex_message03 = Content.Load<Texture2D>("message03");
            Tex_message03f = Content.Load<Texture2D>("message03f");//フィールド
            Tex_message04 = Content.Load<Texture2D>("message04");
            Tex_message04f = Content.Load<Texture2D>("message04f");//フィールド
            Tex_message05 = Content.Load<Texture2D>("message05");
            Tex_message06 = Content.Load<Texture2D>("message06");
            Tex_message07 = Content.Load<Texture2D>("message07");
            Tex_message07f = Content.Load<Texture2D>("message07f");
            Tex_message08 = Content.Load<Texture2D>("message08");
            Tex_message09 = Content.Load<Texture2D>("message09");
            Tex_message10 = Content.Load<Texture2D>("message10");
            Tex_message10f = Content.Load<Texture2D>("message10f");//フィールド
            Tex_message12 = Content.Load<Texture2D>("message12");
            Tex_message13 = Content.Load<Texture2D>("message13");
            Tex_message13f = Content.Load<Texture2D>("message13f");
            Tex_message14 = Content.Load<Texture2D>("message14");
            Tex_message14f = Content.Load<Texture2D>("message14f");
            Tex_message15 = Content.Load<Texture2D>("message15");
            Tex_message15f = Content.Load<Texture2D>("message15f");//フィールド
            Tex_message16 = Content.Load<Texture2D>("message16");
            Tex_message16f = Content.Load<Texture2D>("message16f");
            Tex_message17 = Content.Load<Texture2D>("message17");
            Tex_message17f = Content.Load<Texture2D>("message17f");
            Tex_message18 = Content.Load<Texture2D>("message18");
            Tex_message19 = Content.Load<Texture2D>("message19");
            Tex_message20 = Content.Load<Texture2D>("message20");
            // messagechara closes the Japanese block, just as messagecharae closes the English
            // one.
            Tex_messagechara = Content.Load<Texture2D>("messagechara");
            Tex_messagee00 = Content.Load<Texture2D>("messagee00");//英語会話
            Tex_messagee01 = Content.Load<Texture2D>("messagee01");
            Tex_messagee02 = Content.Load<Texture2D>("messagee02");//プロローグ
            Tex_messagee03 = Content.Load<Texture2D>("messagee03");
            Tex_messagee03f = Content.Load<Texture2D>("messagee03f");//フィールド
            Tex_messagee04 = Content.Load<Texture2D>("messagee04");
            Tex_messagee04f = Content.Load<Texture2D>("messagee04f");//フィールド
            Tex_messagee05 = Content.Load<Texture2D>("messagee05");
            Tex_messagee06 = Content.Load<Texture2D>("messagee06");
            Tex_messagee07 = Content.Load<Texture2D>("messagee07");
            Tex_messagee07f = Content.Load<Texture2D>("messagee07f");
            Tex_messagee08 = Content.Load<Texture2D>("messagee08");
            Tex_messagee09 = Content.Load<Texture2D>("messagee09");
            Tex_messagee10 = Content.Load<Texture2D>("messagee10");
            Tex_messagee10f = Content.Load<Texture2D>("messagee10f");//フィールド
            Tex_messagee12 = Content.Load<Texture2D>("messagee12");
            Tex_messagee13 = Content.Load<Texture2D>("messagee13");
            Tex_messagee13f = Content.Load<Texture2D>("messagee13f");
            Tex_messagee14 = Content.Load<Texture2D>("messagee14");
            Tex_messagee14f = Content.Load<Texture2D>("messagee14f");
            Tex_messagee15 = Content.Load<Texture2D>("messagee15");
            Tex_messagee15f = Content.Load<Texture2D>("messagee15f");//フィールド
            Tex_messagee16 = Content.Load<Texture2D>("messagee16");
            Tex_messagee16f = Content.Load<Texture2D>("messagee16f");
            Tex_messagee17 = Content.Load<Texture2D>("messagee17");
            Tex_messagee17f = Content.Load<Texture2D>("messagee17f");
            Tex_messagee18 = Content.Load<Texture2D>("messagee18");
            Tex_messagee19 = Content.Load<Texture2D>("messagee19");
            Tex_messagee20 = Content.Load<Texture2D>("messagee20");
            Tex_messagecharae = Content.Load<Texture2D>("messagecharae");
            // Story pages load the two plain images first, then their two e counterparts.
            Tex_story1 = Content.Load<Texture2D>("story1");
            Tex_story2 = Content.Load<Texture2D>("story2");
            Tex_story1e = Content.Load<Texture2D>("story1e");
            Tex_story2e = Content.Load<Texture2D>("story2e");
            // Ending images load as a numbered plain series, followed by the e series.
            Tex_ending01 = Content.Load<Texture2D>("ending01");
            Tex_ending02 = Content.Load<Texture2D>("ending02");
            Tex_ending03 = Content.Load<Texture2D>("ending03");
            Tex_ending04 = Content.Load<Texture2D>("ending04");
            Tex_ending05 = Content.Load<Texture2D>("ending05");
            Tex_ending06 = Content.Load<Texture2D>("ending06");
            Tex_ending07 = Content.Load<Texture2D>("ending07");
            Tex_ending01e = Content.Load<Texture2D>("ending01e");
            Tex_ending02e = Content.Load<Texture2D>("ending02e");
            Tex_ending03e = Content.Load<Texture2D>("ending03e");
            Tex_ending04e = Content.Load<Texture2D>("ending04e");
            Tex_ending05e = Content.Load<Texture2D>("ending05e");
            Tex_ending06e = Content.Load<Texture2D>("ending06e");
            // max, lyrics and theend sit after the ending series and have no e partners.
            Tex_max = Content.Load<Texture2D>("max");
            Tex_lyrics = Content.Load<Texture2D>("lyrics");
            Tex_theend = Content.Load<Texture2D>("theend");

            // field0 is its own asset, separate from field01, and the numbered series field01 to
            // field20 follows it. This makes 21 field textures in all.
            Tex_field0 = Content.Load<Texture2D>("field0");
            Tex_field01 = Content.Load<Texture2D>("field01");
            Tex_field02 = Content.Load<Texture2D>("field02");
            Tex_field03 = Content.Load<Texture2D>("field03");
            Tex_field04 = Content.Load<Texture2D>("field04");
            Tex_field05 = Content.Load<Texture2D>("field05");
            Tex_field06 = Content.Load<Texture2D>("field06");
            Tex_field07 = Content.Load<Texture2D>("field07");
            Tex_field08 = Content.Load<Texture2D>("field08");
            Tex_field09 = Content.Load<Texture2D>("field09");
            Tex_field10 = Content.Load<Texture2D>("field10");
            Tex_field11 = Content.Load<Texture2D>("field11");
            Tex_field12 = Content.Load<Texture2D>("field12");
            Tex_field13 = Content.Load<Texture2D>("field13");
            Tex_field14 = Content.Load<Texture2D>("field14");
            Tex_field15 = Content.Load<Texture2D>("field15");
            Tex_field16 = Content.Load<Texture2D>("field16");
            Tex_field17 = Content.Load<Texture2D>("field17");
            Tex_field18 = Content.Load<Texture2D>("field18");
            Tex_field19 = Content.Load<Texture2D>("field19");
            Tex_field20 = Content.Load<Texture2D>("field20");

            // Shops are numbered 01 to 08, and each has a base image and an e variant. Each shop
            // is followed by one to three sub-images named with the shop number plus a two-digit
            // index, such as shop0201 and shop0202. Shops 02 and 03 have two sub-images, shop 08
            // has three and the others have one.
            Tex_shop01 = Content.Load<Texture2D>("shop01");
            Tex_shop01e = Content.Load<Texture2D>("shop01e");
            Tex_shop0101 = Content.Load<Texture2D>("shop0101");
            Tex_shop02 = Content.Load<Texture2D>("shop02");
            Tex_shop02e = Content.Load<Texture2D>("shop02e");
            Tex_shop0201 = Content.Load<Texture2D>("shop0201");
            Tex_shop0202 = Content.Load<Texture2D>("shop0202");
            Tex_shop03 = Content.Load<Texture2D>("shop03");
            Tex_shop03e = Content.Load<Texture2D>("shop03e");
            Tex_shop0301 = Content.Load<Texture2D>("shop0301");
            Tex_shop0302 = Content.Load<Texture2D>("shop0302");
            Tex_shop04 = Content.Load<Texture2D>("shop04");
            Tex_shop04e = Content.Load<Texture2D>("shop04e");
            Tex_shop0401 = Content.Load<Texture2D>("shop0401");
            Tex_shop05 = Content.Load<Texture2D>("shop05");
            Tex_shop05e = Content.Load<Texture2D>("shop05e");
            Tex_shop0501 = Content.Load<Texture2D>("shop0501");
            Tex_shop06 = Content.Load<Texture2D>("shop06");
            Tex_shop06e = Content.Load<Texture2D>("shop06e");
            Tex_shop0601 = Content.Load<Texture2D>("shop0601");
            Tex_shop07 = Content.Load<Texture2D>("shop07");
            Tex_shop07e = Content.Load<Texture2D>("shop07e");
            Tex_shop0701 = Content.Load<Texture2D>("shop0701");
            Tex_shop08 = Content.Load<Texture2D>("shop08");
            Tex_shop08e = Content.Load<Texture2D>("shop08e");
            Tex_shop0801 = Content.Load<Texture2D>("shop0801");
            Tex_shop0802 = Content.Load<Texture2D>("shop0802");
            Tex_shop0803 = Content.Load<Texture2D>("shop0803");
            // shopso comes after all eight shop groups and has no number or e variant.
            Tex_shopso = Content.Load<Texture2D>("shopso");

            // Skill and menu images come as two numbered pairs each, the base name and its e
            // variant, loaded pair by pair.
            Tex_skill1 = Content.Load<Texture2D>("skill1");
            Tex_skill1e = Content.Load<Texture2D>("skill1e");
            Tex_skill2 = Content.Load<Texture2D>("skill2");
            Tex_skill2e = Content.Load<Texture2D>("skill2e");
            Tex_menu1 = Content.Load<Texture2D>("menu1");
            Tex_menu1e = Content.Load<Texture2D>("menu1e");
            Tex_menu2 = Content.Load<Texture2D>("menu2");
            Tex_menu2e = Content.Load<Texture2D>("menu2e");

            // Among effect and the three status images, statuse is the only e variant, and it
            // loads last.
            Tex_effect = Content.Load<Texture2D>("effect");
            Tex_status = Content.Load<Texture2D>("status");
            Tex_status2 = Content.Load<Texture2D>("status2");
            Tex_status3 = Content.Load<Texture2D>("status3");
            Tex_statuse = Content.Load<Texture2D>("statuse");

            // The two HP gauge images, hp and stock load together, and none of them has an e
            // variant.
            Tex_stock = Content.Load<Texture2D>("stock");
            Tex_hpgauge = Content.Load<Texture2D>("hpgauge");
            Tex_hpgauge2 = Content.Load<Texture2D>("hpgauge2");
            Tex_hp = Content.Load<Texture2D>("hp");

            // stagestart, stageyesno and pressstart have no e variant, while save and stage are
            // each followed by one.
            Tex_stagestart = Content.Load<Texture2D>("stagestart");
            Tex_stageyesno = Content.Load<Texture2D>("stageyesno");
            Tex_pressstart = Content.Load<Texture2D>("pressstart");
            Tex_save = Content.Load<Texture2D>("save");
            Tex_savee = Content.Load<Texture2D>("savee");
            Tex_stage = Content.Load<Texture2D>("stage");
            Tex_stagee = Content.Load<Texture2D>("stagee");
            Tex_score = Content.Load<Texture2D>("score");
            // exp is the last texture loaded. The viewport is read only after every Load call
            // returns, so a failure in any earlier line also leaves viewport unset.
            Tex_exp = Content.Load<Texture2D>("exp");

            // 描画可能エリア全体の値が入る
            viewport = graphics.GraphicsDevice.Viewport;
        }

    }
}
