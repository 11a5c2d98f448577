/*
 * Defines the brick-walled garden bed, placed through farming ground prefabs and crafted from 5
 * black earth plus 10 bricks, with CraftTime 60.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Farming.GardenBeds
{
	public class GardenBedBrickWalled : ItemBase
	{
		public GardenBedBrickWalled()
		{
			Category = ItemCategory.Common;
			Name = "GardenBedBrickWalled";
			LocalizedName = "item-garden_bed_brick";
			LocalizedType = "item_type-garden_beds";
			Description = "item_type-garden_beds_descr";
			IconSprite = "GardenBedBrickWalled";
			GroundPlacementFarmingPrefab = "Prefabs/Garden/GardenBedBrickWalled";
			GroundPlacementFarmingTemplatePrefab = "Prefabs/Garden/GardenBedBrickWalledTemplate";
			CraftTime = 60;
			CraftPointsToLearn = 0.5f;
			// At 200 the dearest bed, above the wood-walled 150 and the plain 100.
			ShopPrice = 200;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new BlackEarth(), 5},
				{new Brick(),  10}
			};
		}
	}
}
