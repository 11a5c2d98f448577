/*
 * Rolls a loot container's contents at Init. SetReward fills InitialItems with water, canned fish
 * and a tier of extras; the tier is chosen from the in-game day count and the extras are scaled by
 * the player's Luck. SpawnGas then adds a gasoline can whose fill range rises with the same tier,
 * and the box is made unmoveable. SetReward must run first, since it sets the tier and luck factor
 * that the later steps read.
 */
namespace Assets.Scripts.Models
{
    public class LootInventoryBox : InventoryBox
    {
        #region Public Methods

        public override void Init(Controllers.GameManager gameManager)
        {
            // SetReward reads _gameManager, so it follows base.Init.
            base.Init(gameManager);
            SetReward();
            SpawnInventory(true);
            SpawnGas();
            Unmoveable = true;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Fill fractions per tier: 0 gives 0–30% of capacity, 1 gives 10–40%, 2 gives 40–60%, 3
        /// gives 50–80%, 4 gives 50–100% and 5 gives 80–100%. With MaxFluidAmount 10, tier 2 yields
        /// 4 to 6.
        /// </summary>
        private void SpawnGas()
        {
            var item = FactoryManager.ItemHolderFactory.GetItem("GasolineCanMedium");
            var gas = item.Item as Items.Common.FluidCanItem;

            if (_rewardType == 0)
            {
                gas.FluidAmount = UnityEngine.Random.Range(
                    0,
                    gas.MaxFluidAmount * 0.3f);
            }
            if (_rewardType == 1)
            {
                gas.FluidAmount = UnityEngine.Random.Range(
                    gas.MaxFluidAmount * 0.1f,
                    gas.MaxFluidAmount * 0.4f);
            }
            if (_rewardType == 2)
            {
                gas.FluidAmount = UnityEngine.Random.Range(
                    gas.MaxFluidAmount * 0.4f,
                    gas.MaxFluidAmount * 0.6f);
            }
            if (_rewardType == 3)
            {
                gas.FluidAmount = UnityEngine.Random.Range(
                    gas.MaxFluidAmount * 0.5f,
                    gas.MaxFluidAmount * 0.8f);
            }
            if (_rewardType == 4)
            {
                gas.FluidAmount = UnityEngine.Random.Range(
                    gas.MaxFluidAmount * 0.5f,
                    gas.MaxFluidAmount);
            }
            if (_rewardType == 5)
            {
                gas.FluidAmount = UnityEngine.Random.Range(
                    gas.MaxFluidAmount * 0.8f,
                    gas.MaxFluidAmount);
            }
            _inventory.Add(item);
        }

        private void SetReward()
        {
            MaxSlots = 8;

            InitialItems = new System.Collections.Generic.Dictionary<string, int>();
            // Integer Random.Range excludes its maximum, so each of these is 1 or 2, with no luck
            // scaling.
            InitialItems["Bottled Water"] = UnityEngine.Random.Range(1, 3);
            InitialItems["Fish Canned Food"] = UnityEngine.Random.Range(1, 3);

            // A Luck progress of 0 gives a factor of 1 and 0.5 gives 2, which doubles both bounds
            // in every AddItem call.
            _luckCoeff = 1f + _gameManager.Player.PlayerStatsManager.UpgradableStats["Luck"].GetProgressToMax() * 2f;

            // Days capped at 6 serve as the exclusive maximum, so day 1 always gives tier 0 and
            // day 6 onward gives 0–5.
            var days = _gameManager.SaveLoadManager.GetIngameDays();
            if (days > 6)
                days = 6;
            _rewardType = UnityEngine.Random.Range(0, days);

            if (_rewardType == 0)
            {
                AddItem("Stone Hatchet", 0, 1);
                AddItem("ColtAmmo", 0, 12);
            }
            if (_rewardType == 1)
            {
                AddItem("Metal Hatchet", 0, 1);
                AddItem("ColtAmmo", 0, 8);
            }
            if (_rewardType == 2)
            {
                AddItem("Wood Plank", 0, 6);
                AddItem("GlassFragment", 0, 11);
            }
            if (_rewardType == 3)
            {
                AddItem("Wood Plank", 5, 16);
                AddItem("GlassFragment", 4, 18);
            }
            if (_rewardType == 4)
            {
                AddItem("Wood Plank", 5, 16);
                AddItem("GlassFragment", 4, 18);
                AddItem("GunPowder", 12, 16);
                AddItem("Glass Window Wall", 0, 1);
            }
            if (_rewardType == 5)
            {
                AddItem("Wood Plank", 5, 16);
                AddItem("GlassFragment", 4, 18);
                AddItem("MetalFragment", 12, 16);
                AddItem("Bed", 0, 1);
            }

            Name = "Loot";
        }

        /// <summary>
        /// Scales both bounds by _luckCoeff and rounds up: ColtAmmo 0–12 at a factor of 1.5 rolls
        /// 0–18, and a roll of 7.2 becomes 8. An existing key is overwritten.
        /// </summary>
        private void AddItem(string itemId, int minAmount, int maxAmount)
        {
            InitialItems[itemId] = UnityEngine.Mathf.CeilToInt(
                UnityEngine.Random.Range(minAmount * _luckCoeff, maxAmount * _luckCoeff));
        }

        #endregion Private Methods

        #region Private Fields

        private float _luckCoeff = 0;
        private int _rewardType = 0;

        #endregion Private Fields
    }
}
