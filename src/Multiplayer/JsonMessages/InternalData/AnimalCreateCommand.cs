/*
 * Plain data for one animal: global id, prefab name, habitat id, and position and rotation floats.
 */
namespace Assets.Scripts.Multiplayer.JsonMessages.InternalData {
    public class AnimalCreateCommand {
        public int GlobalAnimalId;
        public string PrefabName;
        public int HabitatId;
        public float PosX;
        public float PosY;
        public float PosZ;
        public float RotX;
        public float RotY;
        public float RotZ;
    }
}
