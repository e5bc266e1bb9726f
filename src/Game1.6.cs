using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;

namespace Dragonflamehighschool2
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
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
        }
    }
}
