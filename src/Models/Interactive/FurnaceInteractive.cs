/*
 * A furnace that burns wood from a four-slot input inventory and turns furnace-type items into
 * results in a four-slot output inventory. Start builds one hidden conversion panel, sizes and
 * initializes both inventories, wires the start and stop buttons, and then sets _isInitialized so
 * Update starts counting. Each burning wood unit lasts its TimeOfBurning. When it ends, its
 * EnergyOfBurning joins an energy pool that RefreshCooking spends on one unit per cookable slot,
 * and StartFire takes the next wood. The Woods object and the light show only while something is
 * burning.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.UI.InventoryControllers;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    public class FurnaceInteractive : MonoBehaviour, IDestructibleThing, IInventoryThing, IBaseInteractive, IMoveable
    {
        public ParticleSystem SmokeParticles;
        public GameObject Woods;
        public GameObject LightGameObject;
        /// <summary>
        /// Start sets slot counts on and initializes whichever inventories these fields hold when
        /// it runs, then gives the same objects to the panel.
        /// </summary>
        public InventoryBase SourceInventory = new InventoryBase();
        public InventoryBase DestinationInventory = new InventoryBase();
        public ItemHolder CurrentFuel;
        public GameObject FurnacePanelPrefab;
        public float StrengthPoints;
        public bool OneTimeUse { get; set; }
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        private float _maxHp;
        private GameManager _gameManager;
        private ItemConvertPanel _panel;
        private Transform _oldParentTransform;
        /// <summary>
        /// Energy pool: raised by each finished fuel unit's EnergyOfBurning, lowered by each cooked
        /// item's EnergyToCook, and zeroed when nothing cookable is present.
        /// </summary>
        private float _energyAccumulated;
        private float _currentBurnTime;
        /// <summary>
        /// Set from the current fuel's TimeOfBurning whenever a burn starts or resumes.
        /// </summary>
        private float _currentBurnOutTime;
        private bool _isBurning;
        private bool _isUsing;
        /// <summary>
        /// Prevents Update from touching the fuel before Start has finished.
        /// </summary>
        private bool _isInitialized;

        private void Awake()
        {
            MainGameObject = gameObject;
        }

        private void Start()
        {
            _gameManager = FindObjectOfType<GameManager>();
            _panel = _gameManager.DisplayManager.ShowView(FurnacePanelPrefab) as ItemConvertPanel;
            SourceInventory.MaxSlotsAmount = 4;
            DestinationInventory.MaxSlotsAmount = 4;
            SourceInventory.Init();
            DestinationInventory.Init();
            _panel.InputInventory = SourceInventory;
            _panel.OutputInventory = DestinationInventory;
            _panel.Init(_gameManager);
            _panel.Hide();
            // The button callbacks pass the clicked GameObject, which StartFire and StopFire
            // accept and ignore.
            UIEventListener.Get(_panel.StartConvertButton).onClick += StartFire;
            UIEventListener.Get(_panel.StopConvertButton).onClick += StopFire;

            LightGameObject.SetActive(false);

            // The maximum is StrengthPoints as it stands when Start runs.
            _maxHp = StrengthPoints;
            _isInitialized = true;
        }

        private void Update()
        {
            if (!_isInitialized)
            {
                return;
            }

            if (_isBurning)
            {
                _currentBurnTime += Time.deltaTime;

                // For example, wood with TimeOfBurning 8 finishes on the first frame where the
                // summed frame times reach 8 seconds.
                if (_currentBurnTime >= _currentBurnOutTime)
                {
                    // Energy is credited only when a unit burns out; a unit stopped with StopFire
                    // adds nothing until it finishes.
                    _energyAccumulated += CurrentFuel.Item.EnergyOfBurning;

                    RefreshCooking();

                    // The finished fuel is cleared before StartFire, so StartFire loads new wood.
                    // If the input holds none, the furnace stays out.
                    CurrentFuel = null;
                    _currentBurnTime = 0f;
                    _isBurning = false;
                    SmokeParticles.Stop();
                    Woods.SetActive(false);
                    LightGameObject.SetActive(false);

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

            // Resume path: StopFire keeps CurrentFuel and the elapsed burn time. For example, a
            // unit stopped 3 seconds into 8 burns 5 more after restarting.
            if (CurrentFuel != null && CurrentFuel.Amount > 0)
            {
                _currentBurnOutTime = CurrentFuel.Item.TimeOfBurning;
                _isBurning = true;
                SmokeParticles.Play();
                Woods.SetActive(true);
                LightGameObject.SetActive(true);
                
                return;
            }

            // Scans the slots in order and takes a single unit from the first one holding
            // WoodResource with a positive amount.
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
                            // An emptied slot becomes null so later scans skip it.
                            SourceInventory.Slots[i] = null;
                        }

                        _panel.Refresh();

                        _isBurning = true;
                        SmokeParticles.Play();
                        Woods.SetActive(true);
                        LightGameObject.SetActive(true);
                        return;
                    }
                }
            }
        }

        public void StopFire(GameObject go = null)
        {
            _isBurning = false;
            SmokeParticles.Stop();
            Woods.SetActive(false);
            LightGameObject.SetActive(false);
        }

        private void RefreshCooking()
        {
            bool hasCookable = false;
            for (int i = 0; i < SourceInventory.Slots.Count; i++)
            {
                var slot = SourceInventory.Slots[i];

                // Only items with a cooking result and the Furnace converter type are considered;
                // the rest are ignored.
                if (slot != null && slot.Amount > 0 && slot.Item.CookingResult != null && slot.Item.ItemConverterType == ItemConverterType.Furnace)
                {
                    hasCookable = true;

                    // Strict comparison: an item costing 40 needs more than 40 energy. With 100
                    // energy and two slots costing 40 each, both cook one unit and 20 is carried
                    // over.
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

            // Without any cookable input the pool is reset, so energy is not stored up ahead of
            // ore or food.
            if (!hasCookable)
            {
                _energyAccumulated = 0f;
            }
        }

        private void PlaceResult(ItemHolder itemHolder)
        {
            DestinationInventory.Add(itemHolder);
            // Refreshed after each result so the output slots show it at once.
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
            // Recomputed from panel visibility each call; carrying the furnace does not change it.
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
            // A null or empty list keeps the existing inventories; otherwise entry 0 becomes the
            // input and entry 1 the output.
            if (inventoryList != null && inventoryList.Count > 0 )
            {
                SourceInventory = inventoryList[0];
                DestinationInventory = inventoryList[1];
            }
        }

        private void SelfDestroy()
        {
            // Reached from Hit once strength is zero or below.
            _gameManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }

        /// <summary>
        /// The panel made in Start lives under the interface, so it goes with this furnace.
        /// </summary>
        private void OnDestroy()
        {
            if (_panel != null)
            {
                Destroy(_panel.gameObject);
            }
        }

        public bool Grab(PlayerViewController player)
        {
            // The old parent is kept for Place, and the body turns kinematic so physics does not
            // move the furnace while carried.
            _oldParentTransform = transform.parent;
            transform.parent = player.DropObjectSpawnPlace.transform;
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            GetComponent<Rigidbody>().isKinematic = true;
            return true;
        }

        public bool Place()
        {
            // Restores the parent saved by Grab and gives physics control back.
            transform.parent = _oldParentTransform;
            GetComponent<Rigidbody>().isKinematic = false;
            return true;
        }
    }
}
