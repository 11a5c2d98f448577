using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;

namespace Assets.Scripts.Models.Items.Construction
{
	public class GlassWindowWall : ConstructionItem
	{
		public GlassWindowWall()
		{
			Name = "Glass Window Wall";
			LocalizedName = "item-glass_window_wall";
			LocalizedType = "item_type-construction";
			Description = "item_type-construction_descr";
			IconSprite = "GlassWindow_Wall";
			CraftTime = 30;
			CraftPointsToLearn = 0.2f;
			ShopPrice = 40;
			ConstructionPrefab = "Prefabs/HouseCraft/GlassWindowWall";
			ConstructionPrefabTemplate = "Prefabs/HouseCraft/GlassWindowWall_Template";
			ConstructionType = ConstructionObjectType.Wall;
			Recipe = new Dictionary<ItemBase, int>
			{
				{new GlassFragment(), 48}
			};
			// The only construction item that sets IsStackable; it also names no
			// AdditionalItemPrefab, unlike the other window walls.
			IsStackable = true;
		}
	}
}
