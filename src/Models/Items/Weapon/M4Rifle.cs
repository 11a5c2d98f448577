/*
 * Defines a workbench-crafted rifle as a WeaponItem. It links M4Ammo as its ammo and sets a
 * 30-round capacity, a shooting range of 500 and its own shot sound.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Weapon;
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class M4Rifle : WeaponItem
    {
        public M4Rifle()
        {
            NeedWorkbench = true;

            Category = ItemCategory.Weapon;
            this.WeaponCategory = WeaponCategory.Rifle;

            Name = "M4Rifle";
            LocalizedName = "m4rifle";
            LocalizedType = "item_type-weapon";
            Description = "item_type-weapon_descr";
            IconSprite = "icon_m4rifle";
            Prefab = "Prefabs/Items/M4Rifle";
            InHandPrefab = "Prefabs/Items/M4RifleInHand";
       
            CraftTime = 20;
            CraftPointsToLearn = 1.0f;

       

            DamagePoints = 100f;
            AttackTime = 1.4f;

            ShopPrice = 600;

            Recipe = new Dictionary<ItemBase, int>();
            Recipe[new WoodResource()] = 15;
            // The recipe needs 450 metal fragments and 15 wood, against 240 and 10 for the Colt.
            Recipe[new MetalFragment()] = 450;

            AmmoItem = new M4Ammo();

            MaxAmmo = 30;

            ShootRange = 500;

            ShotSound = "m4_shot";
            // Reuses the Colt's empty-click sound key, while the shot sound is its own.
            DrySound = "colt_dry";
        }

    }
}
