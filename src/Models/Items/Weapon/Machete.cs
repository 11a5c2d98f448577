/*
 * Defines a machete tool with 40 damage and 160 durability, crafted mostly from metal. It sets no
 * MiningItem flag and restores saved durability through its constructor.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Weapon;
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class Machete : ItemBase
    {
        /// <summary>
        /// A value of -1 selects full durability: new Machete() starts at 160 and new Machete(80)
        /// at 80. Any other value is kept as passed.
        /// </summary>
        public Machete(int currentDurability = -1)
        {
            Category = ItemCategory.Tool;

            Name = "Machete";
            LocalizedName = "machete";
            LocalizedType = "item_type-weapon";
            Description = "item_type-weapon_descr";
            IconSprite = "machete";

            CraftTime = 30;
            CraftPointsToLearn = 0.4f;

            Prefab = "Prefabs/Items/Machete";
            InHandPrefab = "Prefabs/Items/MacheteInHand";

     

            DamagePoints = 40f;
            AttackTime = 1.4f;


            Durability = 160;
            CurrentDurability = (currentDurability == -1) ? Durability : currentDurability;

            Recipe = new Dictionary<ItemBase, int>();

            Recipe[new MetalFragment()] = 25;
            Recipe[new WoodResource()] = 5;
        }

    }
}
