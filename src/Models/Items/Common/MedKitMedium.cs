/*
 * Defines the middle stackable medkit, a ConsumableItem made from 14 bandages with CraftTime 25
 * and sold for 32.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Common
{
	public class MedKitMedium : ConsumableItem
	{
		public MedKitMedium()
		{
			Category = ItemCategory.Common;
			IsStackable = true;
			Name = "MedKit Medium";
			ShopPrice = 32;
			LocalizedName = "item_medkit_medium";
			LocalizedType = "item_type-other";
			Description = "item_type-other_descr";
			IconSprite = "Item_Medkit_Medium";
			Prefab = "Prefabs/Items/MedkitMedium";
			CraftTime = 25;
			CraftPointsToLearn = 0.15f;
			Recipe = new Dictionary<ItemBase, int>
			{
				{new Bandage(), 14}
			};

			// Sits between the small kit's 20 and the large kit's 80; the other five effect
			// properties are left at 0.
			HealthEffect = 40f;
		}
	}
}
