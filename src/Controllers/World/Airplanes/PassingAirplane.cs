/*
 * Flies a hidden airplane model in a straight line along +z through its starting point and drops a
 * supply box on the way. Init stores the start position and fixed flight values. StartFlight moves
 * the plane half the flight distance back and shows it. Update then advances it each frame, plays
 * a pass sound at 35% of the distance and spawns the drop at 50%. At the far end it hides the
 * model and returns it to the start. The reward level given to StartFlight selects the material
 * pack put into the box.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Controllers.World.Airplanes
{
    public class PassingAirplane : MonoBehaviour
    {
        public GameObject AirplaneModel;
        /// <summary>
        /// True from StartFlight until the plane reaches the far end. Update does nothing while it
        /// is false.
        /// </summary>
        public bool InFlight { get; private set; }
        public AirplaneLightsController LightsController;

        private GameManager _gameManager;
        private Transform _cachedTransform;
        private Vector3 _initPosition;
        private Vector3 _startFlightPosition;

        private float _flightDistance;
        private float _flightDistancePassed;
        private float _flightSpeed;
        private float _soundPlayDistancePart;
        private float _dropPointDistancePart;
        private bool _soundPlayPointPassed;
        private bool _dropPointPassed;

        /// <summary>
        /// Stored by StartFlight and read by SetReward to limit which material pack can drop.
        /// </summary>
        private int _maxRewardLevel;

        void Awake()
        {
            // The model stays hidden until a flight starts.
            if (AirplaneModel.activeSelf)
                AirplaneModel.SetActive(false);
        }

        public void Init(GameManager gameManager, bool isNight=true)
        {
            _gameManager = gameManager;

            _cachedTransform = transform;
            _initPosition = _cachedTransform.position;

            // 6000 units at 200 units per second makes a 30 s flight. The sound comes at 2100
            // units (about 10.5 s) and the drop at 3000 units, directly over the start position
            // (about 15 s).
            _flightDistance = 6000;
            _flightSpeed = 200;
            _soundPlayDistancePart = 0.35f;
            _dropPointDistancePart = 0.5f;

            LightsController.SetMode(isNight);
        }

        public void StartFlight(int maxRewardLevel=0)
        {
            _maxRewardLevel = maxRewardLevel;
            _flightDistancePassed = 0;
            _soundPlayPointPassed = false;
            _dropPointPassed = false;

            // Only z is moved back, by 3000, so the path runs from init.z - 3000 to init.z + 3000.
            _cachedTransform.position = new Vector3(_initPosition.x, _initPosition.y, 
                _initPosition.z - _flightDistance/2);
            _startFlightPosition = _cachedTransform.position;
            AirplaneModel.SetActive(true);
            InFlight = true;
        }

        void Update()
        {
            if (InFlight)
            {
                Vector3 airplanePosition = _cachedTransform.position;
                float distancePart = _flightDistancePassed / _flightDistance;
                // The checks run before this frame's move, and each flag makes its event fire only
                // once per flight.
                if (distancePart >= _soundPlayDistancePart && !_soundPlayPointPassed)
                    PlaySound();
                if (distancePart >= _dropPointDistancePart && !_dropPointPassed)
                    MakeDrop();
                if (airplanePosition.z < _initPosition.z + _flightDistance/2)
                {
                    float distance = _flightSpeed * Time.deltaTime;
                    _flightDistancePassed += distance;
                    airplanePosition.z += distance;
                    _cachedTransform.position = airplanePosition;
                }
                else
                {
                    // Past the end point, the flight is reset so StartFlight can be called again.
                    AirplaneModel.SetActive(false);
                    InFlight = false;
                    _cachedTransform.position = _initPosition;
                }
            }
        }

        private void PlaySound()
        {
            _gameManager.SoundManager.PlaySound("airplane_pass");
            _soundPlayPointPassed = true;
        }

        private void MakeDrop()
        {
            // The box is created at the plane's current position, at the plane's altitude.
            GameObject go = _gameManager.WorldObjectsCreator.CreateAirdropObject("AirDropBox",
                gameObject.transform.position, Vector3.zero);
            Models.InventoryBox box = go.GetComponent<Models.InventoryBox>();
            if (box != null)
            {
                SetReward(box);
                box.OpeningLuckPointsReward = 1.25f;
            }
            _dropPointPassed = true;
        }

        private void SetReward(Models.InventoryBox dropBox)
        {
            dropBox.MaxSlots = 8;
            dropBox.InitialItems = new Dictionary<string, int>();

            // Integer Random.Range excludes the maximum, so this gives 1 to 7 bottles of water and
            // 2 to 3 cans of food.
            dropBox.InitialItems["Bottled Water"] = Random.Range(1, 8);
            dropBox.InitialItems["Fish Canned Food"] = Random.Range(2, 4);
            // Luck progress scales every luck-based amount below. For example, progress 0.5 gives
            // a coefficient of 2.
            float amountCoef = 1f + _gameManager.Player.PlayerStatsManager.UpgradableStats["Luck"].GetProgressToMax() * 2;

            // seeds
            int randomValue = Random.Range(0, 70);
            // randomValue runs from 0 to 69, and the seven bands of ten each map to one seed type,
            // so every box gets exactly one kind of seed. With a coefficient of 2 the count is
            // CeilToInt(Random.Range(2, 4)), that is 2 to 4.
            if (randomValue < 10)
            {
                dropBox.InitialItems["CornSeed"] = Mathf.CeilToInt(Random.Range(1 * amountCoef, 2 * amountCoef));
            }
            if (randomValue >= 10 && randomValue < 20)
            {
                dropBox.InitialItems["AubergineSeed"] = Mathf.CeilToInt(Random.Range(1 * amountCoef, 2 * amountCoef));
            }
            if (randomValue >= 20 && randomValue < 30)
            {
                dropBox.InitialItems["CarrotSeed"] = Mathf.CeilToInt(Random.Range(1 * amountCoef, 2 * amountCoef));
            }
            if (randomValue >= 30 && randomValue < 40)
            {
                dropBox.InitialItems["ChilliSeed"] = Mathf.CeilToInt(Random.Range(1 * amountCoef, 2 * amountCoef));
            }
            if (randomValue >= 40 && randomValue < 50)
            {
                dropBox.InitialItems["CucumberSeed"] = Mathf.CeilToInt(Random.Range(1 * amountCoef, 2 * amountCoef));
            }
            if (randomValue >= 50 && randomValue < 60)
            {
                dropBox.InitialItems["LettuceSeed"] = Mathf.CeilToInt(Random.Range(1 * amountCoef, 2 * amountCoef));
            }
            if (randomValue >= 60 && randomValue < 70)
            {
                dropBox.InitialItems["OnionSeed"] = Mathf.CeilToInt(Random.Range(1 * amountCoef, 2 * amountCoef));
            }

            int materialPackIndex = 0;
            // A level from 1 to 5 picks a pack index from 0 to level - 1. Any other level leaves
            // the index at 0. For example, level 3 gives ammo, metal fragments or wood planks.
            if (_maxRewardLevel > 0 && _maxRewardLevel <= 5)
            {
                materialPackIndex = Random.Range(0, _maxRewardLevel);
            }
            if (materialPackIndex == 0)
                dropBox.InitialItems["ColtAmmo"] = Mathf.CeilToInt(Random.Range(6 * amountCoef, 12 * amountCoef));
            if (materialPackIndex == 1)
                dropBox.InitialItems["MetalFragment"] = Mathf.CeilToInt(Random.Range(6 * amountCoef, 12 * amountCoef));
            if (materialPackIndex == 2)
                dropBox.InitialItems["Wood Plank"] = Mathf.CeilToInt(Random.Range(6 * amountCoef, 12 * amountCoef));
            // The glass pack is scaled from a larger range: with a coefficient of 1 it yields 40
            // to 80 fragments.
            if (materialPackIndex == 3)
                dropBox.InitialItems["GlassFragment"] = Mathf.CeilToInt(Random.Range(40 * amountCoef, 80 * amountCoef));
            if (materialPackIndex == 4)
            {
                dropBox.InitialItems["GunPowder"] = Mathf.CeilToInt(Random.Range(6 * amountCoef, 12 * amountCoef));
                dropBox.InitialItems["Glass Window Wall"] = Mathf.CeilToInt(1 * amountCoef);
            }
            if (materialPackIndex == 5)
            {
                    dropBox.InitialItems["Bed"] = Mathf.CeilToInt(Random.Range(1 * amountCoef, 2 * amountCoef));
                    dropBox.InitialItems["MetalFragment"] = Mathf.CeilToInt(
                        Random.Range(6, 10) * amountCoef);
            }

            // The item dictionary is filled before dropBox.Init runs, and the box is marked
            // undestroyable after it.
            dropBox.Name = "Air Drop";
            dropBox.Init(_gameManager);
            dropBox.Undestroyable = true;
        }
    }
}
