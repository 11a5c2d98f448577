/*
 * Defines a wooden wall with a window, a Wall-type ConstructionItem built from 4 wood planks that
 * names Window_Basic_1 in AdditionalItemPrefab.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
	public class WoodWallWindow : ConstructionItem
	{
		public WoodWallWindow()
		{
			Name = "Wood Wall Window";
			LocalizedName = "item-wooden_wall_window";
			LocalizedType = "item_type-construction";
			Description = "item_type-construction_descr";
			IconSprite = "Wood_Wall_Window";
			CraftTime = 25;
			CraftPointsToLearn = 0.3f;
			ShopPrice = 50;
			ConstructionPrefab = "Prefabs/HouseCraft/WoodenWallWindow01";
			ConstructionPrefabTemplate = "Prefabs/HouseCraft/WoodenWallWindow01_Template";
			AdditionalItemPrefab = "Prefabs/HouseCraft/Windows/Window_Basic_1";
			ConstructionType = ConstructionObjectType.Wall;

			// Matches the plain and door wood walls at 4 planks and 50; the window prefab and 0.3
			// learning cost set it apart.
			Recipe = new Dictionary<ItemBase, int>
			{
				{new WoodPlankItem(), 4}
			};
		}
	}
}
