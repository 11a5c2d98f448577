/*
 * Base for buildable pieces: it forces Category to Construction and holds the type, prefab paths
 * and build-square offsets that subclasses fill in.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models.Items
{
	public class ConstructionItem : ItemBase
	{
		public ConstructionItem()
		{
			Category = ItemCategory.Construction;
		}

		public ConstructionObjectType ConstructionType;
		public string ConstructionPrefab;
		public string ConstructionPrefabTemplate;
		public string AdditionalItemPrefab;

		/// <summary>
		/// A new empty list for each instance.
		/// </summary>
		public List<Vector3> PositionsInBuildSquare = new List<Vector3>();
	}
}
