using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.Menu
{
    /// <summary>
    /// Shown when the player collapses with no energy left. While the player sleeps nothing else
    /// raises energy, so this view restores it at the rate that offline time gives (100 per hour,
    /// as in PlayerViewController.RefreshPlayerEnergy). The player wakes by itself once energy is
    /// back above its waking level, and the view then closes.
    /// </summary>
    public class FellAsleepPanel : UIView
    {
        private const float EnergyRestoredPerSecond = 100f / 3600f;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            Hideable = false;
        }

        /// <summary>
        /// Energy is clamped at its maximum by UpdateStat. For example, waking at energy above 5
        /// takes a little over 3 minutes from 0.
        /// </summary>
        private void Update()
        {
            if (!IsShowing)
            {
                return;
            }

            var player = GameManager.Player;
            if (player.IsSleeping)
            {
                player.PlayerStatsManager.Energy.UpdateStat(Time.deltaTime * EnergyRestoredPerSecond);
            }
            else
            {
                Hide();
            }
        }
    }
}
