/*
 * Keeps the game clock, in which a 1200 s cycle stands for 24 hours. It starts at 400 s, which is
 * 400/1200 × 24 = 8:00. Init adds the day-time and weather components to this object.
 * DayTimeController is set up first because WheatherManager.Init reads the sky through
 * _gameManager.WorldController.DayTimeController. Hours and Minutes are recomputed from the cycle
 * time each frame. The per-hour temperature and light tables are indexed by Hours.
 */
using Assets.Scripts.Controllers.World.Wheather;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class WorldController : MonoBehaviour
    {
        public int Hours { get; private set; }
        public int Minutes { get; private set; }

        public DayTimeController DayTimeController { get; private set; }
        public WheatherManager WheatherManager { get; private set; }

        private float _currentMinuteInc;
        private GameManager _gameManager;

        /// <summary>
        /// This table has one entry per hour, indexed by Hours from 0 to 23.
        /// </summary>
        private List<int> _dailyTemperatures = new List<int>()
        {
            8, 7, 6, 6, 5, 5, 6, 10, 13, 17,
            20, 23, 26, 28, 27, 26, 26, 25,
            24, 22, 19, 16, 14, 10
        };

        private List<float> _dailyLightIntensity = new List<float>()
        {
            0f, 0f, 0f, 0f, .3f, .5f, .6f, 1.2f, 1.4f, 1.6f,
            1.6f, 1.6f, 1.6f, 1.6f, 1.6f, 1.6f, 1.5f, 1.4f,
            1.3f, .8f, .6f, .4f, .3f, .2f
        };

        private float _fullCycleTime = 20f * 60f;
        private float _currentCycleTime = 400f;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            DayTimeController = gameObject.AddComponent<DayTimeController>();
            DayTimeController.Init(_gameManager);

            WheatherManager = gameObject.AddComponent<WheatherManager>();
            WheatherManager.Init(_gameManager);
        }

        private void Update()
        {
            IncTime();
        }

        public float GetCurrentTemp()
        {
            return _dailyTemperatures[Hours];
        }

        public float GetCurrentLightIntensity()
        {
            // Interpolates between this hour and the next, with hour 23 wrapping to hour 0.
            // Example: at 6:30 the result is Lerp(0.6, 1.2, 0.5) = 0.9.
            return Mathf.Lerp(_dailyLightIntensity[Hours], _dailyLightIntensity[Hours < 23 ? Hours + 1 : 0], Minutes / 60f);
        }

        public float GetDayNightCycleSmoothPercent()
        {
            return _currentCycleTime / _fullCycleTime;
        }

        /// <summary>
        /// Example: a cycle time of 625 gives progress 0.5208. Hours is floor(12.5) = 12, and
        /// Minutes is floor(750) − 720 = 30.
        /// </summary>
        private void IncTime()
        {
            _currentCycleTime += Time.deltaTime;

            if (_currentCycleTime > _fullCycleTime)
            {
                _currentCycleTime -= _fullCycleTime;
            }

            float progress = _currentCycleTime / _fullCycleTime;

            Hours = Mathf.FloorToInt(progress * 24f);
            Minutes = Mathf.FloorToInt(progress * 24f * 60f) - Hours * 60;
        }

        public float GetCurrentCycleTime()
        {
            return _currentCycleTime;
        }

        /// <summary>
        /// Hours and Minutes are not recomputed until the next IncTime.
        /// </summary>
        public void SetCurrentCycleTime(float time)
        {
            _currentCycleTime = time;
        }

        public float GetFullCycleTime()
        {
            return _fullCycleTime;
        }
    }
}
