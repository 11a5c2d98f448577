/*
 * Defines the wood-walled garden bed, placed through farming ground prefabs and crafted from 5
 * black earth plus 10 wood planks, with CraftTime 40.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Farming.GardenBeds
{
	public class GardenBedWoodWalled : ItemBase
	{
		public GardenBedWoodWalled()
		{
			Category = ItemCategory.Common;
			Name = "GardenBedWoodWalled";
			LocalizedName = "item-garden_bed_wood";
			LocalizedType = "item_type-garden_beds";
			Description = "item_type-garden_beds_descr";
			IconSprite = "GardenBedWoodWalled";
			GroundPlacementFarmingPrefab = "Prefabs/Garden/GardenBedWoodWalled";
			GroundPlacementFarmingTemplatePrefab = "Prefabs/Garden/GardenBedWoodWalledTemplate";
			CraftTime = 40;
			CraftPointsToLearn = 0.3f;
			// 150 sits between the plain bed's 100 and the brick-walled bed's 200.
			ShopPrice = 150;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new BlackEarth(), 5},
				{new WoodPlankItem(),  10}
			};
		}
	}
}
