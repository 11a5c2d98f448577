/*
 * Defines the first plain wallpaper wall, a Wall-type ConstructionItem built from 6 bricks and 4
 * paper, with prefabs under WallpaperWalls and no AdditionalItemPrefab.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;


namespace Assets.Scripts.Models.Items.Construction
{
	public class Wallpaper1Wall : ConstructionItem
	{
		public Wallpaper1Wall()
		{
			// Wallpaper walls are the only construction items that require a workbench.
			NeedWorkbench = true;
			Name = "Wallpaper1Wall";
			LocalizedName = "item-wallpaper_wall";
			LocalizedType = "item_type-construction";
			Description = "item_type-construction_descr";
			IconSprite = "Wallpaper1Wall";
			CraftTime = 25;
			CraftPointsToLearn = 0.25f;
			ShopPrice = 30;
			ConstructionPrefab = "Prefabs/HouseCraft/WallpaperWalls/WallWallpaper1";
			ConstructionPrefabTemplate = "Prefabs/HouseCraft/WallpaperWalls/WallWallpaper1Template";
			ConstructionType = ConstructionObjectType.Wall;

			// The brick count matches the plain BrickWall; the 4 paper is what every wallpaper
			// variant adds on top.
			Recipe = new Dictionary<ItemBase, int>
			{
				{new Brick(), 6},
				{new Paper(), 4}
			};
		}
	}
}
