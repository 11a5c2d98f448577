/*
 * Data for one construction square: grid position, height, foundation item id and per-stage string
 * dictionaries.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Multiplayer.JsonMessages.InternalData {
    public class ConstructionSquareCreateCommand {
        public int PosX;
        public int PosZ;
        public float Height;
        public string FoundationItemId;

        public List<Dictionary<string, string>> StagesList;
    }
}
