/*
 * Defines a stone hatchet mining tool with 70 durability, crafted from six stone and fourteen
 * wood, whose constructor can restore saved durability.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Weapon;
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class StoneHatchetItem : ItemBase
    {
        public StoneHatchetItem(int currentDurability = -1)
        {
            Category = ItemCategory.Tool;
            MiningItem = true;
            Name = "Stone Hatchet";
            LocalizedName = "item-stone_hatchet";
            LocalizedType = "item_type-weapon";
            Description = "item_type-weapon_descr";
            IconSprite = "Item_Stone_Hachet";

            CraftTime = 20;
            CraftPointsToLearn = 0.4f;

            Durability = 70;
            // Durability is assigned first because the default of -1 reads it: new
            // StoneHatchetItem() gets 70, while new StoneHatchetItem(10) gets 10.
            CurrentDurability = (currentDurability == -1) ? Durability : currentDurability;

            Prefab = "Prefabs/Items/StoneHatchet";
            InHandPrefab = "Prefabs/Items/StoneHatchetInHand";

            DamagePoints = 20f;
            AttackTime = 1.4f;

      
            Recipe = new Dictionary<ItemBase, int>();
            Recipe[new StoneResource()] = 6;
            Recipe[new WoodResource()] = 14;
        }
    }
}
