/*
 * Resets the player and every object pool before a stage, places that stage's enemies and objects,
 * and reads or writes saved progress as XML in an XNA storage container. MapInit zeroes the
 * player's per-stage counters and flags and the enemy, effect1, effect2, exp, block and obj pools.
 * It then branches on player.stage, and on whether player.highstage has moved past it, to choose
 * enemy stats and positions, and finishes with StatusInit. SaveGameData and LoadGameData both open
 * the same container and file through the blocking OpenContainer. When no file exists,
 * LoadGameData sets nosavef to 1, and SaveGameData reads that flag to choose its file mode.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace Dragonflamehighschool2
{
	public partial class Game1 : Microsoft.Xna.Framework.Game
	{
		/// <summary>
		/// Gives full layouts only for stages 1 to 5 and 18. For any other stage every pool entry
		/// stays at state 0, and stageenemy and stageenemyd stay 0 from the reset below.
		/// </summary>
		public void MapInit()
		{
			this.frame = 0;
			this.player.animeframe = 0;
			this.player.animef = 0;
			this.player.animeframe2 = 0;
			this.player.animef2 = 0;
			this.player.cx = 0;
			this.player.cy = 0;
			// The player is the one entity that leaves the reset with a nonzero state; m is
			// likewise set to 5 rather than zero.
			this.player.state = 1;
			this.player.stock = 0;
			this.player.m = 5f;
			this.player.v1 = 0f;
			this.player.v2 = 0f;
			this.player.attackf = 0;
			this.player.attackframe = 0;
			this.player.damagef = 0;
			this.player.damageframe = 0;
			this.player.damagecount = 0;
			this.player.combocount = 0;
			this.player.punchcount = 0;
			this.player.kickcount = 0;
			this.player.healcount = 0;
			this.player.hadoucount = 0;
			this.player.clearf = 0;
			this.player.clearframe = 0;
			this.player.continuef = 0;
			this.player.runf = 0;
			this.player.shagamif = 0;
			this.player.shagamiframe = 0;
			this.player.wazacount = 0;
			this.player.shopf = 0;
			this.player.shopmenuno = 0;
			this.player.shopframe = 0;
			this.player.battlef = 0;
			this.player.stageenemy = 0;
			this.player.stageenemyd = 0;
			this.player.floorf = 0;
			this.player.floorframe = 0;
			this.player.senpuf = 0;
			this.player.enemyf = 0;
			this.player.itemf = 0;
			this.player.messagef = 0;
			this.player.layerf = 0;
			this.player.pauseno = 0;
			this.player.pauseframe = 0;
			this.player.savedf = 0;
			this.player.savedframe = 0;
			this.player.dashkey = 0;
			this.player.pausekey = 0;
			this.player.changekey = 0;
			this.player.keyframe = 0;
			this.player.Bkey = 0;
			this.player.alpha = 0;
			this.player.alpha1 = 0;
			this.player.alpha2 = 0;
			this.player.alpha3 = 0;
			this.player.alpha4 = 0;
			this.player.alpha5 = 0;
			this.player.alpha6 = 0;
			this.player.alpha7 = 0;
			this.player.alpha8 = 0;
			this.player.alpha9 = 0;
			this.player.alpha10 = 0;
			this.player.alpha11 = 0;
			this.player.alpha12 = 0;
			this.player.alpha13 = 0;
			this.player.alpha14 = 0;
			// These bounds index the arrays directly, so enemy, effect1 and effect2 must hold at
			// least 50 entries, exp and block at least 100, and obj at least 10, or an
			// IndexOutOfRangeException is thrown. The enemy reset leaves x, y, hp, ap and dp
			// alone, so the stage branches below set them for each enemy they activate.
			for (int i = 0; i < 50; i++)
			{
				this.enemy[i].state = 0;
				this.enemy[i].count = 0;
				this.enemy[i].kind = 0;
				this.enemy[i].stock = 0;
				this.enemy[i].dir = 0;
				this.enemy[i].attackdir = 0;
				this.enemy[i].job = 0;
				this.enemy[i].g = 0f;
				this.enemy[i].v1 = 0f;
				this.enemy[i].v2 = 0f;
				this.enemy[i].fr = 0f;
				this.enemy[i].fl = 0f;
				this.enemy[i].attackf = 0;
				this.enemy[i].attackframe = 0;
				this.enemy[i].pdamagef = 0;
				this.enemy[i].damagef = 0;
				this.enemy[i].damageframe = 0;
				this.enemy[i].damagecount = 0;
				this.enemy[i].combocount = 0;
				this.enemy[i].itemf = 0;
				this.enemy[i].tukamif = 0;
				this.enemy[i].jumpf = 0;
				this.enemy[i].runf = 0;
				this.enemy[i].shagamif = 0;
				this.enemy[i].shagamiframe = 0;
				this.enemy[i].enemyno = 0;
				this.enemy[i].layerf = 0;
				this.enemy[i].paturnf = 0;
				this.enemy[i].dirframe = 0;
			}
			for (int i = 0; i < 50; i++)
			{
				this.effect1[i].state = 0;
				this.effect1[i].g = 0f;
				this.effect1[i].job = 0;
				this.effect1[i].damageframe = 0;
			}
			for (int i = 0; i < 50; i++)
			{
				this.effect2[i].state = 0;
				this.effect2[i].damageframe = 0;
			}
			for (int i = 0; i < 100; i++)
			{
				this.exp[i].state = 0;
			}
			for (int i = 0; i < 100; i++)
			{
				this.block[i].state = 0;
				this.block[i].attackframe = 0;
				this.block[i].g = 0f;
			}
			for (int i = 0; i < 10; i++)
			{
				this.obj[i].state = 0;
				this.obj[i].g = 0f;
				this.obj[i].fr = 0f;
				this.obj[i].fl = 0f;
				this.obj[i].itemf = 0;
				this.obj[i].job = 0;
				// Unlike the enemy pool, whose enemyno resets to 0, each obj entry resets to
				// enemyno 100.
				this.obj[i].enemyno = 100;
				this.obj[i].jumpf = 0;
				this.obj[i].layerf = 0;
				this.obj[i].damagef = 0;
				this.obj[i].damageframe = 0;
			}
			// In every stage branch the number of enemies set to state 1 is also written to both
			// stageenemy and stageenemyd.
			if (this.player.stage == 1)
			{
				// This branch runs while highstage has not gone beyond the current stage.
				if (this.player.highstage <= this.player.stage)
				{
					for (int i = 0; i < 3; i++)
					{
						this.enemy[i].kind = 7;
						// Spreads the count values out by 10: enemies 0, 1 and 2 start at 0, 10
						// and 20.
						this.enemy[i].count = i * 10;
						this.enemy[i].state = 1;
						this.enemy[i].hp = 1;
						this.enemy[i].ap = 0;
						this.enemy[i].dp = 0;
					}
					this.enemy[0].x = 192f;
					this.enemy[0].y = 288f;
					this.enemy[0].dir = 1;
					this.enemy[0].enemyno = 1;
					this.enemy[1].x = 160f;
					this.enemy[1].y = 256f;
					this.enemy[1].dir = 1;
					this.enemy[1].enemyno = 2;
					this.enemy[2].x = 160f;
					this.enemy[2].y = 320f;
					this.enemy[2].dir = 1;
					this.enemy[2].enemyno = 3;
					for (int i = 3; i < 6; i++)
					{
						this.enemy[i].kind = 1;
						this.enemy[i].count = i * 10;
						this.enemy[i].state = 1;
						this.enemy[i].hp = 15;
						this.enemy[i].ap = 5;
						this.enemy[i].dp = 0;
					}
					this.enemy[3].x = 640f;
					this.enemy[3].y = 288f;
					this.enemy[3].dir = 2;
					this.enemy[3].enemyno = 1;
					this.enemy[4].x = 640f;
					this.enemy[4].y = 256f;
					this.enemy[4].dir = 2;
					this.enemy[4].enemyno = 4;
					this.enemy[5].x = 640f;
					this.enemy[5].y = 320f;
					this.enemy[5].dir = 2;
					this.enemy[5].enemyno = 8;
					// Six enemies were activated above, so both counters start at 6.
					this.player.stageenemy = 6;
					this.player.stageenemyd = 6;
				}
				else if (this.player.highstage >= 18)
				{
					// Runs for stage 1 only when highstage is 18 or more. If highstage is anywhere
					// from 2 to 17, neither stage 1 branch runs, so the stage has no active
					// enemies and stageenemy stays 0.
					for (int i = 0; i < 1; i++)
					{
						this.enemy[i].kind = 8;
						this.enemy[i].dir = 2;
						this.enemy[i].enemyno = 0;
						this.enemy[i].count = i * 10;
						this.enemy[i].state = 1;
						this.enemy[i].hp = 1000;
						this.enemy[i].ap = 50;
						this.enemy[i].dp = 40;
						this.enemy[i].shagamif = 7;
					}
					this.enemy[0].x = 352f;
					this.enemy[0].y = 192f;
					this.player.stageenemy = 1;
					this.player.stageenemyd = 1;
				}
			}
			else if (this.player.stage == 2)
			{
				// Stage 2 gives all four enemies the same stats. The highstage branch below
				// changes only positions, direction and enemyno, and adds a shagamif of 1 on
				// enemy[0] in the first layout.
				for (int i = 0; i < 4; i++)
				{
					this.enemy[i].kind = 1;
					this.enemy[i].dir = 2;
					this.enemy[i].count = i * 10;
					this.enemy[i].state = 1;
					this.enemy[i].hp = 22;
					this.enemy[i].ap = 6;
					this.enemy[i].dp = 0;
				}
				if (this.player.highstage <= this.player.stage)
				{
					// Enemy y values here are 288, 288, 256 and 320. The layout for a passed stage
					// places all four at y 192 instead.
					this.enemy[0].x = 352f;
					this.enemy[0].y = 288f;
					this.enemy[0].dir = 1;
					this.enemy[0].shagamif = 1;
					this.enemy[0].enemyno = 2;
					this.enemy[1].x = 480f;
					this.enemy[1].y = 288f;
					this.enemy[1].dir = 2;
					this.enemy[1].enemyno = 3;
					this.enemy[2].x = 384f;
					this.enemy[2].y = 256f;
					this.enemy[2].dir = 1;
					this.enemy[2].enemyno = 5;
					this.enemy[3].x = 448f;
					this.enemy[3].y = 320f;
					this.enemy[3].dir = 2;
					this.enemy[3].enemyno = 6;
				}
				else
				{
					this.enemy[0].x = 352f;
					this.enemy[0].y = 192f;
					this.enemy[0].dir = 1;
					this.enemy[0].enemyno = 2;
					this.enemy[1].x = 480f;
					this.enemy[1].y = 192f;
					this.enemy[1].dir = 2;
					this.enemy[1].enemyno = 3;
					this.enemy[2].x = 384f;
					this.enemy[2].y = 192f;
					this.enemy[2].dir = 1;
					this.enemy[2].enemyno = 5;
					this.enemy[3].x = 448f;
					this.enemy[3].y = 192f;
					this.enemy[3].dir = 2;
					this.enemy[3].enemyno = 6;
				}
				this.player.stageenemy = 4;
				this.player.stageenemyd = 4;
				// obj[0] is placed the same way whichever highstage branch ran.
				this.obj[0].state = 1;
				this.obj[0].kind = 2;
				this.obj[0].dir = 1;
				this.obj[0].x = 128f;
				this.obj[0].y = 256f;
			}
			else if (this.player.stage == 3)
			{
				// Enemies 1 to 3 keep dir 2 from this loop, because only enemy[0] is switched to
				// dir 1 in both layouts.
				for (int i = 0; i < 4; i++)
				{
					this.enemy[i].kind = 1;
					this.enemy[i].dir = 2;
					this.enemy[i].count = i * 10;
					this.enemy[i].state = 1;
					this.enemy[i].hp = 40;
					this.enemy[i].ap = 8;
					this.enemy[i].dp = 3;
				}
				if (this.player.highstage <= this.player.stage)
				{
					this.enemy[0].x = 288f;
					this.enemy[0].y = 320f;
					this.enemy[0].dir = 1;
					this.enemy[0].enemyno = 10;
					this.enemy[1].x = 352f;
					this.enemy[1].y = 288f;
					this.enemy[1].enemyno = 7;
					this.enemy[2].x = 352f;
					this.enemy[2].y = 352f;
					this.enemy[2].enemyno = 9;
					this.enemy[3].x = 384f;
					this.enemy[3].y = 320f;
					this.enemy[3].shagamif = 1;
					this.enemy[3].enemyno = 11;
					this.player.stageenemy = 4;
					this.player.stageenemyd = 4;
				}
				else
				{
					// Every y value is 64 below the first layout: 320 becomes 384, 288 becomes
					// 352, 352 becomes 416, and 320 becomes 384.
					this.enemy[0].x = 288f;
					this.enemy[0].y = 384f;
					this.enemy[0].dir = 1;
					this.enemy[0].enemyno = 10;
					this.enemy[1].x = 352f;
					this.enemy[1].y = 352f;
					this.enemy[1].enemyno = 7;
					this.enemy[2].x = 352f;
					this.enemy[2].y = 416f;
					this.enemy[2].enemyno = 9;
					this.enemy[3].x = 384f;
					this.enemy[3].y = 384f;
					this.enemy[3].shagamif = 1;
					this.enemy[3].enemyno = 11;
					this.player.stageenemy = 4;
					this.player.stageenemyd = 4;
				}
				this.obj[0].state = 1;
				this.obj[0].kind = 3;
				this.obj[0].dir = 1;
				this.obj[0].x = 192f;
				this.obj[0].y = 226f;
			}
			else if (this.player.stage == 4)
			{
				// Stage 4 always spawns a single kind 5 enemy with hp 1000 and shagamif 5, with no
				// highstage branch.
				for (int i = 0; i < 1; i++)
				{
					this.enemy[i].kind = 5;
					this.enemy[i].dir = 2;
					this.enemy[i].enemyno = 0;
					this.enemy[i].count = i * 10;
					this.enemy[i].state = 1;
					this.enemy[i].hp = 1000;
					this.enemy[i].ap = 50;
					this.enemy[i].dp = 40;
					this.enemy[i].shagamif = 5;
				}
				this.enemy[0].x = 320f;
				this.enemy[0].y = 192f;
				this.player.stageenemy = 1;
				this.player.stageenemyd = 1;
			}
			else if (this.player.stage == 5)
			{
				for (int i = 0; i < 3; i++)
				{
					this.enemy[i].kind = 2;
					this.enemy[i].dir = 2;
					this.enemy[i].count = i * 10;
					this.enemy[i].state = 1;
					this.enemy[i].hp = 50;
					this.enemy[i].ap = 10;
					this.enemy[i].dp = 4;
				}
				// The two layouts differ only in y, by 128: 224, 224 and 256 in the first become
				// 352, 352 and 384 in the second.
				if (this.player.highstage <= this.player.stage)
				{
					this.enemy[0].x = 256f;
					this.enemy[0].y = 224f;
					this.enemy[0].enemyno = 5;
					this.enemy[1].x = 352f;
					this.enemy[1].y = 224f;
					this.enemy[1].enemyno = 4;
					this.enemy[2].x = 320f;
					this.enemy[2].y = 256f;
					this.enemy[2].enemyno = 9;
				}
				else
				{
					this.enemy[0].x = 256f;
					this.enemy[0].y = 352f;
					this.enemy[0].enemyno = 5;
					this.enemy[1].x = 352f;
					this.enemy[1].y = 352f;
					this.enemy[1].enemyno = 4;
					this.enemy[2].x = 320f;
					this.enemy[2].y = 384f;
					this.enemy[2].enemyno = 9;
				}
				this.player.stageenemy = 3;
				this.player.stageenemyd = 3;
				this.obj[0].state = 1;
				this.obj[0].kind = 9;
				this.obj[0].dir = 1;
				this.obj[0].x = 160f;
				this.obj[0].y = 256f;
			}
			else if (this.player.stage == 18)
			{
				// Stage 18 spawns one kind 9 enemy with hp 1000000, and sets paturnf to 1 below.
				for (int i = 0; i < 1; i++)
				{
					this.enemy[i].kind = 9;
					this.enemy[i].dir = 2;
					this.enemy[i].count = i * 10;
					this.enemy[i].state = 1;
					this.enemy[i].hp = 1000000;
					this.enemy[i].ap = 10;
					this.enemy[i].dp = 10;
					this.enemy[i].itemf = 0;
				}
				this.enemy[0].x = 384f;
				this.enemy[0].y = 320f;
				this.enemy[0].enemyno = 0;
				this.enemy[0].paturnf = 1;
				this.player.stageenemy = 1;
				this.player.stageenemyd = 1;
				this.obj[0].state = 1;
				this.obj[0].kind = 5;
				this.obj[0].dir = 1;
				this.obj[0].x = 304f;
				this.obj[0].y = 352f;
			}
			// StatusInit is called only after every pool entry has been reset and placed.
			this.StatusInit();
		}

		/// <summary>
		/// Starts the asynchronous container open, then blocks the calling thread on its wait
		/// handle until it completes. EndOpenContainer then gives back the container, and the wait
		/// handle is closed before returning, so the caller receives a ready container or an
		/// exception.
		/// </summary>
		private static StorageContainer OpenContainer(StorageDevice storageDevice, string saveGameName)
		{
			IAsyncResult asyncResult = storageDevice.BeginOpenContainer(saveGameName, null, null);
			asyncResult.AsyncWaitHandle.WaitOne();
			StorageContainer container = storageDevice.EndOpenContainer(asyncResult);
			asyncResult.AsyncWaitHandle.Close();
			return container;
		}
		private void SaveGameData(StorageDevice device)
		{
			// Opens the container through this.storageDevice. The caller must dispose the returned
			// container, which this method does after writing.
			StorageContainer storageContainer = Game1.OpenContainer(this.storageDevice, "Dragonflamehighschool2Savedata");
			string fileName = "Dragonflamehighschool2Savedata.xml";


			System.IO.Stream stream;
			// nosavef is 1 when LoadGameData found no save, so OpenOrCreate creates the file.
			// Otherwise Truncate is used, which needs the file to exist and empties it before the
			// new XML is written.
			if (this.player.nosavef == 1)
			{
				stream = storageContainer.OpenFile(fileName, System.IO.FileMode.OpenOrCreate);
			}

			else
			{
				stream = storageContainer.OpenFile(fileName, System.IO.FileMode.Truncate, System.IO.FileAccess.Write);
			}
			System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(GameData));
			// Writes the whole gameData object, not the player fields, so progress must already be
			// copied into gameData before this call.
			xmlSerializer.Serialize(stream, this.gameData);
			// The stream is closed before the container is disposed, so the write is finished
			// while the container is still open.
			stream.Close();
			storageContainer.Dispose();
		}
		private void LoadGameData(StorageDevice device)
		{
			StorageContainer storageContainer = Game1.OpenContainer(this.storageDevice, "Dragonflamehighschool2Savedata");
			string fileName = "Dragonflamehighschool2Savedata.xml";
			// Each exit path disposes the container: this branch does it after setting defaults,
			// and the other after reading.
			if (!storageContainer.FileExists(fileName))
			{
				// Starting values are written to both the gameData maxima and the matching player
				// fields. For example, mhpmax and mhp both become 50, and highstagemax and
				// highstage both become 1.
				this.gameData.langmax = 0;
				this.gameData.highstagemax = 1;
				this.gameData.goldmax = 0;
				this.gameData.mhpmax = 50;
				this.gameData.apmax = 6;
				this.gameData.dpmax = 6;
				this.gameData.skill1max = 0;
				this.gameData.skill2max = 0;
				this.gameData.skill3max = 0;
				this.gameData.skill4max = 0;
				this.gameData.skill5max = 0;
				this.gameData.skill6max = 0;
				this.gameData.skill7max = 0;
				this.gameData.skill8max = 0;
				this.gameData.skill9max = 0;
				this.player.highstage = 1;
				this.player.lang = 0;
				this.player.gold = 0;
				this.player.mhp = 50;
				this.player.ap = 6;
				this.player.dp = 6;
				this.player.skill1 = 0;
				this.player.skill2 = 0;
				this.player.skill3 = 0;
				this.player.skill4 = 0;
				this.player.skill5 = 0;
				this.player.skill6 = 0;
				this.player.skill7 = 0;
				this.player.skill8 = 0;
				this.player.skill9 = 0;
				// Tells SaveGameData to create the file on the next save instead of truncating one
				// that does not exist.
				this.player.nosavef = 1;
				storageContainer.Dispose();
			}
			else
			{
				// Read access with OpenOrCreate; the FileExists check above means an existing file
				// is opened here.
				System.IO.Stream stream = storageContainer.OpenFile(fileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Read);
				System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(GameData));
				// Deserialize returns a new GameData that replaces the field. This branch sets no
				// player fields itself, unlike the missing-file branch.
				this.gameData = (GameData)xmlSerializer.Deserialize(stream);
				stream.Close();
				storageContainer.Dispose();
			}
		}
	}
}
