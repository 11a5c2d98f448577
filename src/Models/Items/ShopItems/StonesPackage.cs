/*
 * Bundle of 50 stones, priced by SetPrice at 50 × 2 = 100.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.ShopItems
{
    public class StonesPackage : ShopItem
    {
        public StonesPackage()
        {
            IconSprite = "Rock_Icon";
            Name = "item-stone";
            Description = "x50";
            Items.Add(new StoneResource(), 50);
            SetPrice();
        }
    }
}
