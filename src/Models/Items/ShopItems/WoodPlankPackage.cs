/*
 * Bundle of 10 wood planks, priced by SetPrice at 10 × 10 = 100.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.ShopItems
{
    public class WoodPlankPackage : ShopItem
    {
        public WoodPlankPackage()
        {
            IconSprite = "Item_Woodplanks";
            Name = "item-wood_planks";
            Description = "item-wood_planks_description";
            Items.Add(new WoodPlankItem(), 10);
            SetPrice();
        }
    }
}
