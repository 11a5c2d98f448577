/*
 * Holds two shop slot components. ShopIAPSlotController shows a real-money store product and hands
 * the purchase to the Soomla store. ShopSlotController sells goods for the in-game balance that
 * PlayerCaps reads and writes. Its mode is fixed at Init: a single ItemBase when no ShopItem is
 * passed, or a ShopItem bundle otherwise. A successful purchase deducts the balance and puts items
 * in the inventory or drops them in the world. It then saves to a slot when one is available,
 * refreshes the shop balance and logs an analytics event.
 */
using UnityEngine;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using System.Xml.Serialization;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Menu;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Controllers;

public class ShopIAPSlotController : MonoBehaviour
{
    public UILabel NameLabel;
    public UILabel PriceLabel;
    public GameObject BuyButton;

    private string _itemId;

    /// <summary>
    /// Stores the product id before GetPrice runs, because GetPrice looks the product up by that
    /// id.
    /// </summary>
    public void Init(string itemId, string name)
    {
        _itemId = itemId;
        NameLabel.text = name;
        GetPrice();
        UIEventListener.Get(BuyButton).onClick += BuyClicked;
    }

    // Получение цены
    private void GetPrice()
    {
        // The product must be a market purchase, because its purchase type is cast to
        // PurchaseWithMarket.
        var pItem = Soomla.Store.StoreInfo.GetPurchasableItemWithProductId(_itemId);
        var marketItem = ((Soomla.Store.PurchaseWithMarket)pItem.PurchaseType).MarketItem;
        // With no market price string, the raw price is shown with one or two decimals: 2 gives
        // "2.0 $" and 0.99 gives "0.99 $".
        if (string.IsNullOrEmpty(marketItem.MarketPriceAndCurrency))
            PriceLabel.text = marketItem.Price.ToString("0.0#") + " $";
        else
            PriceLabel.text = marketItem.MarketPriceAndCurrency;
    }

    // Вызывается при покупке чего либо
    public void BuyClicked(GameObject go)
    {
        Soomla.Store.SoomlaStore.BuyMarketItem(_itemId, "completed");
    }
}
namespace Assets.Scripts.UI.Craft
{
    public class ShopSlotController : MonoBehaviour
    {
        public UISprite IconSprite;
        public UILabel NameLabel;
        public UILabel DescriptionLabel;
        public UILabel PriceLabel;
        public GameObject BuyButton;
        public GameObject BuyAndUseButton;

        private ItemBase _item;
        private PlayerViewController _playerVC;
        private UiIngameShopView _shopView;
        private Models.Items.ShopItems.ShopItem _shopItem;

        /// <summary>
        /// A null shopItem selects item mode, which takes icon, text and price from item; otherwise
        /// the bundle's own icon, text and price are used.
        /// </summary>
        public void Init(ItemBase item, PlayerViewController playerVC, UiIngameShopView shopView, Models.Items.ShopItems.ShopItem shopItem = null)
        {
            _playerVC = playerVC;
            _item = item;
            _shopView = shopView;
            _shopItem = shopItem;

            if(_shopItem == null)
                InitByItem();
            else
                InitByShopItem();
            
            UIEventListener.Get(BuyButton).onClick += BuyClicked;
            UIEventListener.Get(BuyAndUseButton).onClick += BuyAndUseClicked;
        }

        private void InitByItem()
        {
            IconSprite.spriteName = _item.IconSprite;
            IconSprite.MakePixelPerfect();

            NameLabel.text = Localization.Get(_item.LocalizedName);
            DescriptionLabel.text = Localization.Get(_item.Description);

            PriceLabel.text = _item.ShopPrice.ToString();

            BuyAndUseButton.SetActive(_item.Usable);
        }

        private void InitByShopItem()
        {
            IconSprite.spriteName = _shopItem.IconSprite;
            IconSprite.MakePixelPerfect();

            NameLabel.text = Localization.Get(_shopItem.Name);
            DescriptionLabel.text = Localization.Get(_shopItem.Description);

            PriceLabel.text = _shopItem.Price.ToString();
        
            // Bundles cannot be bought and used at once. Hiding the button keeps BuyAndUseClicked,
            // which reads _item, from being reached in bundle mode.
            BuyAndUseButton.SetActive(false);
        }

