/*
 * Defines a pistol as a WeaponItem, adding firearm data to the base item. It links Ammo45ACP as
 * its ammo, holds seven rounds, and names its shot and empty-click sounds.
 */
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Weapon;
using System.Collections.Generic;

namespace Assets.Scripts.Models.Items.Weapon
{
    public class Colt : WeaponItem
    {
        public Colt()
        {
            Category = ItemCategory.Weapon;
            this.WeaponCategory = WeaponCategory.Pistol;

            Name = "Colt";
            LocalizedName = "colt";
            LocalizedType = "item_type-weapon";
            Description = "item_type-weapon_descr";
            IconSprite = "icon_colt";
            Prefab = "Prefabs/Items/Colt";
            InHandPrefab = "Prefabs/Items/ColtInHand";

            CraftTime = 20;
            CraftPointsToLearn = 1.0f;

      

            DamagePoints = 100f;
            AttackTime = 1.4f;

            ShopPrice = 200;

            Recipe = new Dictionary<ItemBase, int>();
            Recipe[new WoodResource()] = 10;
            Recipe[new MetalFragment()] = 240;

            // Each Colt gets its own Ammo45ACP instance as AmmoItem, created when the pistol is
            // constructed.
            AmmoItem = new Ammo45ACP();

            MaxAmmo = 7;

            ShootRange = 500;

            ShotSound = "colt_shoot";
            DrySound = "colt_dry";
        }

    }
}
