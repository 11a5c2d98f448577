/*
 * M4 ammo bundle of 30 rounds at a fixed price of 250, the same as the AK47 bundle.
 */
using Assets.Scripts.Models.Items.Weapon;

namespace Assets.Scripts.Models.Items.ShopItems
{
    public class M4AmmoPackage : ShopItem
    {
        public M4AmmoPackage()
        {
            IconSprite = "icon_ammo_m4";
            Name = "ammo_m4";
            Description = "x30";
            Items.Add(new M4Ammo(), 30);
            Price = 250;
        }
    }
}
