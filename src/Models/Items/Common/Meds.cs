/*
 * Defines stackable meds, a ConsumableItem with HealthEffect 50, crafted from 4 wood planks with
 * CraftTime 5.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Common
{
	public class Meds : ConsumableItem
	{
		public Meds()
		{
			Category = ItemCategory.Common;
			IsStackable = true;
			Name = "Meds";
			LocalizedName = "item_meds";
			LocalizedType = "item_type-other";
			Description = "item_type-other_descr";
			IconSprite = "Meds";
			Prefab = "Prefabs/Items/Meds";
			CraftTime = 5;
			CraftPointsToLearn = 0.2f;

			// Unlike the three medkits, no ShopPrice is set in this constructor.
			Recipe = new Dictionary<ItemBase, int>
			{
				{new WoodPlankItem(), 4}
			};

			HealthEffect = 50f;
		}
	}
}