        private void BuyItem()
        {
            if (PayPrice())
            {
                var itemToAdd = Models.FactoryManager.ItemHolderFactory.GetItem(_item.Name, 1);
                // Fluid cans bought here arrive full, whatever amount the factory gave them.
                if (itemToAdd.Item is Models.Items.Common.FluidCanItem)
                {
                    var fluidCan = itemToAdd.Item as Models.Items.Common.FluidCanItem;
                    fluidCan.FluidAmount = fluidCan.MaxFluidAmount;
                }

                // If the inventory cannot take the item, it is dropped into the world instead.
                if (!_playerVC.Inventory.Add(itemToAdd))
                    _playerVC.Interface.EquipmentPanel.DropPlace.CreateWorldObject(itemToAdd);

                _playerVC.Interface.InventoryPanel.Refresh();

                var saveLoadManager = _playerVC.GameManager.SaveLoadManager;

                // A negative result means no slot is available and saving is skipped; PayPrice has
                // already written the new balance.
                var slot = saveLoadManager.GetCurrentOrFreeSaveSlot();
                if (slot >= 0)
                {
                    _playerVC.GameManager.SaveLoadManager.SaveProgress(slot, false);
                }

                _shopView.RefreshBalance();

                _playerVC.GameManager.Analytics.LogEvent("Buy", _item.Name, _item.Name, 1);
            }
        }

        private void BuyShopItem()
        {
            if (PayPriceShopItem())
            {
                // Each entry pairs an item with its amount. When the inventory refuses an entry, a
                // fresh holder with the same amount is built for the dropped world object.
                foreach (var item in _shopItem.Items)
                {
                    if (!_playerVC.Inventory.Add(Models.FactoryManager.ItemHolderFactory.GetItem(item.Key.Name, item.Value)))
                        _playerVC.Interface.EquipmentPanel.DropPlace.CreateWorldObject(Models.FactoryManager.ItemHolderFactory.GetItem(item.Key.Name, item.Value));
                }
            
                _playerVC.Interface.InventoryPanel.Refresh();

                var saveLoadManager = _playerVC.GameManager.SaveLoadManager;

                var slot = saveLoadManager.GetCurrentOrFreeSaveSlot();
                if (slot >= 0)
                {
                    _playerVC.GameManager.SaveLoadManager.SaveProgress(slot, false);
                }

                _shopView.RefreshBalance();

                _playerVC.GameManager.Analytics.LogEvent("Buy", _shopItem.Name, _shopItem.Name, 1);
            }
        }

        public void BuyClicked(GameObject go)
        {
            if(_shopItem == null)
                BuyItem();
            else
                BuyShopItem();
        }

        /// <summary>
        /// Pays the single-item price and passes a fresh one-count holder straight to UseItem
        /// instead of adding it to the inventory here.
        /// </summary>
        public void BuyAndUseClicked(GameObject go)
        {
            if (PayPrice())
            {
                _playerVC.UseItem(Models.FactoryManager.ItemHolderFactory.GetItem(_item.Name, 1));

                var saveLoadManager = _playerVC.GameManager.SaveLoadManager;

                var slot = saveLoadManager.GetCurrentOrFreeSaveSlot();
                if (slot >= 0)
                {
                    _playerVC.GameManager.SaveLoadManager.SaveProgress(slot, false);
                }

                _shopView.RefreshBalance();

                _playerVC.GameManager.Analytics.LogEvent("Buy and use", _item.Name, _item.Name, 1);
            }
        }

        /// <summary>
        /// Deducts ShopPrice only when the balance covers it, equality included. With a balance of
        /// 100, a price of 30 writes 70 and returns true; a price of 120 writes nothing and returns
        /// false.
        /// </summary>
        private bool PayPrice()
        {
            var currentBalance = PlayerCaps.GetCaps();

            if (_item.ShopPrice <= currentBalance)
            {
                currentBalance -= _item.ShopPrice;
                PlayerCaps.WriteCaps(currentBalance);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the same check and deduction as PayPrice, but with the bundle's Price.
        /// </summary>
        private bool PayPriceShopItem()
        {
            var currentBalance = PlayerCaps.GetCaps();

            if (_shopItem.Price <= currentBalance)
            {
                currentBalance -= _shopItem.Price;
                PlayerCaps.WriteCaps(currentBalance);
                return true;
            }

            return false;
        }
    }
}
