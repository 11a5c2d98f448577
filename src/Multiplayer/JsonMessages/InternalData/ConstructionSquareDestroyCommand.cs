/*
 * Grid position of one construction square to destroy.
 */
namespace Assets.Scripts.Multiplayer.JsonMessages.InternalData {
    public class ConstructionSquareDestroyCommand {
        public int PosX;
        public int PosZ;
    }
}
