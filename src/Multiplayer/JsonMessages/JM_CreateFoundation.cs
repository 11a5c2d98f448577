/*
 * One foundation at a grid position and height, tagged with its routing MessageType.
 */
namespace Assets.Scripts.Multiplayer.JsonMessages {
    public class JM_CreateFoundation {
        public int PosX;
        public int PosZ;
        public float Height;
        public string MessageType = "JM_CreateFoundation";
    }
}
