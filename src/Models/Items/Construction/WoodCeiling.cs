/*
 * Defines a wooden ceiling, a ConstructionItem of type Ceiling built from 6 wood planks with
 * CraftTime 30, learned for 0.25 points.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Construction
{
	public class WoodCeiling : ConstructionItem
	{
		public WoodCeiling()
		{
			Name = "Wood Ceiling";
			LocalizedName = "item-wooden_ceiling";
			LocalizedType = "item_type-construction";
			Description = "item_type-construction_descr";
			IconSprite = "Wood_Ceiling";
			CraftTime = 30;
			CraftPointsToLearn = 0.25f;
			ShopPrice = 70;
			// The ceiling is placed through the WoodenFloor prefab and its template.
			ConstructionPrefab = "Prefabs/HouseCraft/WoodenFloor";
			ConstructionPrefabTemplate = "Prefabs/HouseCraft/WoodenFloor_Template";
			// The only Ceiling item; it takes 6 planks and costs 70, above the 50 of any
			// wood wall.
			ConstructionType = ConstructionObjectType.Ceiling;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new WoodPlankItem(), 6}
			};
		}
	}
}
