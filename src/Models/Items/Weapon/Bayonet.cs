/*
 * Defines a melee weapon that is also flagged as a mining item, with a shop price and underwater
 * use enabled. It derives directly from ItemBase and sets no durability here.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Weapon;
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class Bayonet : ItemBase
    {
        public Bayonet()
        {
            Category = ItemCategory.Weapon;
            WeaponCategory = WeaponCategory.Melee;
            MiningItem = true;

            Name = "Bayonet";
            LocalizedName = "bayonet";
            LocalizedType = "item_type-weapon";
            Description = "item_type-weapon_descr";
            IconSprite = "bayonet";
            Prefab = "Prefabs/Items/Bayonet";
            InHandPrefab = "Prefabs/Items/BayonetInHand";

            CraftTime = 25;
            CraftPointsToLearn = 0.25f;

            DamagePoints = 10f;
            AttackTime = 1.4f;
            // A resource factor of 0.3 is half the 0.6 on SmallStoneHatchet, the only other item
            // in these files that sets this value.
            GetResourceFactor = 0.3f;

            ShopPrice = 80;

            CanUseUnderwater = true;
            
            Recipe = new Dictionary<ItemBase, int>();

            Recipe[new MetalFragment()] = 10;
            Recipe[new WoodResource()] = 20;

        }

    }
}
