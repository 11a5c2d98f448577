/*
 * Defines the stackable, workbench-only ammunition that M4Rifle links as its AmmoItem, crafted
 * from three metal fragments and two gunpowder.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Weapon;
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class M4Ammo : EquipmentItem
    {
        public M4Ammo()
        {
            NeedWorkbench = true;
            Category = ItemCategory.Weapon;
            Name = "M4Ammo";
            LocalizedName = "ammo_m4";
            LocalizedType = "item_type-weapon";
            Description = "item_type-weapon_descr";
            IconSprite = "icon_ammo_m4";
            InHandPrefab = "Prefabs/Items/BowArrow";

            CraftTime = 5;
            CraftPointsToLearn = 0.02f;

   

            // Damage of 60 here, against 80 for Ak47Ammo, is the only difference between the two
            // besides the name, icon and localization keys.
            DamagePoints = 60f;
            AttackTime = 1.4f;

            IsStackable = true;

             Recipe = new Dictionary<ItemBase, int>();

            Recipe[new MetalFragment()] = 3;
            Recipe[new GunPowder()] = 2;
        }

    }
}
