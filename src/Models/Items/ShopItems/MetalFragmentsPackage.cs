/*
 * Bundle of 50 metal fragments, priced by SetPrice at 50 × 5 = 250.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.ShopItems
{
    public class MetalFragmentsPackage : ShopItem
    {
        public MetalFragmentsPackage()
        {
            IconSprite = "Item_Metal_Fragment";
            Name = "item-metal_fragment";
            Description = "x50";
            Items.Add(new MetalFragment(), 50);
            SetPrice();
        }
    }
}
