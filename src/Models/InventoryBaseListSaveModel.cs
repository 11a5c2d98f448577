using System.Collections.Generic;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// The saved inventories of one object, in the order its GetInventoryList gives them.
    /// </summary>
    public class InventoryBaseListSaveModel
    {
        public List<InventoryBaseSaveModel> InventoryList;
    }
}
