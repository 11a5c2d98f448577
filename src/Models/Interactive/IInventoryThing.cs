using System.Collections.Generic;
using Assets.Scripts.Controllers;

namespace Assets.Scripts.Models.Interactive
{
    /// <summary>
    /// An object that holds inventories, which are saved and restored with it in a fixed order.
    /// </summary>
    public interface IInventoryThing
    {
        List<InventoryBase> GetInventoryList();
        void SetInventoryList(List<InventoryBase> inventoryList);
    }
}
