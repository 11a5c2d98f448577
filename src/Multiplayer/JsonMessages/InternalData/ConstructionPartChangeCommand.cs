/*
 * Names one construction part by grid position, stage, part id and item name.
 */
namespace Assets.Scripts.Multiplayer.JsonMessages.InternalData {
    public class ConstructionPartChangeCommand {
        public int PosX;
        public int PosZ;
        public int Stage;
        public int PartId;
        public string ItemName;
    }
}
