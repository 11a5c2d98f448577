/*
 * Defines the plain garden bed, placed through farming ground prefabs and crafted from 5 black
 * earth alone, with CraftTime 20.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Farming.GardenBeds
{
	public class GardenBedNormal : ItemBase
	{
		public GardenBedNormal()
		{
			Category = ItemCategory.Common;
			Name = "GardenBedNormal";
			LocalizedName = "item-garden_bed_normal";
			LocalizedType = "item_type-garden_beds";
			Description = "item_type-garden_beds_descr";
			IconSprite = "GardenBedNormal";
			GroundPlacementFarmingPrefab = "Prefabs/Garden/GardenBedNormal";
			GroundPlacementFarmingTemplatePrefab = "Prefabs/Garden/GardenBedNormalTemplate";
			CraftTime = 20;
			CraftPointsToLearn = 0.2f;
			// The cheapest bed; the walled beds add 10 bricks or planks to the same 5 black earth.
			ShopPrice = 100;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new BlackEarth(), 5}
			};
		}
	}
}
