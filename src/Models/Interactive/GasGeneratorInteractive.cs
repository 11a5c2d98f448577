using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models.Items.Common;
using Assets.Scripts.Models.Items.Liquids;
using Assets.Scripts.UI.InventoryControllers;
using UnityEngine;

namespace Assets.Scripts.Models.Interactive
{
    /// <summary>
    /// A placed gas generator that powers one line while it runs and burns the gasoline in its
    /// tank. Gasoline cans put in its fuel slots are poured into the tank with the charge button.
    /// It registers with ElectricityManager in Start.
    /// </summary>
    public class GasGeneratorInteractive : MonoBehaviour, IDestructibleThing, IBaseInteractive, IMoveable, IInventoryThing
    {
        /// <summary>
        /// Fuel burnt per second at full load: a full default tank of 60 lasts one game day (1200 s).
        /// </summary>
        private const float FullLoadFuelPerSecond = 0.05f;

        /// <summary>
        /// Share of the full-load burn that a running generator uses even with nothing on its line.
        /// </summary>
        private const float IdleLoad = 0.1f;

        public GameObject GeneratorPanelPrefab;
        public int GeneratorPower;
        public float MaxFuelAmount;
        public float StrengthPoints;
        /// <summary>
        /// The fuel slots shown by the panel. Start sizes it to the panel's slot count.
        /// </summary>
        public InventoryBase FuelInventory = new InventoryBase();

        public bool OneTimeUse { get; set; }
        public GameObject MainGameObject { get; set; }
        public int GlobalId { get; set; }

        /// <summary>
        /// The line this generator feeds. It is -1 until Start registers the generator: a line set
        /// before that (a restored save) is kept, otherwise ElectricityManager picks a free one.
        /// </summary>
        public int CurrentLineId { get; set; }
        public bool IsWorking { get; private set; }
        public float CurrentFuelAmount { get; set; }
        public GameManager GameManager { get; private set; }

        public Action<GasGeneratorInteractive> OnLineChangeAction;
        public Action<GasGeneratorInteractive> OnStateChangeAction;

        private float _maxHp;
        private GeneratorPanel _panel;
        private Transform _oldParentTransform;

        private bool _isUsing;
        private bool _isInitialized;

        private void Awake()
        {
            MainGameObject = gameObject;
            CurrentLineId = -1;

            // Zero means no value was set in the Inspector, so the defaults are 1000 W and a tank
            // of 60.
            if (GeneratorPower == 0)
            {
                GeneratorPower = 1000;
            }
            if (MaxFuelAmount <= 0f)
            {
                MaxFuelAmount = 60f;
            }
        }

        private void Start()
        {
            GameManager = FindObjectOfType<GameManager>();
            _panel = GameManager.DisplayManager.ShowView(GeneratorPanelPrefab) as GeneratorPanel;

            // One fuel slot per panel slot. Init keeps stacks already in the inventory.
            FuelInventory.MaxSlotsAmount = _panel.SlotsCount;
            FuelInventory.Init();
            _panel.MainInventory = FuelInventory;
            _panel.Init(GameManager);
            _panel.InitGenerator(this);
            _panel.Hide();
            UIEventListener.Get(_panel.StartStopButton).onClick += StartStopGenerator;
            UIEventListener.Get(_panel.ChargeButton).onClick += ChargeGenerator;

            _maxHp = StrengthPoints;
            GameManager.ElectricityManager.AddGenerator(this, CurrentLineId);
            _isInitialized = true;
        }

        private void Update()
        {
            if (!_isInitialized || !IsWorking)
            {
                return;
            }

            BurnFuel(Time.deltaTime);
        }

        /// <summary>
        /// The burn follows the load on the line against GeneratorPower, capped at full load, and
        /// never falls below IdleLoad. For example, 500 W on a 1000 W generator burns 0.025 a
        /// second. The generator stops when the tank runs dry.
        /// </summary>
        private void BurnFuel(float deltaTime)
        {
            var load = (float)GameManager.ElectricityManager.GetConsumptionOnLine(CurrentLineId) / GeneratorPower;
            load = Mathf.Clamp(load, IdleLoad, 1f);

            CurrentFuelAmount -= FullLoadFuelPerSecond * load * deltaTime;

            if (CurrentFuelAmount <= 0f)
            {
                CurrentFuelAmount = 0f;
                SetWorking(false);
            }
        }

