/*
 * Defines the second wallpaper wall with a window. It needs a workbench, is built from 9 bricks
 * and 4 paper, and uses WallWindowWallpaper2 prefabs plus the shared Window_Basic_1 prefab.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;


namespace Assets.Scripts.Models.Items.Construction
{
	public class Wallpaper2WallWindow : ConstructionItem
	{
		public Wallpaper2WallWindow()
		{
			NeedWorkbench = true;
			Name = "Wallpaper2WallWindow";
			// Shares Wallpaper1WallWindow's localized key, price of 45 and recipe; only the icon
			// and prefab paths tell the two apart.
			LocalizedName = "item-wallpaper_wall_window";
			LocalizedType = "item_type-construction";
			Description = "item_type-construction_descr";
			IconSprite = "Wallpaper2WallWindow";
			CraftTime = 25;
			CraftPointsToLearn = 0.3f;
			ShopPrice = 45;
			ConstructionPrefab = "Prefabs/HouseCraft/WallpaperWalls/WallWindowWallpaper2";
			ConstructionPrefabTemplate = "Prefabs/HouseCraft/WallpaperWalls/WallWindowWallpaper2Template";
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
