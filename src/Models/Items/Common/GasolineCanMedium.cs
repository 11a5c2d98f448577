/*
 * Defines a non-stackable medium fuel can on FluidCanItem. Its constructor sets catalogue fields,
 * makes Gasoline the liquid it holds with a capacity of 20, and sets a recipe of 80 metal
 * fragments.
 */
using System.Collections.Generic;
using Assets.Scripts.Models.Items.Liquids;
using Assets.Scripts.Models.Items.Resource;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Common
{
	public class GasolineCanMedium : FluidCanItem
	{
		public GasolineCanMedium()
		{
			Category = ItemCategory.Common;
			IsStackable = false;
			Name = "GasolineCanMedium";
		    ShopPrice = 45;
			LocalizedName = "item-gas_can_medium";
			LocalizedType = "item_type-fuel";
			Description = "item_type-fuel_descr";
			IconSprite = "Item_Gas_Can_Medium";
			Prefab = "Prefabs/Items/GasCanMedium";
			CraftTime = 35;
			CraftPointsToLearn = 0.5f;
			LiquidItem = new Gasoline();
			MaxFluidAmount = 20f;
		    // This later assignment overwrites the 45 set above, so the can's ShopPrice ends as
		    // 90.
		    ShopPrice = 90;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new MetalFragment(), 80}
			};
		}
	}
}
