/*
 * Defines a stone wall with a doorway, a Wall-type ConstructionItem with prefabs under StoneItems
 * and a recipe of 6 wood planks. A door prefab is named in AdditionalItemPrefab.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
	public class StoneWallDoor : ConstructionItem
	{
		public StoneWallDoor()
		{
			Name = "Stone Wall Door";
			LocalizedName = "item-wooden_wall_door";
			LocalizedType = "item_type-construction";
			Description = "item_type-construction_descr";
			IconSprite = "Wood_Wall_Door";
			CraftTime = 25;
			CraftPointsToLearn = 0.3f;

			ConstructionPrefab = "Prefabs/HouseCraft/StoneItems/StoneWallDoor";
			ConstructionPrefabTemplate = "Prefabs/HouseCraft/StoneItems/StoneWallDoorTemplate";
			// The same door prefab as the brick, wood and wallpaper door walls.
			AdditionalItemPrefab = "Prefabs/HouseCraft/Doors/Door";
			ConstructionType = ConstructionObjectType.Wall;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new WoodPlankItem(), 6}
			};
		}
	}
}
