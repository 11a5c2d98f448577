/*
 * Drives one slot of the craft list. It shows an item's icon, name, description and recipe, keeps
 * a chosen amount, and asks the HUD's craft controller to craft when the slot is clicked. Init
 * must run first: it fills the labels and subscribes to the controller's start and end events,
 * which show or hide this slot's progress overlay when the event names its item. Every frame,
 * Update recomputes the countdown from the player's craft record. UpdateView colors recipe lines
 * by comparing owned amounts with the cost for the current amount.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.UI.Craft
{
    public class CraftSlotController : MonoBehaviour
    {
        public UISprite IconSprite;
        public UILabel NameLabel;
        public UILabel DescriptionLabel;
        public List<UILabel> RecipeLabels;

        public UISprite CraftProgressSprite;
        public UILabel CraftProgressLabel;
        public Color PositiveColor;
        public Color NegativeColor;
        public Color PositiveEffectColor;
        public Color NegativeEffectColor;

        public UILabel AmountLabel;
        public GameObject PlusButton;
        public GameObject MinusButton;

        private ItemBase _item;
        private GameManager _gameManager;

        /// <summary>
        /// Number of items to craft at once; it starts at 1 and the minus button never takes it
        /// below 1.
        /// </summary>
        private int _amount;

        public void Init(ItemBase item, GameManager gameManager)
        {
            _gameManager = gameManager;
            _item = item;
            _amount = 1;
            AmountLabel.text = _amount.ToString();

            IconSprite.spriteName = _item.IconSprite;
            NameLabel.text = Localization.Get(_item.LocalizedName);
            DescriptionLabel.text = Localization.Get(_item.Description);
            UpdateView();

            CraftProgressSprite.enabled = false;
            CraftProgressLabel.enabled = false;

            var playerInterface = _gameManager.Player.Interface;
            playerInterface.MainHud.CraftController.StartCraftAction += StartCraftAction;
            playerInterface.MainHud.CraftController.EndCraftAction += EndCraftAction;

            UIEventListener.Get(PlusButton).onClick += OnPlusButtonClick;
            UIEventListener.Get(MinusButton).onClick += OnMinusButtonClick;
            UIEventListener.Get(gameObject).onClick += Clicked;
        }

        private void OnPlusButtonClick(GameObject go)
        {
            _amount++;
            AmountLabel.text = _amount.ToString();
            UpdateView();
        }

        private void OnMinusButtonClick(GameObject go)
        {
            if (_amount > 1)
            {
                _amount--;
                AmountLabel.text = _amount.ToString();
                UpdateView();
            }
        }

        private void EndCraftAction(ItemBase itemBase, int amount)
        {
            // Matching is by name, so every slot whose item has this name reacts.
            if(itemBase.Name == _item.Name)
            {
                CraftProgressSprite.enabled = false;
                CraftProgressLabel.enabled = false;
            }
        }

        private void StartCraftAction(ItemBase itemBase, int amount)
        {
            if(itemBase.Name == _item.Name)
            {
                CraftProgressSprite.enabled = true;
                CraftProgressLabel.enabled = true;
            }
        }

        public void Clicked(GameObject go)
        {
            // The controller checks resources and whether a craft is already running, so a click
            // can do nothing.
            _gameManager.Player.Interface.MainHud.CraftController.Craft(_item, _amount);
        }

        /// <summary>
        /// Runs only for the slot whose item name matches the player's craft record. The fill falls
        /// from 1 to 0, and the label shows total seconds minus whole elapsed seconds. Example:
        /// CraftTime 30, 2 items and 15 s elapsed give a fill of 0.75 and 45 s left.
        /// </summary>
        private void UpdateProgress()
        {
            if (!string.IsNullOrEmpty(_gameManager.Player.CurrentCraftItem) && _gameManager.Player.CurrentCraftItem == _item.Name)
            {
                var timeElapsed = DateTime.Now - _gameManager.Player.StartCraftTime;
                var percent = (float)timeElapsed.TotalMilliseconds / (_item.CraftTime * _gameManager.Player.currentCraftItemAmount * 1000);
                if (percent > 1)
                {
                    percent = 1;
                }
                else if (percent < 0)
                {
                    percent = 0;
                }

                CraftProgressSprite.fillAmount = 1 - percent;
                CraftProgressLabel.text = GetTime(_item.CraftTime * _gameManager.Player.currentCraftItemAmount - (int)timeElapsed.TotalSeconds);
            }
        }

        /// <summary>
        /// Uses HH:MM:SS when an hour or more remains, MM:SS when minutes remain, and otherwise SS.
        /// Example: 3725 gives 01:02:05, 125 gives 02:05 and 45 gives 45.
        /// </summary>
        private string GetTime(int seconds)
        {
            if (seconds / 3600 > 0)
                return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, (seconds / 60) % 60, seconds % 60);
            if ((seconds / 60) % 60 > 0)
                return string.Format("{0:00}:{1:00}", (seconds / 60) % 60, seconds % 60);
            return string.Format("{0:00}", seconds % 60);
        }

        /// <summary>
        /// Recipe entries fill the labels in order, showing per-item value × _amount and the owned
        /// amount. A line turns negative when the owned amount is below that cost. RecipeLabels
        /// needs at least as many entries as the recipe; unused labels are blanked, and all labels
        /// are blanked when there is no recipe.
        /// </summary>
        public void UpdateView()
        {
            if (_item.Recipe != null && _item.Recipe.Count > 0)
            {
                var count = 0;
                foreach (var recipeResource in _item.Recipe)
                {
                    var ownedAmount = _gameManager.Player.Inventory.GetAmountResourceByType(recipeResource.Key.GetType());
                    RecipeLabels[count].text = Localization.Get(recipeResource.Key.LocalizedName) + " " + recipeResource.Value * _amount +
                                               " (" + (ownedAmount) + ")";
                    RecipeLabels[count].color = (ownedAmount) < recipeResource.Value * _amount
                        ? NegativeColor
                        : PositiveColor;
                    RecipeLabels[count].effectColor = (ownedAmount) < recipeResource.Value * _amount
                        ? NegativeEffectColor
                        : PositiveEffectColor;

                    count++;
                }

                for (int i = count; i < RecipeLabels.Count; i++)
                {
                    RecipeLabels[i].text = string.Empty;
                }
            }
            else
            {
                foreach (UILabel label in RecipeLabels)
                {
                    label.text = string.Empty;
                }
            }
        }

        private void Update()
        {
            UpdateProgress();
        }
    }
}
