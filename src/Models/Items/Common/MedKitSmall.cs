/*
 * Defines the smallest stackable medkit, a ConsumableItem crafted from 8 bandages with CraftTime
 * 15 and sold for 20.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Common
{
	public class MedKitSmall : ConsumableItem
	{
		public MedKitSmall()
		{
			Category = ItemCategory.Common;
			IsStackable = true;
			Name = "MedKit Small";
            ShopPrice = 20;
			LocalizedName = "item_medkit_small";
			LocalizedType = "item_type-other";
			Description = "item_type-other_descr";
			IconSprite = "Item_Medkit_Small";
			Prefab = "Prefabs/Items/MedkitSmall";
			CraftTime = 15;
			CraftPointsToLearn = 0.1f;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new Bandage(), 8}
			};

			// Heals a quarter of the large kit's 80 for a third of its bandages (8 of 24).
			HealthEffect = 20f;
		}
	}
}
