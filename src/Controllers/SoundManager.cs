/*
 * Maps short sound names to Resources paths, caches the loaded AudioClips and plays them on
 * sources taken from an AudioSourcesManager. One-shot effects go to the player, common or
 * atmosphere-fx source. Music and atmosphere each own a single source that is stopped before its
 * next clip starts; atmosphere can fade in or out through a coroutine. Initialize must run first:
 * it fills both dictionaries, sets the static Instance, finds the sources and opens the
 * _isInitialized guard that the play methods check. _commonMusicVolume is shared by music and
 * atmosphere.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Assets.Scripts.Controllers
{
    public class SoundManager : MonoBehaviour
    {
        public AudioSourcesManager AudioSources;

        /// <summary>
        /// Initialize sets this; the public setter can also replace it.
        /// </summary>
        private static SoundManager _instance;

        /// <summary>
        /// Music volume applied on each PlayMusic and by SetCommonMusicVolume; it starts at 0.5 in
        /// Initialize.
        /// </summary>
        private float _commonMusicVolume;

        private bool _isInitialized;

        private Dictionary<string, string> _soundPaths = new Dictionary<string, string>();

        private Dictionary<string, AudioClip> _sounds = new Dictionary<string, AudioClip>();

        public static SoundManager Instance
        {
            get
            {
                return _instance;
            }
            set
            {
                _instance = value;
            }
        }

        public void Initialize()
        {
            _soundPaths["ground_step_0"] = "Sounds/Player/Footsteps/dirt_footsteps_1";
            _soundPaths["ground_step_1"] = "Sounds/Player/Footsteps/dirt_footsteps_2";
            _soundPaths["swimming"] = "Sounds/Player/Footsteps/swimming";
            _soundPaths["breathing_underwater"] = "Sounds/Player/Footsteps/breathing_underwater";

            _soundPaths["bullet_hit_wood"] = "Sounds/BulletHits/wood";
            _soundPaths["bullet_hit_body"] = "Sounds/BulletHits/body";
            _soundPaths["bullet_hit_concrete"] = "Sounds/BulletHits/concrete";
            _soundPaths["bullet_hit_metal"] = "Sounds/BulletHits/metal";
            _soundPaths["bullet_hit_dirt"] = "Sounds/BulletHits/dirt";

            _soundPaths["bear_attack"] = "Sounds/Animals/bear_attack";
            _soundPaths["bear_dead"] = "Sounds/Animals/bear_dead";

            _soundPaths["boar_attack"] = "Sounds/Animals/boar_attack";
            _soundPaths["boar_dead"] = "Sounds/Animals/boar_dead";

            _soundPaths["player_hurt"] = "Sounds/Player/player_hurt";

            _soundPaths["bowstring"] = "Sounds/Player/bowstring";
            _soundPaths["arrow"] = "Sounds/Player/arrow";
            _soundPaths["fire"] = "Sounds/fire";
            _soundPaths["break_weapon"] = "Sounds/Player/break_weapon";

            _soundPaths["airplane_pass"] = "Sounds/Mech/airplane_pass";

            _soundPaths["main_theme_1"] = "Sounds/Music/CalmBeforeTheStorm";
            _soundPaths["exigence"] = "Sounds/Music/Exigence";

            _soundPaths["button_click"] = "Sounds/UI/button_click";

            _soundPaths["rain_looped"] = "Sounds/Nature/Rain/rain_looped";
            _soundPaths["thunder_far"] = "Sounds/Nature/Rain/thunder_far";
            _soundPaths["thunder_near"] = "Sounds/Nature/Rain/thunder_near";

            _soundPaths["airplane_engine_work"] = "Sounds/Airplane/AirplaneEngineNormalWork";
            _soundPaths["airplane_crash"] = "Sounds/Airplane/AirplaneCrashLongSound";
            _soundPaths["explosion_1"] = "Sounds/Airplane/ExplosionSound";

            _soundPaths["colt_shoot"] = "Sounds/Player/colt_shoot";
            _soundPaths["colt_dry"] = "Sounds/Player/colt_dry";

            _soundPaths["ak47_shot"] = "Sounds/Weapons/AK47Shot";
            _soundPaths["m4_shot"] = "Sounds/Weapons/M4Shot";

            _soundPaths["rifle_reload"] = "Sounds/Weapons/RifleReload";
            
            // Every mapped clip is loaded up front, so later plays of these names hit the _sounds
            // cache rather than Resources.
            foreach(KeyValuePair<string, string> pair in _soundPaths)
            {
                _sounds[pair.Key] = Resources.Load<AudioClip>(pair.Value);
            }

            _commonMusicVolume = 0.5f;

            _instance = this;
            // The sources come from the first AudioSourcesManager found in the scene, replacing
            // any value set on the public field.
            AudioSources = FindObjectOfType<AudioSourcesManager>();
            _isInitialized = true;
        }

        public void PlayCommonSound(string soundName)
        {
            PlaySound(soundName, AudioSources.CommonFxSource);
        }

        /// <summary>
        /// Returns silently before Initialize or for a null or empty name. A null source falls back
        /// to the player source.
        /// </summary>
        public void PlaySound(string soundName, AudioSource audioSource = null)
        {
            if (!_isInitialized || string.IsNullOrEmpty(soundName))
                return;
            if (audioSource == null)
            {
                audioSource = AudioSources.PlayerSoundSource;
            }
            // A name missing from the cache is loaded from its path and then cached. A name with
            // no _soundPaths entry throws KeyNotFoundException.
            if (_sounds.ContainsKey(soundName))
            {
                audioSource.PlayOneShot(_sounds[soundName]);
            }
            else
            {
                _sounds[soundName] = Resources.Load<AudioClip>(_soundPaths[soundName]);
                audioSource.PlayOneShot(_sounds[soundName]);
            }
        }

        /// <summary>
        /// Stops the current music, applies _commonMusicVolume, then plays the named clip, loading
        /// and caching it the same way PlaySound does.
        /// </summary>
        public void PlayMusic(string soundName, bool looped = false)
        {
            if (!_isInitialized || string.IsNullOrEmpty(soundName))
                return;

            if (AudioSources.MusicSource != null)
            {
                AudioSources.MusicSource.Stop();
            }

            AudioSources.MusicSource.volume = _commonMusicVolume;

            if (_sounds.ContainsKey(soundName))
            {
                AudioSources.MusicSource.clip = _sounds[soundName];
                AudioSources.MusicSource.loop = looped;
                AudioSources.MusicSource.Play();
            }
            else
            {
                _sounds[soundName] = Resources.Load<AudioClip>(_soundPaths[soundName]);
                AudioSources.MusicSource.clip = _sounds[soundName];
                AudioSources.MusicSource.loop = looped;
                AudioSources.MusicSource.Play();
            }
        }

        public void StopMusic()
        {
            if (AudioSources.MusicSource != null)
            {
                AudioSources.MusicSource.Stop();
            }
        }

        /// <summary>
        /// The new volume reaches the music source at once and is also used by later PlayMusic and
        /// PlayAtmosphere calls.
        /// </summary>
        public void SetCommonMusicVolume(float musicVolume)
        {
            _commonMusicVolume = musicVolume;
            if (AudioSources.MusicSource != null)
            {
                AudioSources.MusicSource.volume = _commonMusicVolume;
            }
        }

        /// <summary>
        /// Replaces whatever is playing on the atmosphere source. With fadeIn greater than 0,
        /// playback starts at volume 0 and a coroutine raises it to volume over fadeIn seconds;
        /// otherwise it starts at volume directly. For example, (0.5, 1) reaches full volume after
        /// half a second.
        /// </summary>
        public void PlayAtmosphere(string soundName, float fadeIn=0f, float volume=1f, bool looped=true)
        {
            if (!_isInitialized || string.IsNullOrEmpty(soundName))
                return;

            if (AudioSources.AtmosphereSource != null)
            {
                AudioSources.AtmosphereSource.Stop();
            }

            AudioSources.AtmosphereSource.volume = _commonMusicVolume;

            if (!_sounds.ContainsKey(soundName))
            {
                _sounds[soundName] = Resources.Load<AudioClip>(_soundPaths[soundName]);
            }
            AudioSources.AtmosphereSource.clip = _sounds[soundName];
            AudioSources.AtmosphereSource.loop = looped;
            if (fadeIn > 0)
            {
                AudioSources.AtmosphereSource.volume = 0;
                StartCoroutine(FadeSound(AudioSources.AtmosphereSource, fadeIn, 0, volume));
            }
            else
            {
                AudioSources.AtmosphereSource.volume = volume;
            }
            AudioSources.AtmosphereSource.Play();
        }

        /// <summary>
        /// A positive fadeOut ramps from the source's current volume down to 0 and then stops it; 0
        /// or less stops it at once.
        /// </summary>
        public void StopAtmosphere(float fadeOut=0f)
        {
            if (AudioSources.AtmosphereSource != null)
            {
                if (fadeOut > 0)
                {
                    StartCoroutine(FadeSound(AudioSources.AtmosphereSource, fadeOut, AudioSources.AtmosphereSource.volume, 0, true));
                }
                else
                {
                    AudioSources.AtmosphereSource.Stop();
                }
            }
        }

        public void PlayAtmFxSound(string soundName)
        {
            PlaySound(soundName, AudioSources.AtmosphereFxSource);
        }

        /// <summary>
        /// The volume is set after each frame wait from a clamped elapsed time, so the last step
        /// lands exactly on endVolume. For example, with time 2 and a frame that overshoots to
        /// 2.03, currentTime is clamped to 2 and the factor is 1. A time of 0 or less skips the
        /// loop, and the volume is left unchanged.
        /// </summary>
        private IEnumerator FadeSound(AudioSource audioSource, float time, float startVolume, float endVolume, bool stopSound=false)
        {
            float currentTime = 0f;
            while (currentTime < time)
            {
                currentTime += Time.deltaTime;
                if (currentTime > time)
                    currentTime = time;
                yield return new WaitForEndOfFrame();
                audioSource.volume = Mathf.Lerp(startVolume, endVolume, currentTime/time);
            }

            // This stop only happens after the full fade, which is how StopAtmosphere defers it.
            if (stopSound)
            {
                audioSource.Stop();
            }
        }
    }
}
