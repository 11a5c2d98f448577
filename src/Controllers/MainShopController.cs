using System;
using System.Globalization;
using Assets.Scripts.Models;
using Soomla.Store;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// Loads the store catalogue and credits the caps of the money packs the player has paid for.
    /// GameManager adds it to its own object, so it lives as long as the game.
    /// </summary>
    public class MainShopController : MonoBehaviour
    {
        /// <summary>
        /// Invoked after a paid purchase has changed the caps balance.
        /// </summary>
        public Action OnChangeCapsAction;

        private GameManager _gameManager;
        private OceanIsHomeAssets _storeAssets;

        /// <summary>
        /// Whether a cheat or tamper tool was found. There is none to detect on this platform, so
        /// the money packs are always offered.
        /// </summary>
        public bool HasHackTools
        {
            get { return false; }
        }

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _storeAssets = new OceanIsHomeAssets();

            SoomlaStore.Initialize(_storeAssets);

            // Removed first, so a second Init does not credit a purchase twice.
            StoreEvents.OnMarketPurchase -= OnMarketPurchase;
            StoreEvents.OnMarketPurchase += OnMarketPurchase;
        }

        private void OnDestroy()
        {
            StoreEvents.OnMarketPurchase -= OnMarketPurchase;
        }

        /// <summary>
        /// A paid market purchase. Only the money packs of the catalogue add caps.
        /// </summary>
        private void OnMarketPurchase(PurchasableVirtualItem item, string payload)
        {
            long packCaps;
            if (!TryGetPackCaps(item, out packCaps))
            {
                Debug.LogWarning("Purchase of an item that is not a money pack: " + item.ItemId);
                return;
            }

            PlayerCaps.WriteCaps(PlayerCaps.GetCaps() + packCaps);

            if (OnChangeCapsAction != null)
            {
                OnChangeCapsAction();
            }
        }

        /// <summary>
        /// The caps a money pack of the catalogue gives, read from its name ("+800" gives 800).
        /// </summary>
        private bool TryGetPackCaps(PurchasableVirtualItem item, out long packCaps)
        {
            packCaps = 0;
            foreach (var good in _storeAssets.GetGoods())
            {
                if (good.ItemId == item.ItemId)
                {
                    return long.TryParse(good.Name, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out packCaps)
                           && packCaps > 0;
                }
            }
            return false;
        }
    }
}
