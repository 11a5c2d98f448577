/*
 * Holds one item stack's saved values, with no behaviour of its own.
 */
namespace Assets.Scripts.Models {
	public class ItemHolderSaveModel {
		public string ItemName;
		public int Amount;
		public int AmmoAmount;
		public int CurrentDurability;
		public float FluidAmount;
		public float Condition;
	}
}
