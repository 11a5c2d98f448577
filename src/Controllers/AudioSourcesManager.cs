/*
 * Holds inspector-assigned audio sources so other code can reach separate music, effects,
 * atmosphere and player channels.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class AudioSourcesManager : MonoBehaviour
    {
        public AudioSource MusicSource;
        public AudioSource CommonFxSource;
        public AudioSource AtmosphereSource;
        public AudioSource AtmosphereFxSource;
        public AudioSource PlayerSoundSource;
    }
}
