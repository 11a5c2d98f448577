/*
 * Defines a wooden wall with a doorway, a Wall-type ConstructionItem built from 4 wood planks that
 * names the shared door prefab in AdditionalItemPrefab.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
	public class WoodWallDoor : ConstructionItem
	{
		public WoodWallDoor()
		{
			Name = "Wood Wall Door";
			LocalizedName = "item-wooden_wall_door";
			LocalizedType = "item_type-construction";
			Description = "item_type-construction_descr";
			IconSprite = "Wood_Wall_Door";
			CraftTime = 25;
			CraftPointsToLearn = 0.3f;
			ShopPrice = 50;
			ConstructionPrefab = "Prefabs/HouseCraft/WoodenWallDoor01";
			ConstructionPrefabTemplate = "Prefabs/HouseCraft/WoodenWallDoor01_Template";
			AdditionalItemPrefab = "Prefabs/HouseCraft/Doors/Door";
			ConstructionType = ConstructionObjectType.Wall;

			// Same plank count and price as the plain wood wall; only the doorway prefabs and
			// learning cost differ.
			Recipe = new Dictionary<ItemBase, int>
			{
				{new WoodPlankItem(), 4}
			};
		}
	}
}
