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
            SoomlaStore.Initialize(new OceanIsHomeAssets());
            StoreEvents.OnMarketPurchase += OnMarketPurchase;
        }

        private void OnDestroy()
        {
            StoreEvents.OnMarketPurchase -= OnMarketPurchase;
        }

        /// <summary>
        /// A paid money pack of the catalogue: its name gives the caps it adds ("+800" adds 800).
        /// </summary>
        private void OnMarketPurchase(PurchasableVirtualItem item, string payload)
        {
            PlayerCaps.WriteCaps(PlayerCaps.GetCaps() + long.Parse(item.Name, CultureInfo.InvariantCulture));

            if (OnChangeCapsAction != null)
            {
                OnChangeCapsAction();
            }
        }
    }
}
