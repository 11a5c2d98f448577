/*
 * Defines a well placed on the ground and built from 40 stone and 30 wood. Its prefab and template
 * sit in their own Well folder under PlacedItems.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Common
{
	public class Well : ItemBase
	{
		public Well()
		{
			Category = ItemCategory.Common;
			Name = "Well";
			LocalizedName = "well";
			LocalizedType = "item_type-other";
			Description = "item_type-other_descr";
			IconSprite = "well";
			GroundPlacementPrefab = "Prefabs/Items/PlacedItems/Well/Well";
			GroundPlacementTemplatePrefab = "Prefabs/Items/PlacedItems/Well/WellTemplate";
			// CraftTime 60 ties with the brick-walled garden bed as the longest here.
			CraftTime = 60;
			CraftPointsToLearn = 0.15f;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new StoneResource(), 40},
				{new WoodResource(), 30}
			};
		}
	}
}
