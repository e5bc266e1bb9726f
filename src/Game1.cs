/*
 * Prepares the game's window, sound and object pools before play begins. The constructor asks for
 * a 640 by 480 back buffer. Initialize then runs the base initialization, builds the XACT audio
 * engine with its wave and sound banks, and fetches the "stage" cue. It also fills fixed-size
 * Character arrays so no slot is null, gives the player its starting values, and only then calls
 * MapInit. Textures, characters and counters are fields of this partial class, so every other part
 * of Game1 reads and changes the same objects directly.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
namespace Dragonflamehighschool2
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        KeyboardState keyboardState;
        /// <summary>
        /// Five gamepad snapshots; the array is only allocated here, so each element keeps its
        /// default state until something assigns it.
        /// </summary>
        GamePadState[] gamePadStates = new GamePadState[5];

        /// <summary>
        /// Handle for an asynchronous call; nothing in this code assigns it, so it stays null until
        /// another part of the class does.
        /// </summary>
        IAsyncResult result;

        /// <summary>
        /// Like every texture field below, this starts null and must be assigned before it is
        /// drawn.
        /// </summary>
        Texture2D Tex_Title;
        Texture2D Tex_Titlet;
        Texture2D charatex;
        Texture2D charatex2;
        Texture2D messagetex;
        Texture2D messagetex2;

        Texture2D Tex_chara;
        Texture2D Tex_chara2;
        Texture2D Tex_chara3;
        Texture2D Tex_chara4;
        Texture2D Tex_chara5;
        Texture2D Tex_chara6;
        Texture2D Tex_chara7;
        Texture2D Tex_chara8;
        Texture2D Tex_chara9;
        Texture2D Tex_upper;
        Texture2D Tex_operation;
        Texture2D Tex_operatione;
        Texture2D Tex_pause;
        Texture2D Tex_pausee;
        Texture2D Tex_language;
        Texture2D Tex_object;
        Texture2D Tex_item;
        Texture2D Tex_damage;
        Texture2D Tex_command4;
        Texture2D Tex_command13;
        Texture2D Tex_command01;
        Texture2D Tex_command01e;
        Texture2D Tex_message00;
        Texture2D Tex_message01;
        Texture2D Tex_message02;
        Texture2D Tex_message03;
        Texture2D Tex_message03f;
        Texture2D Tex_message04;
        Texture2D Tex_message04f;
        Texture2D Tex_message05;
        Texture2D Tex_message06;
        Texture2D Tex_message07;
        Texture2D Tex_message07f;
        Texture2D Tex_message08;
        Texture2D Tex_message09;
        Texture2D Tex_message10;
        Texture2D Tex_message10f;
        Texture2D Tex_message12;
        Texture2D Tex_message13;
        Texture2D Tex_message13f;
        Texture2D Tex_message14;
        Texture2D Tex_message14f;
        Texture2D Tex_message15;
        Texture2D Tex_message15f;
        Texture2D Tex_message16;
        Texture2D Tex_message16f;
        Texture2D Tex_message17;
        Texture2D Tex_message17f;
        Texture2D Tex_message18;
        Texture2D Tex_message19;
        Texture2D Tex_message20;
        Texture2D Tex_messagechara;

        /// <summary>
        /// Mirrors the Tex_message list one to one, with the same gap at 11, the same f variants
        /// and a matching chara entry, each with an extra e in its name.
        /// </summary>
        Texture2D Tex_messagee00;
        Texture2D Tex_messagee01;
        Texture2D Tex_messagee02;
        Texture2D Tex_messagee03;
        Texture2D Tex_messagee03f;
        Texture2D Tex_messagee04;
        Texture2D Tex_messagee04f;
        Texture2D Tex_messagee05;
        Texture2D Tex_messagee06;
        Texture2D Tex_messagee07;
        Texture2D Tex_messagee07f;
        Texture2D Tex_messagee08;
        Texture2D Tex_messagee09;
        Texture2D Tex_messagee10;
        Texture2D Tex_messagee10f;
        Texture2D Tex_messagee12;
        Texture2D Tex_messagee13;
        Texture2D Tex_messagee13f;
        Texture2D Tex_messagee14;
        Texture2D Tex_messagee14f;
        Texture2D Tex_messagee15;
        Texture2D Tex_messagee15f;
        Texture2D Tex_messagee16;
        Texture2D Tex_messagee16f;
        Texture2D Tex_messagee17;
        Texture2D Tex_messagee17f;
        Texture2D Tex_messagee18;
        Texture2D Tex_messagee19;
        Texture2D Tex_messagee20;
        Texture2D Tex_messagecharae;
        Texture2D Tex_story1;
        Texture2D Tex_story2;
        Texture2D Tex_story1e;
        Texture2D Tex_story2e;
        Texture2D Tex_ending01;
        Texture2D Tex_ending02;
        Texture2D Tex_ending03;
        Texture2D Tex_ending04;
        Texture2D Tex_ending05;
        Texture2D Tex_ending06;
        Texture2D Tex_ending07;
        Texture2D Tex_ending01e;
        Texture2D Tex_ending02e;
        Texture2D Tex_ending03e;
        Texture2D Tex_ending04e;
        Texture2D Tex_ending05e;
        Texture2D Tex_ending06e;
        Texture2D Tex_max;
        Texture2D Tex_lyrics;
        Texture2D Tex_theend;

        Texture2D Tex_field0;
        Texture2D Tex_field01;
        Texture2D Tex_field02;
        Texture2D Tex_field03;
        Texture2D Tex_field04;
        Texture2D Tex_field05;
        Texture2D Tex_field06;
        Texture2D Tex_field07;
        Texture2D Tex_field08;
        Texture2D Tex_field09;
        Texture2D Tex_field10;
        Texture2D Tex_field11;
        Texture2D Tex_field12;
        Texture2D Tex_field13;
        Texture2D Tex_field14;
        Texture2D Tex_field15;
        Texture2D Tex_field16;
        Texture2D Tex_field17;
        Texture2D Tex_field18;
        Texture2D Tex_field19;
        Texture2D Tex_field20;

        Texture2D Tex_shop01;
        Texture2D Tex_shop01e;
        Texture2D Tex_shop0101;
        Texture2D Tex_shop02;
        Texture2D Tex_shop02e;
        Texture2D Tex_shop0201;
        Texture2D Tex_shop0202;
        Texture2D Tex_shop03;
        Texture2D Tex_shop03e;
        Texture2D Tex_shop0301;
        Texture2D Tex_shop0302;
        Texture2D Tex_shop04;
        Texture2D Tex_shop04e;
        Texture2D Tex_shop0401;
        Texture2D Tex_shop05;
        Texture2D Tex_shop05e;
        Texture2D Tex_shop0501;
        Texture2D Tex_shop06;
        Texture2D Tex_shop06e;
        Texture2D Tex_shop0601;
        Texture2D Tex_shop07;
        Texture2D Tex_shop07e;
        Texture2D Tex_shop0701;
        Texture2D Tex_shop08;
        Texture2D Tex_shop08e;
        Texture2D Tex_shop0801;
        Texture2D Tex_shop0802;
        Texture2D Tex_shop0803;
        Texture2D Tex_shopso;

        Texture2D Tex_skill1;
        Texture2D Tex_skill1e;
        Texture2D Tex_skill2;
        Texture2D Tex_skill2e;
        Texture2D Tex_menu1;
        Texture2D Tex_menu1e;
        Texture2D Tex_menu2;
        Texture2D Tex_menu2e;
        Texture2D Tex_effect;
        Texture2D Tex_status;
        Texture2D Tex_status2;
        Texture2D Tex_status3;
        Texture2D Tex_statuse;
        Texture2D Tex_stock;
        Texture2D Tex_hpgauge;
        Texture2D Tex_hpgauge2;
        Texture2D Tex_hp;
        Texture2D Tex_stagestart;
        Texture2D Tex_stageyesno;
        Texture2D Tex_pressstart;
        Texture2D Tex_save;
        Texture2D Tex_savee;
        Texture2D Tex_stage;
        Texture2D Tex_stagee;
        Texture2D Tex_score;
        Texture2D Tex_exp;

        /// <summary>
        /// Initialize creates these in order: engine, then wave bank, then sound bank. Both banks
        /// are built against audioEngine, so the engine must exist first.
        /// </summary>
        AudioEngine audioEngine;
        WaveBank waveBank;
        SoundBank soundBank;
        /// <summary>
        /// Holds the cue fetched in Initialize; a cue from GetCue is prepared but not yet playing.
        /// </summary>
        Cue cue;

        /// <summary>
        /// Built at field initialization, so player is never null, even before Initialize;
        /// Initialize then overwrites its fields with starting values.
        /// </summary>
        Character player = new Character();
        /// <summary>
        /// These arrays stay null until Initialize allocates them, so touching them earlier throws
        /// a NullReferenceException.
        /// </summary>
        Character[] enemy;
        Character[] effect1;
        Character[] effect2;
        Character[] exp;
        Character[] name;
        Character[] block;
        Character[] obj;
        /// <summary>
        /// Fixed values: no rotation, unit scale and a layer depth halfway through the 0 to 1
        /// range.
        /// </summary>
        const float Rotation = 0;
        const float Scale = 1;
        const float Depth = 0.5f;
        const int Frames = 13;
        /// <summary>
        /// Twice Frames, so 13 times 2 gives 26.
        /// </summary>
        const int FramesPerSec = Frames * 2;
        int frame;
        /// <summary>
        /// Starts as an empty string rather than null, so it can be used as text before anything
        /// sets it.
        /// </summary>
        string dataStatus = "";
        GameData gameData = new GameData();
        StorageDevice storageDevice;
        Viewport viewport;

        /// <summary>
        /// These bounds give a horizontal span from -19 to 593, which is 612 pixels, and a vertical
        /// span from 194 to 416, which is 222 pixels.
        /// </summary>
        int MaxX = 593;
        int MinX = -19;
        int MaxY = 416;
        int MinY = 194;
        /// <summary>
        /// A single Random shared by the whole class, so successive draws come from one sequence
        /// rather than from new instances seeded moments apart.
        /// </summary>
        Random rand = new Random();
        /// <summary>
        /// Starts at 50 on both axes.
        /// </summary>
        Vector2 spriteSpeed = new Vector2(50f, 50f);

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // Asks for a 640 by 480 back buffer; the graphics device manager decides how the
            // request is met.
            graphics.PreferredBackBufferWidth = 640;
            graphics.PreferredBackBufferHeight = 480;
            // Applies the requested size right away instead of waiting for the device to be
            // created.
            graphics.ApplyChanges();
        }
 
        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Runs first; in XNA this also calls LoadContent, so content loading happens before
            // the audio and the object pools below exist.
            base.Initialize();
            // Takes an initial keyboard snapshot, so keyboardState holds a real state rather than
            // a default one from the start.
            keyboardState = Keyboard.GetState();
            // These paths already include the Content folder and are opened relative to the
            // working directory, not through Content.RootDirectory.
            audioEngine = new AudioEngine(@"Content\Audio.xgs");
            waveBank = new WaveBank(audioEngine, @"Content\Wave Bank.xwb");
            soundBank = new SoundBank(audioEngine, @"Content\Sound Bank.xsb");
            // One engine update after the banks are loaded lets XACT process their setup before a
            // cue is requested.
            audioEngine.Update();

            // Looks the cue up by name in the sound bank; an unknown name makes the sound bank
            // throw.
            cue = soundBank.GetCue("stage");

            // Pools have fixed sizes: 50 enemies, 50 of each effect, 100 exp, 30 name, 100 block
            // and 10 obj entries. Every slot gets its own Character, so no slot is null, and any
            // index past these sizes throws IndexOutOfRangeException.
            enemy = new Character[50];
            for (int i = 0; i < 50; i++)
            {
                enemy[i] = new Character();
            }
            effect1 = new Character[50];
            for (int i = 0; i < 50; i++)
            {
                effect1[i] = new Character();
            }
            effect2 = new Character[50];
            for (int i = 0; i < 50; i++)
            {
                effect2[i] = new Character();
            }
            exp = new Character[100];
            for (int i = 0; i < 100; i++)
            {
                exp[i] = new Character();
            }
            name = new Character[30];
            for (int i = 0; i < 30; i++)
            {
                name[i] = new Character();
            }
            block = new Character[100];
            for (int i = 0; i < 100; i++)
            {
                block[i] = new Character();
            }
            obj = new Character[10];
            for (int i = 0; i < 10; i++)
            {
                obj[i] = new Character();
            }
            // Values kept across a whole session: high score 0, high stage 1, index 1, and every
            // flag here cleared to 0.
            player.nosavef = 0;
            player.highscore = 0;
            player.highstage = 1;
            player.index = 1;
            player.loadf = 0;
            player.lang = 0;
            player.guidef = 0;
            player.sef = 0;

            // Values for one run: mode 0, stage 1, job 1, score and exp 0, both counters and all
            // flags reset, apart from storyf and cursorf, which start at 1.
            player.mode = 0;
            player.stage = 1;
            player.job = 1;
            player.score = 0;
            player.exp1 = 0;
            player.exp2 = 0;
            player.storyf = 1;
            player.cursorf = 1;
            player.pausef = 0;
            player.messagef = 0;
            player.deadcount = 0;
            player.pauseframe = 0;
            player.savedf = 0;
            player.savedframe = 0;
            // The position and its o counterpart start equal, at 96 and 224, so any comparison
            // between them finds no change on the first frame.
            player.x = 96;
            player.ox = 96;
            player.y = 224;
            player.oy = 224;
            player.dir = 1;
            // Current hp starts equal to the maximum, 50, with attack and defense both at 8.
            player.mhp = 50;
            player.hp = 50;
            player.ap = 8;
            player.dp = 8;
            player.gold = 0;
            player.skill1 = 0;
            player.skill2 = 0;
            player.skill3 = 0;
            player.skill4 = 0;
            player.skill5 = 0;
            player.skill6 = 0;
            player.skill7 = 0;
            player.skill8 = 0;
            player.skill9 = 0;
            player.jumpf = 0;
            // Called last, so whatever it reads from player already sees stage 1 and the starting
            // position set above.
            MapInit();
        }
        public void StatusInit()
        {
            for (int i = 0; i < player.stageenemy; i++)
            {
            }
        }
    }
}
