/*
 * Defines a wooden foundation, a Foundation-type ConstructionItem built from 8 wood planks. It
 * sets construction prefab and template paths and adds one offset to the inherited build-square
 * list.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Construction
{
	public class WoodFoundation : ConstructionItem
	{
		public WoodFoundation()
		{
			Name = "Wood Foundation";
			LocalizedName = "item-wooden_foundation";
			LocalizedType = "item_type-construction";
			Description = "item_type-construction_descr";
			IconSprite = "Wood_Foundation";

			ConstructionPrefab = "Prefabs/HouseCraft/wooden_foundation_01";
			ConstructionPrefabTemplate = "Prefabs/HouseCraft/wooden_foundation_01_Template";

			CraftTime = 30;
			CraftPointsToLearn = 0.4f;
			// At 100 the dearest construction item here, twice any wood wall's 50.
			ShopPrice = 100;
			ConstructionType = ConstructionObjectType.Foundation;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new WoodPlankItem(), 8}
			};

			PositionsInBuildSquare.Add(new Vector3(2, 0, 2));
		}
	}
}
