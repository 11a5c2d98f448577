/*
 * Starter construction bundle of foundations, walls, a door wall, a window wall and ceilings.
 */
using Assets.Scripts.Models.Items.Construction;

namespace Assets.Scripts.Models.Items.ShopItems
{
    public class BaseHousePackage : ShopItem
    {
        public BaseHousePackage()
        {
            IconSprite = "cat_icon_construction";
            Name = "base_house_package_name";
            Description = "base_house_package_description";
            Items.Add(new WoodFoundation(), 4);
            Items.Add(new WoodWall(), 6);
            Items.Add(new WoodWallDoor(), 1);
            Items.Add(new WoodWallWindow(), 1);
            Items.Add(new WoodCeiling(), 4);
            // Called after all five Add calls, so Price is the sum of each piece's ShopPrice times
            // its count.
            SetPrice();
        }
    }
}
