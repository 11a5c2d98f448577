/*
 * Shows the player's upgradable stats in a window that can be closed. Init builds one view per
 * stat in a grid, and each Show refreshes every view before the base class shows the window. Init
 * must run before Show, because the view list is created only in InitStats.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.PlayerStats;
using UnityEngine;

namespace Assets.Scripts.UI.Menu
{
    public class UiCharacterStatsPanel : UIView
    {
        public GameObject StatsCategoryButton;
        public UIGrid StatsGridPlacer;
        public GameObject StatItemPrefab;
        public GameObject CloseWindowButton;

        private List<UpgradableStatView> _statViews;
        
        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);

            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
            Hideable = true;

            CenterSideSingle = true;
            LeftSideSingle = true;
            RightSideSingle = true;

            InitStats();
        }

        public override bool Show()
        {
            UpdateStats();
            return base.Show();
        }

        private void InitStats()
        {
            _statViews = new List<UpgradableStatView>();
            var playerUpgradableStats = GameManager.Player.PlayerStatsManager.UpgradableStats;
            foreach (var statKvp in playerUpgradableStats)
            {
                GameObject statItem = Instantiate(StatItemPrefab);
                // Assigning the parent keeps the world scale and changes the local scale, so the
                // local scale is reset to one to make the item take the grid's scale.
                statItem.transform.parent = StatsGridPlacer.transform;
                statItem.transform.localScale = Vector3.one;
                var statView = statItem.GetComponent<UpgradableStatView>();
                statView.Initialize(statKvp.Value);
                _statViews.Add(statView);
            }
            // Lays out the grid once, after every item has been added.
            StatsGridPlacer.Reposition();
        }

        private void UpdateStats()
        {
            foreach (var statView in _statViews)
            {
                statView.UpdateView();
            }
        }


        private void OnCloseClicked(GameObject go)
        {
            Hide();
        }
    }
}
