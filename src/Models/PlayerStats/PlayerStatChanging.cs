/*
 * A stat that changes by signed amounts, with clamping to its bounds and a result code, and that
 * drains over time at BaseChangeSpeed.
 */
using UnityEngine;

namespace Assets.Scripts.Models.PlayerStats
{
    public class PlayerStatChanging : PlayerStatBase
    {
        public float BaseChangeSpeed;

        public PlayerStatChanging()
        {

        }

        /// <summary>
        /// Returns -1 after clamping to MinValue, 1 after clamping to MaxValue, and 0 otherwise;
        /// for example, value 5 with min 0 and a change of -8 ends at 0 and returns -1.
        /// </summary>
        public int UpdateStat(float changeAmount)
        {
            CurrentValue += changeAmount;
            if (CurrentValue < MinValue)
            {
                CurrentValue = MinValue;
                return -1;
            }
            else if (CurrentValue > MaxValue)
            {
                CurrentValue = MaxValue;
                return 1;
            }
            return 0;
        }

        public void UpdateStatTimed(float deltaTime)
        {
            // Draining uses zero as its floor rather than MinValue, and one step may overshoot
            // below zero until the next call sets the value to 0.
            if (CurrentValue > 0)
            {
                CurrentValue -= deltaTime * BaseChangeSpeed;
            }
            else
            {
                CurrentValue = 0;
            }
        }
    }
}
