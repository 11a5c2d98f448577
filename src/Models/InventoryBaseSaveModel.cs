using System.Collections.Generic;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// One saved inventory: its capacity and the stacks it held, packed without their slot places.
    /// </summary>
    public class InventoryBaseSaveModel
    {
        public int SlotAmount;
        public List<ItemHolderSaveModel> Items = new List<ItemHolderSaveModel>();
    }
}
