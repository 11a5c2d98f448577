/*
 * Defines the first wallpaper wall with a doorway, a Wall-type ConstructionItem that needs a
 * workbench. It is built from 8 bricks and 4 paper, and it names the shared door prefab in
 * AdditionalItemPrefab.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;


namespace Assets.Scripts.Models.Items.Construction
{
	public class Wallpaper1WallDoor : ConstructionItem
	{
		public Wallpaper1WallDoor()
		{
			NeedWorkbench = true;
			Name = "Wallpaper1WallDoor";
			LocalizedName = "item-wallpaper_wall_door";
			LocalizedType = "item_type-construction";
			Description = "item_type-construction_descr";
			IconSprite = "Wallpaper1WallDoor";
			CraftTime = 25;
			CraftPointsToLearn = 0.3f;
			// 40 is 5 more than BrickWallDoor, which takes the same 8 bricks but no paper.
			ShopPrice = 40;
			ConstructionPrefab = "Prefabs/HouseCraft/WallpaperWalls/WallDoorWallpaper1";
			ConstructionPrefabTemplate = "Prefabs/HouseCraft/WallpaperWalls/WallDoorWallpaper1Template";
			AdditionalItemPrefab = "Prefabs/HouseCraft/Doors/Door";
			ConstructionType = ConstructionObjectType.Wall;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new Brick(), 8},
				{new Paper(), 4}
			};
		}
	}
}
