using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;

namespace Dragonflamehighschool2
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        // One gravity for everything that jumps, is knocked flying or is thrown.
        const float Gravity = 0.5f;

        // By attack kind (attackf 0 to 31): frames it lasts after attackframe, reach in front of
        // the player, and power as a multiple of ap. 10 and 12 are held until the button is let go;
        // throws (13, 15, 17, 19, 21) and the shot (20) hit with what they throw.
        static readonly int[] attackFrames = { 0, 12, 14, 20, 20, 30, 14, 30, 30, 30, 0, 30, 0, 15, 20, 15, 20, 15, 20, 15, 15, 20, 15, 30, 25, 30, 25, 20, 20, 0, 20, 20 };
        static readonly int[] attackReach = { 0, 44, 48, 52, 56, 48, 52, 44, 56, 52, 0, 48, 0, 0, 64, 0, 64, 0, 64, 0, 0, 0, 0, 56, 0, 52, 0, 60, 64, 0, 56, 60 };
        static readonly int[] attackPower = { 0, 1, 1, 2, 2, 1, 1, 1, 2, 1, 0, 2, 0, 0, 2, 0, 2, 0, 2, 0, 0, 2, 1, 2, 3, 2, 3, 3, 2, 0, 3, 3 };

        /// <summary>
        /// Runs once per frame after Update's counters: reads input, then finishes what it started.
        /// </summary>
        private void UpdateSprite(GameTime gameTime)
        {
            UpdateInput();

            // The storage selector started by the title, a stage change or the ending roll.
            if (result != null && result.IsCompleted)
            {
                storageDevice = StorageDevice.EndShowSelector(result);

                if (dataStatus == "load")
                {
                    LoadGameData(storageDevice);
                    player.lang = gameData.langmax;
                    player.highstage = gameData.highstagemax;
                    player.gold = gameData.goldmax;
                    player.mhp = gameData.mhpmax;
                    player.ap = gameData.apmax;
                    player.dp = gameData.dpmax;
                    player.skill1 = gameData.skill1max;
                    player.skill2 = gameData.skill2max;
                    player.skill3 = gameData.skill3max;
                    player.skill4 = gameData.skill4max;
                    player.skill5 = gameData.skill5max;
                    player.skill6 = gameData.skill6max;
                    player.skill7 = gameData.skill7max;
                    player.skill8 = gameData.skill8max;
                    player.skill9 = gameData.skill9max;
                    player.loadf = 1;
                }
                else if (dataStatus == "save")
                {
                    SaveGameData(storageDevice);
                    // The file exists now, so the next save truncates it.
                    player.nosavef = 0;
                    player.savedf = 1;
                    player.savedframe = frame;
                }

                result = null;
            }

            if (player.mode == 1)
            {
                if (player.pausef == 0 &&
                    player.shopf == 0)
                {
                    UpdatePlayer();
                    UpdateEnemies();
                    UpdateObjects();
                    UpdateEffects();
                }

                // alpha2 is the stage's fade: it rises while the stage runs and, once a clear has
                // waited 10 frames, falls by 30 so the stage change runs at 0 before a retry's own
                // fade of alpha (UpdateInput) would reach the title.
                if (player.clearf == 0)
                {
                    if (player.alpha2 >= 255)
                    {
                        player.alpha2 = 255;
                    }
                    else
                    {
                        player.alpha2 += 5;
                    }
                }
                else if (frame - player.clearframe > 10)
                {
                    if (player.alpha2 <= 30)
                    {
                        player.alpha2 = 0;
                    }
                    else
                    {
                        player.alpha2 -= 30;
                    }
                }
            }
        }

        /// <summary>
        /// Carries out what UpdateInput asked of the player this frame: the walk, the jump, the end
        /// of attacks, crouches and damage, the stage's edges and the shop doors.
        /// </summary>
        private void UpdatePlayer()
        {
            bool landed = false;
            player.x += player.v2 + player.fr - player.fl;

            if (player.jumpf == 1)
            {
                player.y -= player.g;
                player.g -= Gravity;

                if (player.y >= player.oy)
                {
                    player.y = player.oy;
                    player.jumpf = 0;
                    player.g = 0;
                    player.fr = 0;
                    player.fl = 0;
                    player.chakuchiframe = frame;
                    player.senpuf = 0;
                    player.wazacount = 0;
                    landed = true;
                }
            }
            else
            {
                player.y -= player.v1;
            }

            if (player.fr > 0)
            {
                player.fr = Math.Max(0, player.fr - Gravity);
            }

            if (player.fl > 0)
            {
                player.fl = Math.Max(0, player.fl - Gravity);
            }

            // Walking off the right edge leads on, off the left edge back (nothing lies before
            // stage 1). The exits stay open in a fight.
            if (player.x > MaxX)
            {
                player.x = MaxX;

                if (player.clearf == 0)
                {
                    player.clearf = 1;
                    player.clearframe = frame;
                }
            }
            else if (player.x < MinX)
            {
                player.x = MinX;

                if (player.clearf == 0 && player.stage != 1)
                {
                    player.clearf = 2;
                    player.clearframe = frame;
                }
            }

            if (player.jumpf == 0)
            {
                player.y = MathHelper.Clamp(player.y, MinY, MaxY);

                // Shop N's door stands in the back wall of stage N + 5.
                if (player.v1 > 0 &&
                    player.y <= MinY &&
                    player.x >= 288 && player.x <= 352 &&
                    player.stage >= 6 && player.stage <= 13 &&
                    frame - player.shopframe > 50)
                {
                    player.shopf = player.stage - 5;
                    player.shopmenuno = 1;
                    player.shopframe = frame;
                    player.keyframe = frame;
                    player.dashkey = 1;
                    player.Bkey = 1;
                    cue.Stop(AudioStopOptions.Immediate);
                }

                player.ox = player.x;
                player.oy = player.y;
            }

            player.v1 = 0;
            player.v2 = 0;

            // An attack ends after its frames, an air attack also on landing; a held charge does not.
            if (player.attackf != 0 &&
                player.attackf != 10 &&
                player.attackf != 12 &&
                (landed || frame - player.attackframe >= attackFrames[player.attackf]))
            {
                player.attackf = 0;

                // A swing lends the held item itemf 2; it goes back to the player's hold.
                for (int i = 0; i < 10; i++)
                {
                    if (obj[i].state == 1 && obj[i].job == 0 && obj[i].itemf == 2)
                    {
                        obj[i].itemf = player.itemf;
                    }
                }
            }

            if (player.attackf == 0 && frame - player.attackframe > 40)
            {
                player.combocount = 0;
                player.punchcount = 0;
                player.kickcount = 0;
            }

            // A crouch ends by taking what it bent down for: a dizzy foe or a floor item.
            if (player.shagamif == 1 && frame - player.shagamiframe > 10)
            {
                player.shagamif = 0;

                if (player.tukamif == 1)
                {
                    for (int i = 0; i < player.stageenemy; i++)
                    {
                        if (enemy[i].state == 1 && enemy[i].damagef == 4 && enemy[i].tukamif == 1 && InReach(enemy[i], 40))
                        {
                            enemy[i].tukamif = 2;
                            enemy[i].damageframe = frame;
                            player.tukamif = 2;
                            i = player.stageenemy;
                        }
                    }
                }
                else if (player.itemf == 1)
                {
                    for (int i = 0; i < 10; i++)
                    {
                        if (obj[i].itemf == 1)
                        {
                            // The hold value each kind is swung and thrown by.
                            int hold = 2;

                            if (obj[i].kind == 3 || obj[i].kind == 5 || obj[i].kind == 17)
                            {
                                hold = 4;
                            }
                            else if (obj[i].kind == 6)
                            {
                                hold = 5;
                            }
                            else if (obj[i].kind == 9)
                            {
                                hold = 6;
                            }
                            else if (obj[i].kind == 16)
                            {
                                hold = 7;
                            }

                            obj[i].itemf = hold;
                            player.itemf = hold;
                            i = 10;
                        }
                    }
                }
            }

            if (player.damagef != 0 && frame - player.damageframe > 20)
            {
                player.damagef = 0;
            }

            // A beaten player lies still for a while, then the retry runs.
            if (player.state == 1 && player.hp <= 0)
            {
                player.state = 0;
                player.deadcount += 1;
                player.damageframe = frame;
            }
            else if (player.state == 0 && player.clearf == 0 && frame - player.damageframe > 60)
            {
                player.clearf = 3;
                player.clearframe = frame;
            }

            // What is at the player's feet: a floor item to pick up, a dizzy foe to grab.
            if (player.itemf <= 1)
            {
                player.itemf = 0;
            }

            for (int i = 0; i < 10; i++)
            {
                if (obj[i].state == 1 && obj[i].kind != 1 && obj[i].kind != 10 && obj[i].job == 0 && obj[i].itemf <= 1)
                {
                    obj[i].itemf = 0;

                    if (player.itemf <= 1 &&
                        player.jumpf == 0 &&
                        Math.Abs(obj[i].x + 16 - player.x - 32) < 24 &&
                        Math.Abs(obj[i].y - 44 - player.y) <= 16)
                    {
                        obj[i].itemf = 1;
                        player.itemf = 1;
                    }
                }
            }

            // The hands hold a foe (2), are on a dizzy one (1), or are free; a hold also ends when
            // the stage changes under it.
            int grab = 0;

            for (int i = 0; i < player.stageenemy; i++)
            {
                if (enemy[i].state == 1 && enemy[i].tukamif == 2)
                {
                    grab = 2;
                }
                else if (grab == 0 && enemy[i].state == 1 && enemy[i].hp > 0 && enemy[i].damagef == 4 && enemy[i].tukamif == 1 && InReach(enemy[i], 40))
                {
                    grab = 1;
                }
            }

            player.tukamif = grab;
        }

        /// <summary>
        /// Whether a foe stands in front of the player within reach, on the player's floor line.
        /// </summary>
        private bool InReach(Character foe, int reach)
        {
            float dx = foe.x - player.x;

            if (player.dir == 2)
            {
                dx = -dx;
            }

            return dx >= 0 && dx <= reach && Math.Abs(foe.y - player.oy) <= 16;
        }

        /// <summary>
        /// The first live foe standing where something flies by: x is its middle, line its floor line.
        /// </summary>
        private int FoeAt(float x, float line)
        {
            for (int i = 0; i < player.stageenemy; i++)
            {
                if (enemy[i].state == 1 &&
                    enemy[i].hp > 0 &&
                    enemy[i].jumpf == 0 &&
                    enemy[i].tukamif <= 1 &&
                    Math.Abs(enemy[i].x + 32 - x) < 32 &&
                    Math.Abs(enemy[i].y - line) <= 16)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// One hit on a foe from the player: ap times power less the foe's dp, at least 1. A knock
        /// sends it flying in dir; a second hit in a row leaves it dizzy, ready to be grabbed.
        /// </summary>
        private void HitEnemy(int i, int power, bool knock, int dir)
        {
            int damage = Math.Max(1, player.ap * power - enemy[i].dp);
            enemy[i].hp -= damage;
            enemy[i].damageframe = frame;
            enemy[i].pdamagef = 1;
            enemy[i].combocount += 1;
            enemy[i].attackf = 0;
            enemy[i].runf = 0;
            enemy[i].shagamif = 0;
            enemy[i].paturnf = 1;
            player.battlef = 1;

            if (knock)
            {
                enemy[i].damagef = 3;
                enemy[i].tukamif = 0;
                enemy[i].combocount = 0;
                enemy[i].g = 5;
                enemy[i].jumpf = 1;
                enemy[i].oy = enemy[i].y;

                if (dir == 1)
                {
                    enemy[i].fr = 8;
                }
                else
                {
                    enemy[i].fl = 8;
                }
            }
            else if (enemy[i].combocount >= 2)
            {
                enemy[i].damagef = 4;
                enemy[i].tukamif = Math.Max(1, enemy[i].tukamif);
                enemy[i].combocount = 0;
            }
            else if (enemy[i].damagef != 4)
            {
                enemy[i].damagef = 1;
            }

            PlaceEffect(effect1, 1, 0, enemy[i].x + 16, enemy[i].y + 16);
            PlaceEffect(effect2, 1, damage, enemy[i].x + 26, enemy[i].y);
            soundBank.GetCue(knock ? "hit6" : "hit2").Play();
        }

        /// <summary>
        /// Places a spark or a number in the first free slot of its 50-slot pool.
        /// </summary>
        private void PlaceEffect(Character[] pool, int kind, int amount, float x, float y)
        {
            for (int i = 0; i < 50; i++)
            {
                if (pool[i].state == 0)
                {
                    pool[i].state = 1;
                    pool[i].kind = kind;
                    pool[i].dp = amount;
                    pool[i].x = x;
                    pool[i].y = y;
                    pool[i].damageframe = frame;
                    i = 50;
                }
            }
        }

        /// <summary>
        /// The foes: the player's hits, flying and landing, being held and thrown, the beaten ones,
        /// and those that fight, walking up to the player and striking on their own timers.
        /// </summary>
        private void UpdateEnemies()
        {
            int hit = frame - player.attackframe;
            int reach = attackReach[player.attackf];
            int power = attackPower[player.attackf];
            bool knock = player.attackf == 3 || player.attackf == 4 || player.attackf == 27 || player.attackf == 30 || player.attackf == 31;

            // A punch with a held item is a swing with the item's reach.
            if (player.attackf == 1 && player.itemf >= 2)
            {
                reach = 64;
                power = 2;
            }

            for (int i = 0; i < player.stageenemy; i++)
            {
                if (enemy[i].state == 1)
                {
                    if (player.attackf == 0)
                    {
                        enemy[i].pdamagef = 0;
                    }

                    if (enemy[i].jumpf == 1)
                    {
                        enemy[i].y -= enemy[i].g;
                        enemy[i].g -= Gravity;
                        enemy[i].x += enemy[i].fr - enemy[i].fl;
                        enemy[i].fr = Math.Max(0, enemy[i].fr - Gravity);
                        enemy[i].fl = Math.Max(0, enemy[i].fl - Gravity);

                        // A thrown foe bowls over the foes it flies into.
                        if (enemy[i].tukamif == 3)
                        {
                            int j = FoeAt(enemy[i].x + 32, enemy[i].oy);

                            if (j >= 0)
                            {
                                HitEnemy(j, 1, true, enemy[i].dir);
                            }
                        }

                        if (enemy[i].y >= enemy[i].oy)
                        {
                            enemy[i].y = enemy[i].oy;
                            enemy[i].jumpf = 0;
                            enemy[i].g = 0;
                            enemy[i].fr = 0;
                            enemy[i].fl = 0;
                            enemy[i].damagef = 1;
                            enemy[i].damageframe = frame;

                            if (enemy[i].tukamif == 3)
                            {
                                enemy[i].tukamif = 0;
                                HitEnemy(i, 2, false, enemy[i].dir);
                            }
                        }
                    }
                    else if (enemy[i].tukamif == 2)
                    {
                        // Held in front of the player until thrown or, left alone, breaking free.
                        enemy[i].x = player.x + (player.dir == 1 ? 40 : -40);
                        enemy[i].y = player.y;
                        enemy[i].dir = player.dir == 1 ? 2 : 1;

                        if (hit >= 2 && enemy[i].pdamagef == 0 && player.attackf == 22)
                        {
                            HitEnemy(i, power, false, player.dir);
                        }
                        else if (hit >= 2 && (player.attackf == 24 || player.attackf == 26))
                        {
                            enemy[i].tukamif = 3;
                            enemy[i].dir = player.dir;
                            enemy[i].g = 4;
                            enemy[i].jumpf = 1;
                            enemy[i].oy = player.oy;
                            player.tukamif = 0;

                            if (player.dir == 1)
                            {
                                enemy[i].fr = 8;
                            }
                            else
                            {
                                enemy[i].fl = 8;
                            }
                        }
                        else if (frame - enemy[i].damageframe > 90 || player.state == 0)
                        {
                            enemy[i].tukamif = 0;
                            enemy[i].damagef = 0;
                            player.tukamif = 0;
                        }
                    }
                    else
                    {
                        enemy[i].oy = enemy[i].y;

                        if (hit >= 2 &&
                            hit <= 10 &&
                            reach > 0 &&
                            enemy[i].hp > 0 &&
                            enemy[i].pdamagef == 0 &&
                            InReach(enemy[i], reach))
                        {
                            HitEnemy(i, power, knock, player.dir);
                        }
                    }

                    if (enemy[i].hp <= 0 && enemy[i].jumpf == 0)
                    {
                        // Beaten: it pays by its stats, and its gold lies where it fell.
                        int pay = 5 + 5 * (enemy[i].ap + enemy[i].dp);
                        enemy[i].state = 0;

                        if (enemy[i].tukamif == 2)
                        {
                            player.tukamif = 0;
                        }

                        player.stageenemyd -= 1;
                        player.gold += pay;
                        player.score += pay * 10;

                        for (int j = 0; j < 100; j++)
                        {
                            if (exp[j].state == 0)
                            {
                                exp[j].state = 1;
                                exp[j].gold = pay;
                                exp[j].x = enemy[i].x + 24;
                                exp[j].y = enemy[i].y + 48;
                                j = 100;
                            }
                        }
                    }
                    else if (enemy[i].damagef == 4)
                    {
                        if (frame - enemy[i].damageframe > 120)
                        {
                            enemy[i].damagef = 0;
                            enemy[i].tukamif = 0;
                        }
                    }
                    else if (enemy[i].damagef == 1 && frame - enemy[i].damageframe > 20)
                    {
                        enemy[i].damagef = 0;
                    }

                    if (frame - enemy[i].damageframe > 60)
                    {
                        enemy[i].combocount = 0;
                    }

                    if (enemy[i].attackf != 0 && frame - enemy[i].attackframe > 15)
                    {
                        enemy[i].attackf = 0;
                    }

                    // A foe waits where it was placed until the player comes near, except in the
                    // stage 1 intro, whose script turns the foes at frame 870.
                    if (enemy[i].paturnf == 0 &&
                        !(player.stage == 1 && player.highstage <= player.stage) &&
                        Math.Abs(enemy[i].x - player.x) < 160 &&
                        Math.Abs(enemy[i].y - player.y) < 48)
                    {
                        enemy[i].paturnf = 1;
                        enemy[i].shagamif = 0;
                        player.battlef = 1;
                    }

                    if (enemy[i].paturnf == 1 &&
                        enemy[i].state == 1 &&
                        enemy[i].damagef == 0 &&
                        enemy[i].tukamif == 0 &&
                        enemy[i].jumpf == 0 &&
                        player.state == 1)
                    {
                        float tx = player.x + (enemy[i].x < player.x ? -40 : 40);
                        enemy[i].dir = enemy[i].x < player.x ? 1 : 2;
                        enemy[i].runf = 0;

                        if (enemy[i].attackf == 0)
                        {
                            if (Math.Abs(enemy[i].x - tx) >= 1)
                            {
                                enemy[i].x += Math.Sign(tx - enemy[i].x);
                                enemy[i].runf = 1;
                            }

                            if (Math.Abs(enemy[i].y - player.oy) >= 1)
                            {
                                enemy[i].y += Math.Sign(player.oy - enemy[i].y);
                                enemy[i].runf = 1;
                            }
                        }

                        // In reach it strikes on its own timer; count staggers the slots.
                        if (enemy[i].kind != 7 &&
                            enemy[i].attackf == 0 &&
                            (frame + enemy[i].count) % 60 == 0 &&
                            Math.Abs(enemy[i].x - player.x) <= 48 &&
                            Math.Abs(enemy[i].y - player.oy) <= 8)
                        {
                            enemy[i].attackf = 1;
                            enemy[i].attackframe = frame;

                            if (player.damagef == 0 && player.jumpf == 0)
                            {
                                int damage = Math.Max(1, enemy[i].ap - player.dp);
                                player.hp -= damage;
                                player.damagef = 1;
                                player.damageframe = frame;
                                PlaceEffect(effect2, 2, damage, player.x + 26, player.y);
                                soundBank.GetCue("hit2").Play();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Items: held ones move with the player, thrown ones fly, hit the first foe they meet and
        /// land to be picked up again; the skill9 shot flies straight until it hits or leaves.
        /// </summary>
        private void UpdateObjects()
        {
            for (int i = 0; i < 10; i++)
            {
                if (obj[i].state == 1)
                {
                    if (obj[i].kind == 10 && obj[i].attackdir == 1)
                    {
                        obj[i].x += obj[i].dir == 1 ? 8 : -8;
                        int j = FoeAt(obj[i].x + 16, obj[i].oy);

                        if (j >= 0)
                        {
                            HitEnemy(j, 2, false, obj[i].dir);
                            obj[i].state = 0;
                        }
                        else if (obj[i].x < -32 || obj[i].x > 640)
                        {
                            obj[i].state = 0;
                        }
                    }
                    else if (obj[i].job == 1)
                    {
                        obj[i].x += obj[i].fr - obj[i].fl;
                        obj[i].y += obj[i].fd - obj[i].fu - obj[i].g;
                        obj[i].oy += obj[i].fd - obj[i].fu;
                        obj[i].g -= Gravity;
                        int j = FoeAt(obj[i].x + 16, obj[i].oy - 44);

                        // It hits once, then drops where it is.
                        if (j >= 0 && obj[i].fr + obj[i].fl > 0)
                        {
                            HitEnemy(j, 2, false, obj[i].dir);
                            obj[i].fr = 0;
                            obj[i].fl = 0;
                            obj[i].fu = 0;
                            obj[i].fd = 0;
                        }

                        if (obj[i].y >= obj[i].oy && obj[i].g < 0)
                        {
                            obj[i].y = obj[i].oy;
                            obj[i].job = 0;
                            obj[i].jumpf = 0;
                            obj[i].g = 0;
                            obj[i].fr = 0;
                            obj[i].fl = 0;
                            obj[i].fu = 0;
                            obj[i].fd = 0;
                        }
                    }
                    else if (obj[i].itemf >= 2)
                    {
                        obj[i].x = player.x + (player.dir == 1 ? 40 : -8);
                        obj[i].y = player.y + 24;
                        obj[i].dir = player.dir;
                    }
                }
            }
        }

        /// <summary>
        /// Sparks and numbers fade after a fixed time; gold lying on the floor is picked up by
        /// walking over it.
        /// </summary>
        private void UpdateEffects()
        {
            for (int i = 0; i < 50; i++)
            {
                if (effect1[i].state == 1 && frame - effect1[i].damageframe > 12)
                {
                    effect1[i].state = 0;
                }

                if (effect2[i].state == 1 && frame - effect2[i].damageframe > 40)
                {
                    effect2[i].state = 0;
                }
            }

            for (int i = 0; i < 100; i++)
            {
                if (exp[i].state == 1 &&
                    Math.Abs(exp[i].x - player.x - 24) < 32 &&
                    Math.Abs(exp[i].y - player.y - 48) < 24)
                {
                    exp[i].state = 0;
                }
            }
        }
    }
}
