/*
 * Runs one timed craft at a time for the player. Craft checks the recipe against the inventory,
 * then a coroutine takes the resources, records the craft on the player, waits the scaled craft
 * time and clears the record. ConditionCraft resumes a craft already recorded on the player and
 * waits only the remaining seconds, without taking resources again. Both coroutines raise
 * StartCraftAction before the wait and EndCraftAction after it, which is how the panel and slots
 * learn of a craft. Init must run before anything else. The price and time coefficients come from
 * the player's Craft and Agility stats through UpdateCoeffs.
 */
using System;
using System.Collections;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.Craft
{
    public class CraftController : MonoBehaviour
    {
        public UISprite CraftingProgressItem;
        /// <summary>
        /// Raised with the item and amount before the wait starts; CraftPanel and every
        /// CraftSlotController subscribe to both events.
        /// </summary>
        public Action<ItemBase, int> StartCraftAction;
        public Action<ItemBase, int> EndCraftAction;

        /// <summary>
        /// Set only while a craft coroutine is waiting; Update draws progress only when it is
        /// non-null.
        /// </summary>
        private ItemBase CurrentCraftItem { get; set; }

        private GameManager _gameManager;

        /// <summary>
        /// Multipliers set by UpdateCoeffs; a value of 1 means the stats give no bonus.
        /// </summary>
        private float _craftTimeCoeff = 1;
        private float _craftPriceCoeff = 1;

        /// <summary>
        /// Every other path reads the player through _gameManager, so this must be called first; it
        /// also hides the progress sprite and computes the coefficients.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            CraftingProgressItem.enabled = false;
            UpdateCoeffs();
        }

        public void Craft(ItemBase item, int amountItems)
        {
            // CheckCraft refuses when another craft is recorded on the player or a resource falls
            // short, so nothing is activated or consumed.
            if (!CheckCraft(item, amountItems))
            {
                return;
            }

            // Coroutines cannot start on an inactive GameObject, so the object is activated here
            // and deactivated again when the craft ends.
            gameObject.SetActive(true);
            StartCoroutine(StartCraft(item, amountItems));
        }

        private IEnumerator StartCraft(ItemBase item, int amountItems)
        {
            CraftingProgressItem.fillAmount = 0;
            CraftingProgressItem.enabled = true;
            CurrentCraftItem = item;
            GetComponent<Animation>().Play("CraftProgress");
            // Recording item, start time and amount on the player lets CheckCraft block a second
            // craft and lets CraftPanel.SetCraftCondition resume this one later.
            _gameManager.Player.CurrentCraftItem = item.Name;
            _gameManager.Player.StartCraftTime = DateTime.Now;
            _gameManager.Player.currentCraftItemAmount = amountItems;

            foreach (var recipeResource in item.Recipe)
            {
                // The cost per resource is scaled and rounded up. Example: 3 per item, 2 items and
                // price coeff 0.75 give CeilToInt(4.5) = 5.
                var amountNeeded = Mathf.CeilToInt(recipeResource.Value*amountItems*_craftPriceCoeff);
                // Main slots are drained first, in slot order; each stack with a matching name
                // gives up to what is still needed, so several partial stacks can cover one cost.
                foreach (var holder in _gameManager.Player.Inventory.Slots)
                {
                    if (holder != null && holder.Item.Name == recipeResource.Key.Name)
                    {
                        var amountTaken = Mathf.Min(holder.Amount, amountNeeded);
                        holder.ChangeAmount(-amountTaken);
                        amountNeeded -= amountTaken;
                    }
                }

                // Quick slots are searched only when the main slots did not cover the full amount.
                if (amountNeeded != 0)
                {
                    foreach (var holder in _gameManager.Player.Inventory.QuickSlots)
                    {
                        if (holder != null && holder.Item.Name == recipeResource.Key.Name)
                        {
                            var amountTaken = Mathf.Min(holder.Amount, amountNeeded);
                            holder.ChangeAmount(-amountTaken);
                            amountNeeded -= amountTaken;
                        }
                    }
                }
            }

            _gameManager.Player.Inventory.NeedsRefresh = true;
            _gameManager.Player.Interface.QuickslotsPanel.Refresh();

            if (StartCraftAction != null)
            {
                StartCraftAction(item, amountItems);
            }

            // Wait is CraftTime × amount × time coeff. Example: 10 s, 2 items and coeff 0.5 wait
            // 10 s.
            yield return new WaitForSeconds(item.CraftTime * amountItems * _craftTimeCoeff);

            item.CurrentDurability = item.Durability;
            // Clearing the player's record releases the lock that CheckCraft tests.
            _gameManager.Player.CurrentCraftItem = string.Empty;
            _gameManager.Player.currentCraftItemAmount = 1;

            if (item.Name == "Wood Plank")
                _gameManager.Achievements.IncrementAchievement(AchievementType.Workman, amountItems);
            else if (item.Name == "Well")
                _gameManager.Achievements.UnlockAchievement(AchievementType.Watermage);

            if (EndCraftAction != null)
            {
                EndCraftAction(item, amountItems);
            }

            CurrentCraftItem = null;
            gameObject.SetActive(false);
            CraftingProgressItem.enabled = false;
            GetComponent<Animation>().Stop("CraftProgress");
        }

        /// <summary>
        /// Resumes a craft whose record already exists. time is seconds per item and passedTime is
        /// the seconds already spent; no resources are taken.
        /// </summary>
        public void ConditionCraft(ItemBase item, int time, int amountItems, int passedTime = 0)
        {
            UpdateCoeffs();
            gameObject.SetActive(true);
            StartCoroutine(ConditionCraftPrivate(item, time, amountItems, passedTime));
        }

        private IEnumerator ConditionCraftPrivate(ItemBase item, int time, int amountItems, int passedTime = 0)
        {
            CurrentCraftItem = item;
            CraftingProgressItem.fillAmount = 0;
            CraftingProgressItem.enabled = true;
            if (StartCraftAction != null)
            {
                StartCraftAction(item, amountItems);
            }
            
            // Remaining wait. Example: time 10, 3 items and 12 s passed give 30 − 12 = 18 s.
            yield return new WaitForSeconds(time * amountItems - passedTime);
            item.CurrentDurability = item.Durability;
            _gameManager.Player.CurrentCraftItem = string.Empty;
            _gameManager.Player.currentCraftItemAmount = 0;
            
            CurrentCraftItem = null;
            gameObject.SetActive(false);
            CraftingProgressItem.enabled = false;
            GetComponent<Animation>().Stop("CraftProgress");
            if (item.Name == "Wood Plank")
                _gameManager.Achievements.IncrementAchievement(AchievementType.Workman, amountItems);
            else if (item.Name == "Well")
                _gameManager.Achievements.UnlockAchievement(AchievementType.Watermage);

            if (EndCraftAction != null)
            {
                EndCraftAction(item, amountItems);
            }
        }

        /// <summary>
        /// True only when no craft is recorded on the player and every recipe entry has enough of
        /// its resource type after price scaling; a null or empty recipe always gives false.
        /// </summary>
        public virtual bool CheckCraft(ItemBase item, int amountItems)
        {
            if (!string.IsNullOrEmpty(_gameManager.Player.CurrentCraftItem))
                return false;

            UpdateCoeffs();
            var count = 0;
            if (item.Recipe != null && item.Recipe.Count > 0)
            {
                foreach (var recipeResource in item.Recipe)
                {
                    var amountResource = _gameManager.Player.Inventory.GetAmountResourceByType(recipeResource.Key.GetType());
                    if (amountResource >= Mathf.CeilToInt(recipeResource.Value * amountItems * _craftPriceCoeff))
                    {
                        count++;
                    }
                }

                // count holds the entries that passed, so one short resource makes it smaller than
                // Recipe.Count.
                return count == item.Recipe.Count;
            }

            return false;
        }

        private void UpdateCoeffs()
        {
            // Each stat's progress lowers the costs. Example: Craft at 0.5 and Agility at 0 give
            // price 0.75 and time 0.75; with both at 1, price is 0.5 and time 0.25.
            _craftPriceCoeff = 1 - 0.5f * _gameManager.Player.PlayerStatsManager.UpgradableStats["Craft"].GetProgressToMax();
            _craftTimeCoeff = 1 - 0.25f * _gameManager.Player.PlayerStatsManager.UpgradableStats["Agility"].GetProgressToMax() - 0.5f * _gameManager.Player.PlayerStatsManager.UpgradableStats["Craft"].GetProgressToMax();
        }

        private void Update()
        {
            // The start time and amount come from the player's record, which StartCraft fills in.
            if (CurrentCraftItem != null)
            {
                var timeElapsed = DateTime.Now - _gameManager.Player.StartCraftTime;
                // Fraction from the wall clock. Example: CraftTime 10, 2 items, time coeff 0.5 and
                // 5000 ms elapsed give 0.5. Clamped so a changed clock or an overrun stays within 0..1.
                var progress = (float)timeElapsed.TotalMilliseconds/(CurrentCraftItem.CraftTime*_gameManager.Player.currentCraftItemAmount*_craftTimeCoeff*1000);
                if (progress > 1)
                {
                    progress = 1;
                }
                else if (progress < 0)
                {
                    progress = 0;
                }

                CraftingProgressItem.fillAmount = progress;
            }
        }
    }
}
