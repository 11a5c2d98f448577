/*
 * Lettuce seed item. The base constructor runs first and sets the seed category and stacking, so
 * only identity, plant, price and icon are set here.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Farming.Seeds
{
    public class LettuceSeed : SeedItemBase
    {
        public LettuceSeed()
        {
            Name = "LettuceSeed";
            BasePlant = "Lettuce";
            ShopPrice = 80;

            LocalizedName = "item-lettuce_seed";

            IconSprite = "Lettuce";
        }
    }
}
