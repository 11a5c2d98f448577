/*
 * Defines a mining tool with 120 durability whose starting wear can be restored through the
 * constructor argument.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Weapon;
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class Crowbar : ItemBase
    {
        /// <summary>
        /// A value of -1 marks a new item: new Crowbar() starts at 120, while new Crowbar(45)
        /// starts at 45. Any other value, including 0 or anything above 120, is stored unchanged.
        /// </summary>
        public Crowbar(int currentDurability = -1)
        {
            Category = ItemCategory.Tool;
            MiningItem = true;
            Name = "Crowbar";
            LocalizedName = "item-crowbar";
            LocalizedType = "item_type-weapon";
            Description = "item_type-weapon_descr";
            IconSprite = "Item_Crowbar";
            Prefab = "Prefabs/Items/Crowbar";
            InHandPrefab = "Prefabs/Items/CrowbarInHand";

            CraftTime = 20;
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
