/*
 * Defines the first wallpaper wall with a window, a Wall-type ConstructionItem that needs a
 * workbench. It is built from 9 bricks and 4 paper, and it names the shared Window_Basic_1 prefab
 * in AdditionalItemPrefab.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;


namespace Assets.Scripts.Models.Items.Construction
{
	public class Wallpaper1WallWindow : ConstructionItem
	{
		public Wallpaper1WallWindow()
		{
			NeedWorkbench = true;
			Name = "Wallpaper1WallWindow";
			LocalizedName = "item-wallpaper_wall_window";
			LocalizedType = "item_type-construction";
			Description = "item_type-construction_descr";
			IconSprite = "Wallpaper1WallWindow";
			CraftTime = 25;
			CraftPointsToLearn = 0.3f;
			// 45 is the highest price of the wallpaper walls, tied with the second window variant.
			ShopPrice = 45;
			ConstructionPrefab = "Prefabs/HouseCraft/WallpaperWalls/WallWindowWallpaper1";
			ConstructionPrefabTemplate = "Prefabs/HouseCraft/WallpaperWalls/WallWindowWallpaper1Template";
			AdditionalItemPrefab = "Prefabs/HouseCraft/Windows/Window_Basic_1";
			ConstructionType = ConstructionObjectType.Wall;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new Brick(), 9},
				{new Paper(), 4}
			};
		}
	}
}
