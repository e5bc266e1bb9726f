/*
 * Holds one mutable bundle of game state as public fields, with no methods, so callers read and
 * write every field directly and decide the order of updates themselves. The fields cover
 * position, stats, flag and frame-counter pairs, shop, save and mode values, and fade bytes.
 * Because the class is a reference type, every holder of the same instance sees each change.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Dragonflamehighschool2
{
    /// <summary>
    /// With no constructor, every field without an initializer starts at zero by C# field defaults,
    /// so the explicit "= 0" initializers make no difference.
    /// </summary>
    class Character
    {
        /// <summary>
        /// Position is stored as float, while cx and cy below are int, so copying between them
        /// needs an explicit cast that drops the fraction, e.g. 3.7f becomes 3.
        /// </summary>
        public float x;
        public float y;
        public float ox;
        public float oy;
        public int cx = 0;
        public int cy = 0;
        public int state = 0;
        public int stock = 0;
        public int kind = 0;
        public int count = 0;
        public int wazacount = 0;//使える技の数
        /// <summary>
        /// Nothing here keeps hp between 0 and mhp, so code that changes either one has to keep
        /// that range itself.
        /// </summary>
        public int mhp;//最大ＨＰ
        public int hp = 0;//ＨＰ
        public int ap;//攻撃力
        public int dp;//防御力
        public int gold;
        /// <summary>
        /// The nine skill slots are separate fields rather than an array, so code that handles them
        /// has to name each one and cannot loop over them.
        /// </summary>
        public int skill1 = 0;
        public int skill2 = 0;
        public int skill3 = 0;
        public int skill4 = 0;
        public int skill5 = 0;
        public int skill6 = 0;
        public int skill7 = 0;
        public int skill8 = 0;
        public int skill9 = 0;

        public int dir = 0;
        public int attackdir;

        public float m;//体の重さ
        public float g;//重力
        public int job = 0;

        public int lang = 0;

        /// <summary>
        /// angle is a double, unlike the float fields, so storing a result computed from it into x,
        /// y, v1 or v2 needs an explicit float cast.
        /// </summary>
        public double angle = 0;

        public float v1;
        public float v2;

        public float fr;
        public float fl;
        public float fu;
        public float fd;
        /// <summary>
        /// These int flags and frame counters all start at zero, and nothing in this class resets
        /// them.
        /// </summary>
        public int attackf;
        public int attackframe;
        public int pdamagef;
        public int damagef;
        public int damageframe;
        public int clearf;
        public int clearframe;
        public int chakuchiframe;
        public int runf;
        public int jumpf;
        public int nanamef;
        public int nanameframe;
        public int shagamif;
        public int shagamiframe;
        public int floorf;
        public int floorframe;
        public int senpuf;
        public int startf;
        public int continuef;
        public int animeframe;
        public int animeframe2;
        public int animef;
        public int animef2;
        public int storyf;
        public int cursorf;
        public int pausef;
        public int pauseno;
        public int pauseframe;
        public int nosavef;
        public int guidef;
        public int index;
        public int loadf;
        public int sef;
        public int enemyf;
        public int messagef;
        public int messageframe;
        public int messageno;
        public int messageeno;
        public int itemf;
        public int tukamif;
        public int enemyno;//敵
        public int deadcount;
        public int damagecount;
        public int combocount;
        public int punchcount;
        public int kickcount;
        public int healcount;
        public int hadoucount;
        public int layerf = 0;
        public int paturnf = 0;
        public int dirframe = 0;

        //ショップ
        public int shopf;
        public int shopmenuno = 0;
        public int shopframe = 0;

        //バトル
        public int battlef = 0;

        //セーブ
        public int savedf = 0;
        public int savedframe = 0;
        public int goal1 = 0;
        public int goal2 = 0;
        public int goalframe = 0;

        //ゲームモード
        public int mode;
        public int stage;
        public int stagex = 0;
        public int stagex2 = 0;
        public int stageenemy;
        public int stageenemyd = 0;

        public int score;
        public int highscore;
        public int highstage;
        public int exp1;
        public int exp2;

        public int dashkey = 0;
        public int pausekey = 0;
        public int changekey = 0;

        public int keyframe = 0;
        public int Bkey = 0;

        //画面
        public byte alpha = 0;
        public byte alpha1 = 0;
        public byte alpha2 = 0;
        public byte alpha3 = 0;
        public byte alpha4 = 0;
        public byte alpha5 = 0;
        public byte alpha6 = 0;
        public byte alpha7 = 0;
        public byte alpha8 = 0;
        public byte alpha9 = 0;
        public byte alpha10 = 0;
        public byte alpha11 = 0;
        public byte alpha12 = 0;
        public byte alpha13 = 0;
        public byte alpha14 = 0;
    }
}
