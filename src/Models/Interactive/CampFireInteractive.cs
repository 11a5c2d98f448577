/*
 * A campfire that burns wood from a two-slot input inventory and turns campfire-type items into
 * results in a two-slot output inventory. Start builds one hidden conversion panel, sizes and
 * initializes both inventories, and wires the panel's start and stop buttons to StartFire and
 * StopFire. StartFire takes one wood unit as CurrentFuel. Update counts burn time; when the fuel's
 * TimeOfBurning passes, it adds the fuel's EnergyOfBurning to an energy pool, lets RefreshCooking
 * spend it, and calls StartFire again for the next unit. Start must run before Use, IsUsing, Hit
 * or the buttons, since they use _panel and _gameManager.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.UI.InventoryControllers;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class CampFireInteractive : MonoBehaviour, IDestructibleThing, IInventoryThing, IBaseInteractive, IMoveable
    {
        public ParticleSystem SmokeParticles;
        public GameObject LightGameObject;
        /// <summary>
        /// Start sets slot counts on and initializes whichever inventories these fields hold at
        /// that moment, then hands them to the panel.
        /// </summary>
        public InventoryBase SourceInventory = new InventoryBase();
        public InventoryBase DestinationInventory = new InventoryBase();
        public ItemHolder CurrentFuel;
        public AudioSource AudioSource;
        public GameObject CampFirePanelPrefab;
        public float StrengthPoints;
        public bool OneTimeUse { get; set; }
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        private float _maxHp;
        private Transform _oldParentTransform;
        private GameManager _gameManager;
        private ItemConvertPanel _panel;
        /// <summary>
        /// Energy carried between burns: each finished fuel unit adds its EnergyOfBurning, and each
        /// cooked item subtracts its EnergyToCook.
        /// </summary>
        private float _energyAccumulated;
        /// <summary>
        /// Seconds the current fuel has burned, compared against _currentBurnOutTime, which is that
        /// fuel's TimeOfBurning.
        /// </summary>
        private float _currentBurnTime;
        private float _currentBurnOutTime;
        private bool _isBurning;
        private bool _isUsing;

        private void Awake()
        {
            MainGameObject = gameObject;
        }

        private void Start()
        {
            _gameManager = FindObjectOfType<GameManager>();
            _panel = _gameManager.DisplayManager.ShowView(CampFirePanelPrefab) as ItemConvertPanel;
            SourceInventory.MaxSlotsAmount = 2;
            DestinationInventory.MaxSlotsAmount = 2;
            SourceInventory.Init();
            DestinationInventory.Init();
            _panel.InputInventory = SourceInventory;
            _panel.OutputInventory = DestinationInventory;
            _panel.Init(_gameManager);
            _panel.Hide();
            // The button callbacks pass the clicked GameObject, which is why StartFire and
            // StopFire take an unused parameter.
            UIEventListener.Get(_panel.StartConvertButton).onClick += StartFire;
            UIEventListener.Get(_panel.StopConvertButton).onClick += StopFire;

            LightGameObject.SetActive(false);

            // The maximum is whatever StrengthPoints holds when Start runs.
            _maxHp = StrengthPoints;
        }

        private void Update()
        {
            if (_isBurning)
            {
                _currentBurnTime += Time.deltaTime;

                // For example, with TimeOfBurning 10 the fuel finishes on the first frame where
                // the summed frame times reach 10 seconds.
                if (_currentBurnTime >= _currentBurnOutTime)
                {
                    // Energy is credited only when a unit burns out; stopping early credits
                    // nothing for that unit.
                    _energyAccumulated += CurrentFuel.Item.EnergyOfBurning;

                    RefreshCooking();

                    // The spent fuel is cleared before StartFire, so StartFire looks for fresh
                    // wood instead of resuming. With no wood left, it finds none and the fire
                    // stays out.
                    CurrentFuel = null;
                    _currentBurnTime = 0f;
                    _isBurning = false;
                    SmokeParticles.Stop();
                    LightGameObject.SetActive(false);
                    AudioSource.Stop();

                    StartFire();
                }
            }
        }

        public void StartFire(GameObject go = null)
        {
            if (_isBurning)
            {
                return;
            }

            // Resume path: StopFire keeps CurrentFuel and the burn time. For example, a 10-second
            // unit stopped at 4 seconds burns 6 more after restarting.
            if (CurrentFuel != null && CurrentFuel.Amount > 0)
            {
                _currentBurnOutTime = CurrentFuel.Item.TimeOfBurning;
                _isBurning = true;
                SmokeParticles.Play();
                LightGameObject.SetActive(true);
                AudioSource.Play();
                
                return;
            }

            // Takes one unit from the first slot that holds WoodResource with a positive amount,
            // then returns.
            for (int i = 0; i < SourceInventory.Slots.Count; i++)
            {
                var slot = SourceInventory.Slots[i];

                if (slot != null && slot.Item is WoodResource && slot.Amount > 0)
                {
                    if (CurrentFuel == null || CurrentFuel.Amount == 0)
                    {
                        CurrentFuel = new ItemHolder(slot.Item, 1);

                        slot.ChangeAmount(-1);

                        _currentBurnOutTime = CurrentFuel.Item.TimeOfBurning;

                        if (slot.Amount == 0)
                        {
                            // An emptied slot is set to null so later loops skip it.
                            SourceInventory.Slots[i] = null;
                        }

                        _panel.Refresh();

                        _isBurning = true;
                        SmokeParticles.Play();
                        LightGameObject.SetActive(true);
                        AudioSource.Play();
                        // The achievement is unlocked each time a new wood unit is taken, but not
                        // on the resume path.
                        _gameManager.Achievements.UnlockAchievement(AchievementType.Firemage);
                        return;
                    }
                }
            }
        }

        public void StopFire(GameObject go = null)
        {
            _isBurning = false;
            SmokeParticles.Stop();
            LightGameObject.SetActive(false);
            AudioSource.Stop();
        }

        private void RefreshCooking()
        {
            bool hasCookable = false;
            for (int i = 0; i < SourceInventory.Slots.Count; i++)
            {
                var slot = SourceInventory.Slots[i];

                // Only items with a cooking result and the Campfire converter type count; the
                // other slots are ignored.
                if (slot != null && slot.Amount > 0 && slot.Item.CookingResult != null && slot.Item.ItemConverterType == ItemConverterType.Campfire)
                {
                    hasCookable = true;

                    // The comparison is strict, so an item costing 50 does not cook with exactly
                    // 50 energy. Each slot cooks at most one unit per call. With 100 energy and
                    // two items costing 30 each, both cook once and 40 remains.
                    if (slot.Item.EnergyToCook < _energyAccumulated)
                    {
                        _energyAccumulated -= slot.Item.EnergyToCook;
                        slot.ChangeAmount(-1);

                        foreach (KeyValuePair<ItemBase, int> result in slot.Item.CookingResult)
                        {
                            PlaceResult(new ItemHolder(result.Key, result.Value));
                        }

                        if (slot.Amount == 0)
                        {
                            SourceInventory.Slots[i] = null;
                        }

                        _panel.Refresh();
                    }
                }
            }

            // When nothing cookable is in the input, the pool is emptied, so energy cannot be
            // banked before food is added.
            if (!hasCookable)
            {
                _energyAccumulated = 0f;
            }
        }

        private void PlaceResult(ItemHolder itemHolder)
        {
            DestinationInventory.Add(itemHolder);
            _panel.Refresh();
        }

        public bool Use(PlayerViewController pvc = null)
        {
            if (!_panel.IsShowing)
            {
                _panel.Show();
                _panel.Refresh();
            }
            else
            {
                _panel.Hide();
            }

            return true;
        }

        public bool IsUsing()
        {
            // Derived from panel visibility on every call; Grab and Place do not affect it.
            _isUsing = false;

            if (_panel.IsShowing)
            {
                _isUsing = true;
            }

            return _isUsing;
        }

        public void Hit(ItemHolder item)
        {
            StrengthPoints -= item.Item.DamagePoints;

            if (StrengthPoints <= 0)
            {
                SelfDestroy();
            }
        }

        public float GetHp()
        {
            return StrengthPoints;
        }

        public float GetMaxHp()
        {
            return _maxHp;
        }

        public List<InventoryBase> GetInventoryList()
        {
            return new List<InventoryBase> { SourceInventory, DestinationInventory };
        }

        public void SetInventoryList(List<InventoryBase> inventoryList)
        {
            // A null or empty list keeps the current inventories; otherwise the first entry is the
            // input and the second is the output.
            if (inventoryList != null && inventoryList.Count > 0 )
            {
                SourceInventory = inventoryList[0];
                DestinationInventory = inventoryList[1];
            }
        }

        public bool Grab(PlayerViewController player)
        {
            // Saved so Place can reparent the fire; the body is kinematic while carried so physics
            // leaves it alone.
            _oldParentTransform = transform.parent;
            transform.parent = player.DropObjectSpawnPlace.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            GetComponent<Rigidbody>().isKinematic = true;
            return true;
        }

        public bool Place()
        {
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;
            return true;
        }

        private void SelfDestroy()
        {
            // The same removal path is used whenever strength drops to zero or below in Hit.
            _gameManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }

        /// <summary>
        /// The panel made in Start lives under the interface, so it goes with this camp fire.
        /// </summary>
        private void OnDestroy()
        {
            if (_panel != null)
            {
                Destroy(_panel.gameObject);
            }
        }
    }
}
