/*
 * AK47 rifle as a weapon item in the Rifle category that needs a workbench to craft.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class AK47Rifle : WeaponItem
    {
        public AK47Rifle()
        {
            NeedWorkbench = true;
            Category = ItemCategory.Weapon;
            WeaponCategory = WeaponCategory.Rifle;
            Name = "AK47Rifle";
            LocalizedName = "ak47rifle";
            LocalizedType = "item_type-weapon";
            Description = "item_type-weapon_descr";
            IconSprite = "icon_ak47rifle";
            Prefab = "Prefabs/Items/AK47Rifle";
            InHandPrefab = "Prefabs/Items/AK47RifleInHand";
            // Crafting takes CraftTime 20 and 1 learning point, and the shop price is 600.
            CraftTime = 20;
            CraftPointsToLearn = 1f;
            // Damage 100 per attack, with AttackTime 1.4.
            DamagePoints = 100;
            AttackTime = 1.4f;
            ShopPrice = 600;
            Recipe = new Dictionary<ItemBase, int>();
            Recipe[new Assets.Scripts.Models.Items.Resource.WoodResource()] = 15;
            // 480 fragments at fragment price 5 would cost 2400 in the shop, four times the
            // rifle's own price.
            Recipe[new Assets.Scripts.Models.Items.Resource.MetalFragment()] = 480;
            // A fresh Ak47Ammo, the same type AK47AmmoPackage and AK47AmmoRecipe hand out.
            AmmoItem = new Ak47Ammo();
            // Holds up to 30 rounds, the same count one AK47AmmoPackage supplies.
            MaxAmmo = 30;
            ShootRange = 500;
            // Sound keys for a normal shot and a dry shot.
            ShotSound = "ak47_shot";
            DrySound = "colt_dry";
        }
    }
}
