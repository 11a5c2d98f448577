// Stand-in for Edy's Vehicle Physics (EVP): plain data holders; no vehicle is simulated.
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        public float steerInput;
        public float throttleInput;
        public float brakeInput;
        public float speed;
    }

    public class VehicleAudio : MonoBehaviour
    {
        public float simulatedEngineRpm;
    }
}
