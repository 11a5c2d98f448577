/*
 * A levelled stat: points add up in CurrentValue, and each MaxOnLevels entry is the threshold for
 * its level.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.PlayerStats
{
    public class PlayerStatUpgradable : PlayerStatBase
    {
        public int CurrentLevel;

        public List<float> MaxOnLevels;

        public PlayerStatUpgradable()
        {
            
        }

        /// <summary>
        /// Keeps a reference to the given list; it must be called before AddPoints or either
        /// progress method.
        /// </summary>
        public void AddLevels(List<float> levelsMax)
        {
            MaxOnLevels = levelsMax;
        }

        /// <summary>
        /// Crossing the current threshold raises the level by one per call, however many thresholds
        /// are passed. At the last level, the value is capped at that level's threshold. With
        /// thresholds [10, 30], a value of 8 plus 5 gives 13, which moves the stat to level 1.
        /// </summary>
        public void AddPoints(float points)
        {
            CurrentValue += points;
            if (CurrentValue >= MaxOnLevels[CurrentLevel])
            {
                if (MaxOnLevels.Count > CurrentLevel + 1)
                {
                    CurrentLevel++;
                }
                else
                {
                    CurrentValue = MaxOnLevels[CurrentLevel];
                }
            }
        }

        /// <summary>
        /// CurrentValue keeps adding up across levels, so this is its fraction of the final
        /// threshold.
        /// </summary>
        public float GetProgressToMax()
        {
            return CurrentValue / MaxOnLevels[MaxOnLevels.Count - 1];
        }
        public float GetProgressToCurrentLevel()
        {
            return CurrentValue / MaxOnLevels[CurrentLevel];
        }
    }

    
}
