/*
 * Plain data record of one car's saved state: fuel, body and part conditions, each wheel's
 * condition, position and Euler rotation as separate floats, and the car's inventory list.
 */
using UnityEngine;


namespace Assets.Scripts.Models
{
    public class CarSaveModel
    {
        public string CarName;
        public float GasLevel;
        public float BodyCondition;
        public float OilCondition;
        public float BeltCondition;
        public float SparkPlugsCondition;
        public float WheelFRCondition;
        public float WheelFLCondition;
        public float WheelRRCondition;
        public float WheelRLCondition;
        public float PosX;
        public float PosY;
        public float PosZ;
        public float RotX;
        public float RotY;
        public float RotZ;
        public InventoryBaseListSaveModel InventoryList;
    }
}
