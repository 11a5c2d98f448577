/*
 * Defines a small stone mining tool with 60 durability and a resource factor of 0.6. Its recipe of
 * four stone and ten wood is smaller than StoneHatchetItem's, and saved durability can be restored
 * through the constructor.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Weapon;
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class SmallStoneHatchet : ItemBase
    {
        /// <summary>
        /// A value of -1 gives the full 60; a saved value such as 20 is stored as it is.
        /// </summary>
        public SmallStoneHatchet(int currentDurability = -1)
        {
            Category = ItemCategory.Tool;
            Name = "Small Stone Hatchet";
            LocalizedName = "item-stone_hatchet_small";
            LocalizedType = "item_type-weapon";
            Description = "item_type-weapon_descr";
            IconSprite = "Item_Stone_Hachet_Small";
            Prefab = "Prefabs/Items/SmallStoneHatchet";
            InHandPrefab = "Prefabs/Items/SmallStoneHatchetInHand";

            CraftTime = 15;
            CraftPointsToLearn = 0.3f;

      

            DamagePoints = 20f;
            AttackTime = 1.4f;

            Durability = 60;
            CurrentDurability = (currentDurability == -1) ? Durability : currentDurability;

            MiningItem = true;

            // This is the highest resource factor set in these files, double the Bayonet's 0.3.
            GetResourceFactor = 0.6f;

            Recipe = new Dictionary<ItemBase, int>();
            Recipe[new StoneResource()] = 4;
            Recipe[new WoodResource()] = 10;
        }

    }
}
