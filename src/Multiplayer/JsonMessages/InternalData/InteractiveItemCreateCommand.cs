/*
 * Data for one interactive item: item id, global id, and position and rotation as floats.
 */
namespace Assets.Scripts.Multiplayer.JsonMessages.InternalData {
    public class InteractiveItemCreateCommand {
        public string ItemId;
        public int GlobalItemId;
        public float PosX;
        public float PosY;
        public float PosZ;
        public float RotX;
        public float RotY;
        public float RotZ;
    }
}
