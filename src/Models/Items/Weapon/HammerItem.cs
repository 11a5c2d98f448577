/*
 * Defines a hammer tool with 100 durability and, unlike the crowbar and the hatchets, no
 * MiningItem flag. Its constructor accepts a saved durability to restore.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Weapon;
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class HammerItem : ItemBase
    {
        /// <summary>
        /// The default of -1 gives full durability, so new HammerItem() starts at 100 and new
        /// HammerItem(30) starts at 30. The value is not clamped here.
        /// </summary>
        public HammerItem(int currentDurability = -1)
        {
            Category = ItemCategory.Tool;
            Name = "Hammer";
            LocalizedName = "item-hammer";
            LocalizedType = "item_type-weapon";
            Description = "item_type-weapon_descr";
            IconSprite = "Item_Hammer";
            Prefab = "Prefabs/Items/Hammer";
            InHandPrefab = "Prefabs/Items/HammerInHand";

            CraftTime = 25;
            CraftPointsToLearn = 0.5f;

     

            DamagePoints = 20f;
            AttackTime = 1.4f;

            Durability = 100;
            CurrentDurability = (currentDurability == -1) ? Durability : currentDurability;

             Recipe = new Dictionary<ItemBase, int>();

            Recipe[new MetalFragment()] = 5;
            Recipe[new WoodResource()] = 10;
        }
    }
}
