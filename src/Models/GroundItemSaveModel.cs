/*
 * Flat save record for a placed world object: its item name, hit points, fuel, power line, working
 * flag, position, three rotation angles and inventories.
 */
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class GroundItemSaveModel
    {
        public string ItemName;
        public float CurrentHp;
        public float FuelAmount;
        public int PowerLineId;
        public bool IsWorking;

        public float PosX;
        public float PosY;
        public float PosZ;
        public float Pitch;
        public float Roll;
        public float Yaw;

        public InventoryBaseListSaveModel InventoryList;

        /// <summary>
        /// Empty constructor; every field keeps its default until filled in.
        /// </summary>
        public GroundItemSaveModel()
        {
        }
    }
}
