/*
 * Cucumber seed item: a SeedItemBase whose BasePlant string matches the Cucumber vegetable's Name,
 * priced at 80 like the other seeds.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Farming.Seeds
{
    public class CucumberSeed : SeedItemBase
    {
        public CucumberSeed()
        {
            Name = "CucumberSeed";
            BasePlant = "Cucumber";
            ShopPrice = 80;

            LocalizedName = "item-cucumber_seed";

            IconSprite = "Cucumber";
        }
    }
}
