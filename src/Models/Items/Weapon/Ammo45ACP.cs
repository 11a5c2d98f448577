/*
 * Defines the stackable pistol ammunition that Colt assigns as its AmmoItem. It is crafted from
 * two metal fragments and one gunpowder, and all of its values are fixed in the constructor.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Weapon;
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class Ammo45ACP : EquipmentItem
    {
        public Ammo45ACP()
        {
            Category = ItemCategory.Weapon;
            // This Name does not match the class name; Colt refers to this item through an
            // Ammo45ACP instance, not through this string.
            Name = "ColtAmmo";
            LocalizedName = "ammo_colt";
            LocalizedType = "item_type-weapon";
            Description = "item_type-weapon_descr";
            IconSprite = "icon_acp45";
            InHandPrefab = "Prefabs/Items/BowArrow";

            CraftTime = 5;
            CraftPointsToLearn = 0.02f;

 

            DamagePoints = 80f;
            AttackTime = 1.4f;

            IsStackable = true;

            Recipe = new Dictionary<ItemBase, int>();

            Recipe[new MetalFragment()] = 2;
            Recipe[new GunPowder()] = 1;

        }

    }
}
