/*
 * Defines a stone foundation, a Foundation-type ConstructionItem with prefabs under StoneItems and
 * a recipe of 8 wood planks. Like the other foundations, it adds one build-square offset.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Construction
{
	public class StoneFoundation : ConstructionItem
	{
		public StoneFoundation()
		{
			Name = "Stone Foundation";
			LocalizedName = "item-wooden_foundation";
			LocalizedType = "item_type-construction";
			Description = "item_type-construction_descr";
			IconSprite = "Wood_Foundation";

			ConstructionPrefab = "Prefabs/HouseCraft/StoneItems/StoneFoundation";
			ConstructionPrefabTemplate = "Prefabs/HouseCraft/StoneItems/StoneFoundationTemplate";

			// CraftTime 2 is far below the 30 of the wood and brick foundations; no ShopPrice is
			// set here.
			CraftTime = 2;
			CraftPointsToLearn = 0.3f;

			ConstructionType = ConstructionObjectType.Foundation;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new WoodPlankItem(), 8}
			};

			PositionsInBuildSquare.Add(new Vector3(2, 0, 2));
		}
	}
}
