/*
 * Defines a stackable arrow item with 60 damage points, crafted from one stone and two wood, with
 * no workbench flag set.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Weapon;
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class Arrow : EquipmentItem
    {
        public Arrow()
        {
            Category = ItemCategory.Weapon;
            Name = "Arrow";
            LocalizedName = "arrow";
            LocalizedType = "item_type-weapon";
            Description = "item_type-weapon_descr";
            IconSprite = "bow_arrow_icon";
            InHandPrefab = "Prefabs/Items/BowArrow";

            CraftTime = 5;
            CraftPointsToLearn = 0.02f;

   

            DamagePoints = 60f;
            AttackTime = 1.4f;

            // Arrows are stackable, unlike the Bow item, which does not set this flag.
            IsStackable = true;

             Recipe = new Dictionary<ItemBase, int>();
            Recipe[new StoneResource()] = 1;
            Recipe[new WoodResource()] = 2;
        }
    }
}
