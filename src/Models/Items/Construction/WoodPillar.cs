using System.Collections.Generic;
using Assets.Scripts.Models.Items.Resource;
using UnityEngine;

namespace Assets.Scripts.Models.Items.Construction
{
	public class WoodPillar : ConstructionItem
	{
		public WoodPillar()
		{
			Name = "Wood Pillar";
			LocalizedName = "item-wooden_pillar";
			LocalizedType = "item_type-construction";
			Description = "item_type-construction_descr";
			IconSprite = "Wood_Pillar";
			CraftTime = 25;
			// The only Pillar item; made from 3 planks, one fewer than a wood wall.
			ConstructionType = ConstructionObjectType.Pillar;

			Recipe = new Dictionary<ItemBase, int>
			{
				{new WoodPlankItem(), 3}
			};
		}
	}
}
