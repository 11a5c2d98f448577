/*
 * Defines a stackable ammunition item that needs a workbench and costs three metal fragments and
 * two gunpowder. Every property is fixed in the constructor, so each new instance starts with
 * identical values.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Weapon;
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class Ak47Ammo : EquipmentItem
    {
        public Ak47Ammo()
        {
            // Ammo45ACP leaves this flag unset, while this ammo and M4Ammo both set it.
            NeedWorkbench = true;
            Category = ItemCategory.Weapon;
            Name = "Ak47Ammo";
            LocalizedName = "ammo_ak47";
            LocalizedType = "item_type-weapon";
            Description = "item_type-weapon_descr";
            IconSprite = "icon_ammo_ak47";
            InHandPrefab = "Prefabs/Items/BowArrow";

            CraftTime = 5;
            CraftPointsToLearn = 0.02f;

    

            DamagePoints = 80f;
            AttackTime = 1.4f;

            IsStackable = true;

             Recipe = new Dictionary<ItemBase, int>();

            Recipe[new MetalFragment()] = 3;
            Recipe[new GunPowder()] = 2;
            
        }

    }
}
