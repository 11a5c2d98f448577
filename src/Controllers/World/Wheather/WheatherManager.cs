/*
 * Runs a repeating rain cycle around the player. Init spawns the rain prefab, sets clear-sky
 * clouds and schedules the first rain. Update counts down, then starts the StartRain coroutine.
 * That coroutine darkens the sky and raises drop emission over 60 s, and the rain then lasts
 * 100–200 s with lightning flashes. StopRain fades everything back over 20 s and schedules the
 * next rain. The flags _isStartRaining, _isRaining and _isStopRaining mark the phases and stop
 * Update from launching the same coroutine twice. Init must run before the first Update, which
 * reads _gameManager.
 */
using Assets.Scripts.Sound;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Wheather
{
    public class WheatherManager : MonoBehaviour
    {
        private GameManager _gameManager;

        private Transform _rainPlace;
        private TOD_Sky _skyController;
        private GameObject _rainObject;
        private MeshParticleEmitter _rainDropsEmitter;
        private ParticleRenderer _rainParticleRenderer;

        private bool _isRaining;
        private bool _isStartRaining;
        private bool _isStopRaining;

        private float _flashTimer;

        private float _rainTime;
        /// <summary>
        /// This starting value is replaced in Init by a random 90–240 s.
        /// </summary>
        private float _timeToNextRain = 120f;

        /// <summary>
        /// These are the peak emission rates. StartRain and StopRain scale them by fade progress,
        /// so halfway through a fade the emitter runs at 50–500 drops.
        /// </summary>
        private int _maxRainDrops = 1000;
        private int _minRainDrops = 100;

        /// <summary>
        /// Sets the clear-sky cloud look and hides the rain. The coverage here is 0.1, while
        /// StopRain ends at 0.2.
        /// </summary>
        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _skyController = _gameManager.WorldController.DayTimeController.SkyController;
            _rainObject = _gameManager.ResourcesManager.Instantiate("Prefabs/RainPrefab");
            _rainObject.transform.parent = transform;
            _rainPlace = _rainObject.transform;
            _rainDropsEmitter = _rainObject.GetComponent<MeshParticleEmitter>();
            _rainParticleRenderer = _rainObject.GetComponent<ParticleRenderer>();

            _skyController.Clouds.Brightness = 1f;
            _skyController.Clouds.Coverage = .1f;
            _skyController.Clouds.Opacity = .2f;
            _skyController.Clouds.Size = 3f;

            _rainPlace.gameObject.SetActive(false);
            _isRaining = false;
            _isStopRaining = false;

            LensFlare flare = _skyController.gameObject.GetComponentInChildren<LensFlare>();

            if (flare != null)
            {
                flare.enabled = true;
            }

            _timeToNextRain = Random.Range(90f, 240f);
            // The first lightning flash comes 3 s after the rain reaches full strength; later ones
            // come every 15–30 s.
            _flashTimer = 3f;
        }

        private void Update()
        {
            float deltaTime = Time.deltaTime;

            // During any rain phase the rain object stays 15 units above the player, so a small
            // emitter covers the view wherever the player goes.
            if (_isStartRaining || _isRaining || _isStopRaining)
            {
                Vector3 playerPos = _gameManager.Player.CachedTransform.position;
                playerPos.y += 15f;
                _rainPlace.position = playerPos;

                // Only the renderer is hidden underwater. Emission and the rain timing keep
                // running, so the rain is visible again at once on surfacing.
                if (_gameManager.Player.IsUnderWater)
                {
                    if (_rainParticleRenderer.enabled)
                    {
                        _rainParticleRenderer.enabled = false;
                    }
                }
                else
                {
                    if (!_rainParticleRenderer.enabled)
                    {
                        _rainParticleRenderer.enabled = true;
                    }
                }
            }
            else
            {
                // This is a fallback hide; StopRain already deactivates the object at its end.
                if (_rainPlace.gameObject.activeSelf)
                {
                    _rainPlace.gameObject.SetActive(false);
                }
            }

            if (_isRaining)
            {
                _rainTime -= deltaTime;

                // Flashes only happen while rain time remains, never during the stop fade.
                if (_rainTime > 0f)
                {
                    _flashTimer -= deltaTime;
                    if (_flashTimer < 0f)
                    {
                        StartCoroutine(LightFlash());
                        _flashTimer = Random.Range(15f, 30f);
                    }
                }
                else if (!_isStopRaining)
                {
                    // _isRaining stays true for the whole StopRain fade. This guard keeps a second
                    // StopRain from starting while _rainTime keeps falling below zero.
                    StartCoroutine(StopRain(20f));
                }
            }
            else
            {
                // The countdown runs only outside the raining phase. During StartRain it stays at
                // or below zero, so _isStartRaining is what prevents a second start.
                if (_timeToNextRain > 0f)
                {
                    _timeToNextRain -= deltaTime;
                }
                else
                {
                    if (!_isStartRaining)
                    {
                        // These arguments override the defaults: a 60 s fade-in, then rain lasting
                        // 100–200 s.
                        StartCoroutine(StartRain(60f, 100f, 200f));
                    }
                }
            }
        }

        private IEnumerator StartRain(float startTime, float rainMinTime = 30f, float rainMaxTime = 60f)
        {
            _isStartRaining = true;

            // The flare stays off for the whole rain and is turned back on only at the end of
            // StopRain.
            LensFlare flare = _skyController.gameObject.GetComponentInChildren<LensFlare>();

            if (flare != null)
            {
                flare.enabled = false;
            }

            // Both lights dim, so a rain that runs into the night or the day stays dark: the day
            // light to 0.4 and the night light to 0.4 × 0.4 = 0.16.
            float startLightIntensity = _skyController.Day.LightIntensity;
            float startNightLightIntensity = _skyController.Night.LightIntensity;

            float startCloudBr = _skyController.Clouds.Brightness;
            float startCloudCov = _skyController.Clouds.Coverage;
            float startCloudOp = _skyController.Clouds.Opacity;
            float startCloudSize = _skyController.Clouds.Size;
            // Emission is zeroed before the object is activated, so the first frame shows no drops
            // instead of the emitter's previous rate.
            _rainDropsEmitter.minEmission = 0f;
            _rainDropsEmitter.maxEmission = 0f;

            _rainPlace.gameObject.SetActive(true);

            float currentTime = 0f;
            while (currentTime < startTime)
            {
                currentTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();

                // Example: with startTime 60 and currentTime 30, progress is 0.5. Coverage is then
                // Lerp(0.1, 0.9, 0.5) = 0.5, and maxEmission is 1000 × 0.5 = 500. Mathf.Lerp
                // clamps progress, so an overshoot on the last frame cannot push the sky values
                // past their targets.
                float progress = currentTime / startTime;
                _skyController.Day.LightIntensity = Mathf.Lerp(startLightIntensity, .4f, progress);
                _skyController.Night.LightIntensity = Mathf.Lerp(startNightLightIntensity, .4f * .4f, progress);
                _skyController.Clouds.Brightness = Mathf.Lerp(startCloudBr, .4f, progress);
                _skyController.Clouds.Coverage = Mathf.Lerp(startCloudCov, .9f, progress);
                _skyController.Clouds.Opacity = Mathf.Lerp(startCloudOp, 1f, progress);
                _skyController.Clouds.Size = Mathf.Lerp(startCloudSize, 6f, progress);
                _rainDropsEmitter.minEmission = _minRainDrops * progress;
                _rainDropsEmitter.maxEmission = _maxRainDrops * progress;
            }

            // The rain loop sound starts only once the fade-in has finished.
            _gameManager.SoundManager.PlayAtmosphere(FallStaticFxSounds.rain_looped + "", 1f, .3f, true);

            // The rain duration is drawn only now, so the countdown in Update starts after the
            // fade-in.
            _rainTime = Random.Range(rainMinTime, rainMaxTime);

            _isRaining = true;
            _isStartRaining = false;
        }

        /// <summary>
        /// Reverses StartRain toward clear sky: the day light goes back to 1.3 and the night light
        /// to 0.4, whichever time it is. The rain sound fades in 5 s, faster than the visuals.
        /// </summary>
        private IEnumerator StopRain(float stopTime)
        {
            _isStopRaining = true;
            float startLightIntensity = _skyController.Day.LightIntensity;
            float startNightLightIntensity = _skyController.Night.LightIntensity;

            float startCloudBr = _skyController.Clouds.Brightness;
            float startCloudCov = _skyController.Clouds.Coverage;
            float startCloudOp = _skyController.Clouds.Opacity;
            float startCloudSize = _skyController.Clouds.Size;

            // The sound fade begins at the start of the visual fade.
            _gameManager.SoundManager.StopAtmosphere(5f);

            float currentTime = 0f;
            while (currentTime < stopTime)
            {
                currentTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();

                float progress = currentTime / stopTime;
                _skyController.Day.LightIntensity = Mathf.Lerp(startLightIntensity, 1.3f, progress);
                _skyController.Night.LightIntensity = Mathf.Lerp(startNightLightIntensity, .4f, progress);
                _skyController.Clouds.Brightness = Mathf.Lerp(startCloudBr, 1f, progress);
                _skyController.Clouds.Coverage = Mathf.Lerp(startCloudCov, .2f, progress);
                _skyController.Clouds.Opacity = Mathf.Lerp(startCloudOp, .2f, progress);
                _skyController.Clouds.Size = Mathf.Lerp(startCloudSize, 3f, progress);
                // Emission falls from the peak to zero as progress goes from 0 to 1.
                _rainDropsEmitter.minEmission = _minRainDrops * (1f - progress);
                _rainDropsEmitter.maxEmission = _maxRainDrops * (1f - progress);
            }

            var flare = _skyController.gameObject.GetComponentInChildren<LensFlare>();

            if (flare != null)
            {
                flare.enabled = true;
            }

            // Later gaps between rains are 600–1200 s, much longer than the first gap after Init.
            _timeToNextRain = Random.Range(600f, 1200f);
            _rainPlace.gameObject.SetActive(false);
            _isRaining = false;
            _isStopRaining = false;
        }

        /// <summary>
        /// Ramps the day light and cloud brightness linearly from 0.4 to 1.9 over 0.2 s, then back
        /// down over about the same time. It then waits 0.6 s and plays thunder. The 0.4 base is
        /// the day light StartRain leaves during rain, so the flash returns to the rain level.
        /// </summary>
        private IEnumerator LightFlash()
        {
            float currentTime = 0f;
            float flashTime = .2f;

            while (currentTime < flashTime)
            {
                currentTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
                _skyController.Day.LightIntensity = .4f + 1.5f * (currentTime / flashTime);
                _skyController.Clouds.Brightness = .4f + 1.5f * (currentTime / flashTime);
            }

            while (currentTime > 0f)
            {
                currentTime -= Time.deltaTime;
                yield return new WaitForEndOfFrame();
                _skyController.Day.LightIntensity = .4f + 1.5f * (currentTime / flashTime);
                _skyController.Clouds.Brightness = .4f + 1.5f * (currentTime / flashTime);
            }

            // Random.Range(0, 100) returns an integer from 0 to 99. The 49 values from 51 to 99
            // choose far thunder and the 51 values from 0 to 50 choose near thunder.
            string soundName = Random.Range(0, 100) > 50 ? FallStaticFxSounds.thunder_far + "" : FallStaticFxSounds.thunder_near + "";
            yield return new WaitForSeconds(.6f);
            _gameManager.SoundManager.PlayAtmFxSound(soundName);
        }

        private void OnDestroy()
        {
            // The sound stops with no fade, the rain object is destroyed, and the coroutines are
            // halted so no running fade or flash keeps writing to the sky.
            _gameManager.SoundManager.StopAtmosphere(0f);
            Destroy(_rainObject);
            StopAllCoroutines();
        }
    }
}
