/*
 * AK47 ammo bundle of 30 rounds at a fixed price of 250, assigned directly rather than summed by
 * SetPrice.
 */
using Assets.Scripts.Models.Items.Weapon;

namespace Assets.Scripts.Models.Items.ShopItems
{
    public class AK47AmmoPackage : ShopItem
    {
        public AK47AmmoPackage()
        {
            IconSprite = "icon_ammo_ak47";
            Name = "ammo_ak47";
            Description = "x30";
            Items.Add(new Ak47Ammo(), 30);
            Price = 250;
        }
    }
}
