/*
 * Extends ItemBase with firearm data: the ammo item to use, magazine size, shot and empty sounds,
 * and range.
 */
using UnityEngine;

namespace Assets.Scripts.Models.Items
{
    public class WeaponItem : ItemBase
    {
        public ItemBase AmmoItem;

        public int MaxAmmo;

        public string ShotSound;
        public string DrySound;

        public float ShootRange;
    }
}
