/*
 * Inspector data for one plant kind: grow time, scale range, single or multi-place layout, and
 * harvest item.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Farming
{
	public class PlantBase : MonoBehaviour
	{
		public string PlantName;
		public string LocalizedPlantName;
		public bool IsSingle;
		public Vector3 StartSize;
		public Vector3 EndSize;
		public float HoursToGrow;
		public string FinalItemName;
		public int FinalItemAmount;
	}
}
