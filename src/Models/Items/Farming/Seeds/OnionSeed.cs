using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Farming.Seeds
{
    public class OnionSeed : SeedItemBase
    {
        public OnionSeed()
        {
            Name = "OnionSeed";
            BasePlant = "Onion";

            // Every seed costs 80, more than twice the Onion item's price of 35.
            ShopPrice = 80;

            LocalizedName = "item-onion_seed";

            IconSprite = "Onion";
        }
    }
}
