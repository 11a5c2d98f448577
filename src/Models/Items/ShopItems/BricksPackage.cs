/*
 * Bundle of 50 bricks at a fixed 250. Brick has ShopPrice 0, so SetPrice would have summed to 0.
 */
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.ShopItems
{
    public class BricksPackage : ShopItem
    {
        public BricksPackage()
        {
            IconSprite = "Item_Brick";
            Name = "item-brick";
            Description = "x50";
            Items.Add(new Brick(), 50);
            Price = 250;
        }
    }
}
