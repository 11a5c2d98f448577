/*
 * Corn seed item: a SeedItemBase whose BasePlant string equals the Name of the Corn vegetable
 * class, sold for 80.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Farming.Seeds
{
    public class CornSeed : SeedItemBase
    {
        public CornSeed()
        {
            Name = "CornSeed";
            BasePlant = "Corn";
            ShopPrice = 80;

            LocalizedName = "item-corn_seed";

            IconSprite = "Corn";
        }
    }
}
