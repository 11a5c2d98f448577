/*
 * Defines a fishing rod that is filed under the weapon category with its own WeaponCategory, but
 * labelled with the mining-instrument type and description keys.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Weapon;
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class FishingRod : ItemBase
    {
        public FishingRod()
        {
            Category = ItemCategory.Weapon;
            // The FishingRod category is what sets it apart from Bow, which has the same damage
            // and attack time.
            WeaponCategory = WeaponCategory.FishingRod;

            Name = "FishingRod";
            LocalizedName = "fishing_rod";
            LocalizedType = "item_type-mining_instrument";
            Description = "item_type-mining_instrument_descr";
            IconSprite = "FishingRodIcon";
            InHandPrefab = "Prefabs/Items/FishingRodInHand";

            CraftTime = 20;
            CraftPointsToLearn = 0.5f;

       
            DamagePoints = 60f;
            AttackTime = 1.4f;

             Recipe = new Dictionary<ItemBase, int>();
            Recipe[new Cloth()] = 6;
            Recipe[new WoodResource()] = 54;
        }

    }
}
