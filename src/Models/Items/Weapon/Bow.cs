/*
 * Defines a bow weapon item crafted from 10 cloth and 40 wood, with its own ground and in-hand
 * prefabs.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Weapon;
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class Bow : ItemBase
    {
        public Bow()
        {
            Category = ItemCategory.Weapon;
            // WeaponCategory.Bow sets it apart from the melee and firearm items. The arrow it
            // fires is a separate stackable item and is not linked from here.
            WeaponCategory = WeaponCategory.Bow;
            Name = "Bow";
            LocalizedName = "bow";
            LocalizedType = "item_type-weapon";
            Description = "item_type-weapon_descr";
            IconSprite = "bow_icon";
            Prefab = "Prefabs/Items/Bow";
            InHandPrefab = "Prefabs/Items/BowInHand";

            CraftTime = 20;
            CraftPointsToLearn = 0.5f;

       

            DamagePoints = 60f;
            AttackTime = 1.4f;

            Recipe = new Dictionary<ItemBase, int>();
            Recipe[new Cloth()] = 10;
            Recipe[new WoodResource()] = 40;
        }
    }
}
