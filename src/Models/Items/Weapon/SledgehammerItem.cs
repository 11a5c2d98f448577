/*
 * Defines a sledgehammer mining tool with the highest durability (200) and the longest craft time
 * (40) among the items in these files. Saved durability can be restored through its constructor.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Weapon;
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class SledgehammerItem : ItemBase
    {
        /// <summary>
        /// A value of -1 marks a new sledgehammer at 200; any other argument, for example 150,
        /// becomes CurrentDurability directly.
        /// </summary>
        public SledgehammerItem(int currentDurability = -1)
        {
            Category = ItemCategory.Tool;
            MiningItem = true;
            Name = "Sledgehammer";
            LocalizedName = "item-sledgehammer";
            LocalizedType = "item_type-weapon";
            Description = "item_type-weapon_descr";
            IconSprite = "Item_Sledgehammer";
            Prefab = "Prefabs/Items/Sledgehammer";
            InHandPrefab = "Prefabs/Items/SledgehammerInHand";

            CraftTime = 40;
            CraftPointsToLearn = 0.5f;


            DamagePoints = 50f;
            AttackTime = 1.4f;

            Durability = 200;
            CurrentDurability = (currentDurability == -1) ? Durability : currentDurability;

            Recipe = new Dictionary<ItemBase, int>();

            Recipe[new MetalFragment()] = 22;
            Recipe[new WoodResource()] = 25;
        }

    }
}
