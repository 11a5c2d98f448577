/*
 * Plain data for one garden bed: position, name, start time and plant; both strings start empty,
 * not null.
 */
using System;

namespace Assets.Scripts.Models.Items.Farming
{
    public class GardenBedModel
    {
        public float PosX { get; set; }
        public float PosZ { get; set; }
        public float PosY { get; set; }

        public string GardenBedName = String.Empty;

        public DateTime StartTime;
        public string CurrentPlant = String.Empty;
    }
}
