/*
 * Defines the second plain wallpaper wall, matching Wallpaper1Wall in cost, recipe and workbench
 * need, but with its own icon and WallWallpaper2 prefabs.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;


namespace Assets.Scripts.Models.Items.Construction
{
	public class Wallpaper2Wall : ConstructionItem
	{
		public Wallpaper2Wall()
		{
			NeedWorkbench = true;
			Name = "Wallpaper2Wall";
			// The same localized key as Wallpaper1Wall, so both variants show one shared name.
			LocalizedName = "item-wallpaper_wall";
			LocalizedType = "item_type-construction";
			Description = "item_type-construction_descr";
			IconSprite = "Wallpaper2Wall";
			CraftTime = 25;
			CraftPointsToLearn = 0.25f;
			ShopPrice = 30;
			ConstructionPrefab = "Prefabs/HouseCraft/WallpaperWalls/WallWallpaper2";
			ConstructionPrefabTemplate = "Prefabs/HouseCraft/WallpaperWalls/WallWallpaper2Template";
			ConstructionType = ConstructionObjectType.Wall;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new Brick(), 6},
				{new Paper(), 4}
			};
		}
	}
}