        /// <summary>
        /// Turns the generator on, if its tank holds fuel, or off.
        /// </summary>
        public void StartStopGenerator(GameObject go = null)
        {
            SetWorking(!IsWorking && CurrentFuelAmount > 0f);
        }

        /// <summary>
        /// Pours gasoline cans from the fuel slots, in slot order, into the free space of the tank.
        /// A can keeps what does not fit: with a tank at 45 of 60 and a can holding 20, the tank
        /// ends at 60 and the can keeps 5.
        /// </summary>
        public void ChargeGenerator(GameObject go = null)
        {
            for (int i = 0; i < FuelInventory.Slots.Count; i++)
            {
                var freeSpace = MaxFuelAmount - CurrentFuelAmount;
                if (freeSpace <= 0f)
                {
                    break;
                }

                var slot = FuelInventory.Slots[i];
                if (slot == null)
                {
                    continue;
                }

                var gasCan = slot.Item as FluidCanItem;
                if (gasCan != null && gasCan.LiquidItem is Gasoline && gasCan.FluidAmount > 0f)
                {
                    var poured = Mathf.Min(freeSpace, gasCan.FluidAmount);
                    CurrentFuelAmount += poured;
                    gasCan.FluidAmount -= poured;
                }
            }

            _panel.Refresh();
        }

        /// <summary>
        /// OnStateChangeAction is raised only when the state really changes.
        /// </summary>
        private void SetWorking(bool isWorking)
        {
            if (IsWorking == isWorking)
            {
                return;
            }

            IsWorking = isWorking;
            UpdateStartStopButton();

            if (OnStateChangeAction != null)
            {
                OnStateChangeAction(this);
            }
        }

        private void UpdateStartStopButton()
        {
            // The button shows the action it will perform, so it reads "off" while the generator
            // runs. It is found while the panel is hidden too, since the tank can run dry then.
            _panel.StartStopButton.GetComponentInChildren<UISprite>(true).color = IsWorking ? _panel.StopColor : _panel.StartColor;
            _panel.StartStopButton.GetComponentInChildren<UILabel>(true).text = Localization.Get(IsWorking ? "label-off" : "label-on");
        }

        /// <summary>
        /// Moves to the next line up or down that no other generator holds, wrapping within 0 to
        /// 1000. OnLineChangeAction fires after every change.
        /// </summary>
        public void PlusPowerLine(bool up)
        {
            CurrentLineId = GameManager.ElectricityManager.GetNextFreeLine(CurrentLineId, up);

            if (OnLineChangeAction != null)
            {
                OnLineChangeAction(this);
            }
        }

        public bool Use(PlayerViewController pvc = null)
        {
            if (!_panel.IsShowing)
            {
                _panel.Show();
                _panel.Refresh();
                UpdateStartStopButton();
            }
            else
            {
                _panel.Hide();
            }

            return true;
        }

        public bool IsUsing()
        {
            _isUsing = false;

            if (_panel.IsShowing)
            {
                _isUsing = true;
            }

            // True while the panel is open.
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
            return new List<InventoryBase> { FuelInventory };
        }

        /// <summary>
        /// The panel is bound in Start, so a replacement made later is not what the panel shows.
        /// </summary>
        public void SetInventoryList(List<InventoryBase> inventoryList)
        {
            if (inventoryList != null && inventoryList.Count > 0)
            {
                FuelInventory = inventoryList[0];
            }
        }

        /// <summary>
        /// The generator stops first, so its line loses power.
        /// </summary>
        private void SelfDestroy()
        {
            SetWorking(false);
            GameManager.WorldObjectsCreator.RemoveGroundPlacementObject(this);
        }

        /// <summary>
        /// While carried, the generator is parented to the player's drop spot and made kinematic.
        /// Place restores the old parent.
        /// </summary>
        public bool Grab(PlayerViewController player)
        {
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
    }
}
