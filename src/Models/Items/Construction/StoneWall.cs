/*
 * Defines a plain stone wall, a Wall-type ConstructionItem with prefabs under StoneItems, no
 * AdditionalItemPrefab and a recipe of 7 wood planks.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
	public class StoneWall : ConstructionItem
	{
		public StoneWall()
		{
			Name = "Stone Wall";
			LocalizedName = "item-wooden_wall";
			LocalizedType = "item_type-construction";
			Description = "item_type-construction_descr";
			IconSprite = "Wood_Wall";
			// CraftTime 5, against 25 for the plain wood and brick walls.
			CraftTime = 5;
			CraftPointsToLearn = 0.3f;

			ConstructionPrefab = "Prefabs/HouseCraft/StoneItems/StoneWall_01";
			ConstructionPrefabTemplate = "Prefabs/HouseCraft/StoneItems/StoneWall_01_Template";
			ConstructionType = ConstructionObjectType.Wall;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new WoodPlankItem(), 7}
			};
		}
	}
}
