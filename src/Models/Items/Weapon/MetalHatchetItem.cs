/*
 * Defines a metal hatchet mining tool whose durability, damage and recipe of 10 metal and 20 wood
 * match the crowbar, though it takes longer to craft. The constructor can restore saved
 * durability.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Weapon;
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class MetalHatchetItem : ItemBase
    {
        /// <summary>
        /// With the default of -1 the hatchet starts at 120; a saved value such as 75 is kept as
        /// 75, with no clamping.
        /// </summary>
        public MetalHatchetItem(int currentDurability = -1)
        {
            Category = ItemCategory.Tool;
            MiningItem = true;
            Name = "Metal Hatchet";
            LocalizedName = "item-metal_hatchet";
            LocalizedType = "item_type-weapon";
            Description = "item_type-weapon_descr";
            IconSprite = "Item_Metal_Hatchet";
            Prefab = "Prefabs/Items/MetalHatchet";
            InHandPrefab = "Prefabs/Items/MetalHatchetInHand";

            CraftTime = 25;
            CraftPointsToLearn = 0.5f;

     

            DamagePoints = 30f;
            AttackTime = 1.4f;

            Durability = 120;
            CurrentDurability = (currentDurability == -1) ? Durability : currentDurability;

            Recipe = new Dictionary<ItemBase, int>();

            Recipe[new MetalFragment()] = 10;
            Recipe[new WoodResource()] = 20;
        }

    }
}
