/*
 * Data for one world item: item id, global id, amount, durability, and position and rotation as
 * separate floats.
 */
namespace Assets.Scripts.Multiplayer.JsonMessages.InternalData {
    public class WorldItemCreateCommand {
        public string ItemId;
        public int GlobalItemId;
        public int ItemAmount;
        public int Durability;

        public float PosX;
        public float PosY;
        public float PosZ;
        public float RotX;
        public float RotY;
        public float RotZ;
    }
}
