/*
 * Defines a brick foundation, a Foundation-type ConstructionItem built from 10 bricks. Its
 * constructor sets the construction prefab and template paths and adds one build-square offset to
 * the inherited list.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Construction
{
	public class BrickFoundation : ConstructionItem
	{
		public BrickFoundation()
		{
			Name = "BrickFoundation";
			LocalizedName = "item-brick_foundation";
			LocalizedType = "item_type-construction";
			Description = "item_type-construction_descr";
			IconSprite = "BrickFoundation";

			ConstructionPrefab = "Prefabs/HouseCraft/BrickFoundation_01";
			ConstructionPrefabTemplate = "Prefabs/HouseCraft/BrickFoundation_01_Template";

			CraftTime = 30;
			CraftPointsToLearn = 0.4f;
			// 60 is below the wood foundation's 100, although both take 0.4 points to learn and
			// CraftTime 30.
			ShopPrice = 60;
			ConstructionType = ConstructionObjectType.Foundation;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new Brick(), 10}
			};

			// Foundations are the only items that add to PositionsInBuildSquare, each with
			// the single offset (2, 0, 2).
			PositionsInBuildSquare.Add(new Vector3(2, 0, 2));
		}
	}
}
