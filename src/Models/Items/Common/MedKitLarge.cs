/*
 * Defines the largest stackable medkit, a ConsumableItem crafted from 24 bandages with CraftTime
 * 35 and sold for 45.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Common
{
	public class MedKitLarge : ConsumableItem
	{
		public MedKitLarge()
		{
			Category = ItemCategory.Common;
			IsStackable = true;
			Name = "MedKit Large";
			ShopPrice = 45;
			LocalizedName = "item_medkit_large";
			LocalizedType = "item_type-other";
			Description = "item_type-other_descr";
			IconSprite = "Item_Medkit_Large";
			Prefab = "Prefabs/Items/MedkitLarge";
			CraftTime = 35;
			CraftPointsToLearn = 0.2f;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new Bandage(), 24}
			};

			// Twice the medium kit's 40; the hunger, thirst and other effect properties stay at
			// their default of 0.
			HealthEffect = 80f;
		}
	}
}
