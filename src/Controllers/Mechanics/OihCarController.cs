/*
 * Runs a drivable car that the player enters and leaves, with fuel, wear on each part, a trunk and
 * repair from the player's inventory. Init must run first. It fills the part dictionaries, sets
 * MaxGasLevel, builds the trunk and attaches a hood controller. SetCarData and Update read that
 * state and do nothing useful before Init. Use switches between inside and outside. Update then
 * either brakes the empty car and watches for it lying on its side, or turns the accel and
 * steering modifiers into vehicle inputs, burns fuel by speed, wears parts and moves the dashboard
 * arrows.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Controllers.World.Technics;

namespace Assets.Scripts.Controllers.Mechanics
{
    public class OihCarController : MonoBehaviour, IBaseInteractive
    {
        public bool OneTimeUse { get; set; }

        /// <summary>
        /// Added to the throttle each frame while driving and kept within -1..1. A value of zero
        /// drops the throttle to zero at once instead of letting it ease off.
        /// </summary>
        public float AccelModifier { get; set; }

        /// <summary>
        /// Works like AccelModifier but for steering. It builds up per frame within -1..1, and zero
        /// centres the steering at once.
        /// </summary>
        public float SteeringModifier { get; set; }

        /// <summary>
        /// SwitchHeadlight flips this light and CarHeadlightGo each from its own current state, so
        /// they only stay in step if they start in step.
        /// </summary>
        public Light CarHeadlight;

        public GameObject CarHeadlightGo;

        /// <summary>
        /// Turned on its local z axis by -100 degrees per unit of steer input, and reset to zero
        /// when the player gets out.
        /// </summary>
        public Transform SteeringWheelObject;

        public GameObject TrunkObject;

        public GameObject HoodObject;

        public Transform SpeedArrow;

        public Transform GasLevelArrow;

        public Transform RpmArrow;

        /// <summary>
        /// Given in the same units as MaxGasLevel (60), not as a percentage. Init turns it into the
        /// Gasoline percentage.
        /// </summary>
        public float InitGasLevel;

        /// <summary>
        /// This and the other Init condition values are copied into CarPartsConditions by Init.
        /// RepairCarPart treats 100 as full condition for the body.
        /// </summary>
        public float InitBodyCondition;

        public float InitBeltsCondition;

        public float InitOilCondition;

        public float InitSparkPlugsCondition;

        public float InitWheelFLCondition;

        public float InitWheelFRCondition;

        public float InitWheelRLCondition;

        public float InitWheelRRCondition;

        public GameObject PlayerPlaceInCar;

        public GameObject ExitPoint;

        public EVP.VehicleController VehicleContr { get; set; }

        public EVP.VehicleAudio VehicleAudio { get; set; }

        public GameObject MainGameObject { get; set; }

        public int GlobalId { get; set; }

        public string CarName { get; set; }

        /// <summary>
        /// Absolute fuel, from 0 up to MaxGasLevel. The Gasoline entry in CarPartsConditions
        /// mirrors it as a percentage and is recomputed wherever this changes.
        /// </summary>
        public float GasLevel { get; set; }

        public float MaxGasLevel { get; set; }

        /// <summary>
        /// Item prototype for each repairable part, used to find and swap parts in the player's
        /// inventory. Body has no entry because RepairCarPart repairs it with metal fragments in
        /// its own branch.
        /// </summary>
        public Dictionary<CarPartType, Assets.Scripts.Models.Items.ItemBase> CarPartsTypes { get; set; }

        /// <summary>
        /// Holds all nine part types after Init. Other methods index it directly, so they rely on
        /// Init having run.
        /// </summary>
        public Dictionary<CarPartType, float> CarPartsConditions { get; set; }

        public Dictionary<CarPartType, string> CarPartsNames { get; set; }

        public Assets.Scripts.Models.InventoryBox TrunkInventory { get; set; }

        /// <summary>
        /// Set by Update after the empty car has lain rolled over for more than 3 seconds. Cleared
        /// by Respawn, which Use calls when the player gets in.
        /// </summary>
        public bool NeedRespawn { get; set; }

        private Transform _cachedTransform;

        private GameManager _gameManager;

        private Vector3 _steeringWheelRotation;

        private float _currentAccel;

        private float _currentSteer;

        /// <summary>
        /// Seconds the empty car has been continuously rolled past 60 degrees. Any upright frame
        /// resets it to zero.
        /// </summary>
        private float _tornUpTime;

        private bool _isInside;

        /// <summary>
        /// Update returns at once until Init has finished, so no frame reads the dictionaries or
        /// components before they exist.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// These four flags record which hand views Use hid on entry, so that leaving restores only
        /// those.
        /// </summary>
        private bool _handsWithMeleeHide;

        private bool _handsWithRifleHide;

        private bool _handsWithPistolHide;

        private bool _handsWithBowHide;

        public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _cachedTransform = transform;
            MainGameObject = gameObject;
            VehicleContr = gameObject.GetComponent<EVP.VehicleController>();
            VehicleAudio = gameObject.GetComponent<EVP.VehicleAudio>();
            // Must be set before the Gasoline percentage is computed below, since it is the
            // divisor.
            MaxGasLevel = 60f;
            _steeringWheelRotation = SteeringWheelObject.transform.localEulerAngles;
            CarName = "Pickup";

            // The trunk box is added at runtime. Its slots, name and item list are set before its
            // Init call, and it is marked undestroyable afterwards.
            TrunkInventory = TrunkObject.AddComponent<Assets.Scripts.Models.InventoryBox>();
            TrunkInventory.MaxSlots = 8;
            TrunkInventory.InitialItems = new Dictionary<string, int>();
            TrunkInventory.Name = "Trunk";
            TrunkInventory.Init(_gameManager);
            TrunkInventory.Undestroyable = true;

            CarPartsNames = new Dictionary<CarPartType, string>();
            CarPartsNames[CarPartType.Body] = "car_part-body";
            CarPartsNames[CarPartType.Oil] = "car_part-oil";
            CarPartsNames[CarPartType.Belts] = "car_part-belts";
            CarPartsNames[CarPartType.SparkPlugs] = "car_part-spark_plugs";
            CarPartsNames[CarPartType.Gasoline] = "car_part-gasoline";
            CarPartsNames[CarPartType.FrontLeftWheel] = "car_part-fl_wheel";
            CarPartsNames[CarPartType.FrontRightWheel] = "car_part-fr_wheel";
            CarPartsNames[CarPartType.RearLeftWheel] = "car_part-rl_wheel";
            CarPartsNames[CarPartType.RearRightWheel] = "car_part-rr_wheel";
            
            CarPartsConditions = new Dictionary<CarPartType, float>();
            CarPartsConditions[CarPartType.Body] = InitBodyCondition;
            CarPartsConditions[CarPartType.Oil] = InitOilCondition;
            CarPartsConditions[CarPartType.Belts] = InitBeltsCondition;
            CarPartsConditions[CarPartType.SparkPlugs] = InitSparkPlugsCondition;
            GasLevel = InitGasLevel;
            // For example, InitGasLevel 15 gives 100 * 15 / 60 = 25 percent.
            CarPartsConditions[CarPartType.Gasoline] = 100f * GasLevel / MaxGasLevel;
            CarPartsConditions[CarPartType.FrontLeftWheel] = InitWheelFLCondition;
            CarPartsConditions[CarPartType.FrontRightWheel] = InitWheelFRCondition;
            CarPartsConditions[CarPartType.RearLeftWheel] = InitWheelRLCondition;
            CarPartsConditions[CarPartType.RearRightWheel] = InitWheelRRCondition;

            // Virtual, so a subclass can supply its own part item types. It runs before the hood
            // controller is given this car.
            OnInitialize();

            // The hood controller is created after conditions and part types exist and receives a
            // reference to this car.
            CarHoodController hoodController = HoodObject.AddComponent<CarHoodController>();
            hoodController.Init(_gameManager);
            hoodController.SetCar(this);

            _initialized = true;
        }

        protected virtual void OnInitialize()
        {
            CarPartsTypes = new Dictionary<CarPartType, Assets.Scripts.Models.Items.ItemBase>();
            // Each wheel gets its own GetItem call for the same item name.
            CarPartsTypes[CarPartType.Oil] = Models.FactoryManager.ItemBaseFactory.GetItem("CarOil");
            CarPartsTypes[CarPartType.Belts] = Models.FactoryManager.ItemBaseFactory.GetItem("CarBelts");
            CarPartsTypes[CarPartType.SparkPlugs] = Models.FactoryManager.ItemBaseFactory.GetItem("CarSparkPlugs");
            CarPartsTypes[CarPartType.Gasoline] = Models.FactoryManager.ItemBaseFactory.GetItem("Gasoline");
            CarPartsTypes[CarPartType.FrontLeftWheel] = Models.FactoryManager.ItemBaseFactory.GetItem("CarWheel");
            CarPartsTypes[CarPartType.FrontRightWheel] = Models.FactoryManager.ItemBaseFactory.GetItem("CarWheel");
            CarPartsTypes[CarPartType.RearLeftWheel] = Models.FactoryManager.ItemBaseFactory.GetItem("CarWheel");
            CarPartsTypes[CarPartType.RearRightWheel] = Models.FactoryManager.ItemBaseFactory.GetItem("CarWheel");
        }

        /// <summary>
        /// Overwrites trunk contents, part conditions, fuel and pose with saved values. It needs
        /// Init to have run, for TrunkInventory, CarPartsConditions and MaxGasLevel. The trunk is
        /// restored only when the saved list and TrunkInventory are both non-null.
        /// </summary>
        public void SetCarData(Assets.Scripts.Models.CarSaveModel carModel)
        {
            // inventory
            if (carModel.InventoryList.InventoryList != null && TrunkInventory != null)
            {
                // Each saved inventory becomes a new InventoryBase sized to its saved slot count.
                // It is filled slot by slot in the saved item order.
                List<InventoryBase> inventoryList = new List<InventoryBase>();
                foreach (Models.InventoryBaseSaveModel inventoryModel in carModel.InventoryList.InventoryList)
                {
                    InventoryBase newInventoryBase = new InventoryBase();
                    newInventoryBase.MaxSlotsAmount = inventoryModel.SlotAmount;
                    newInventoryBase.Init();
                    int j = 0;
                    foreach (Models.ItemHolderSaveModel itemModel in inventoryModel.Items)
                    {
                        // j indexes Slots directly, so the saved item count must not exceed
                        // SlotAmount.
                        newInventoryBase.Slots[j] = Models.FactoryManager.ItemHolderFactory.GetItem(itemModel.ItemName, itemModel.Amount, -1);
                        newInventoryBase.Slots[j].AmmoAmount = itemModel.AmmoAmount;
                        // Fluid amount and condition are restored only for the item kinds that
                        // carry them.
                        if (newInventoryBase.Slots[j].Item is Models.Items.Common.FluidCanItem)
                        {
                            (newInventoryBase.Slots[j].Item as Models.Items.Common.FluidCanItem).FluidAmount = itemModel.FluidAmount;
                        }
                        if (newInventoryBase.Slots[j].Item is Models.Items.MechItem)
                        {
                            (newInventoryBase.Slots[j].Item as Models.Items.MechItem).Condition = itemModel.Condition;
                        }
                        j++;
                    }
                    inventoryList.Add(newInventoryBase);
                }
                // The rebuilt list replaces the trunk's inventories as a whole.
                TrunkInventory.SetInventoryList(inventoryList);
            }

            // condition
            CarPartsConditions[CarPartType.Body] = carModel.BodyCondition;
            CarPartsConditions[CarPartType.Oil] = carModel.OilCondition;
            CarPartsConditions[CarPartType.Belts] = carModel.BeltCondition;
            CarPartsConditions[CarPartType.SparkPlugs] = carModel.SparkPlugsCondition;
            GasLevel = carModel.GasLevel;
            // Re-derived from the loaded fuel. For example, GasLevel 30 gives 50 percent.
            CarPartsConditions[CarPartType.Gasoline] = 100f * GasLevel / MaxGasLevel;
            CarPartsConditions[CarPartType.FrontLeftWheel] = carModel.WheelFLCondition;
            CarPartsConditions[CarPartType.FrontRightWheel] = carModel.WheelFRCondition;
            CarPartsConditions[CarPartType.RearLeftWheel] = carModel.WheelRLCondition;
            CarPartsConditions[CarPartType.RearRightWheel] = carModel.WheelRRCondition;

            // pos
            transform.position = new Vector3(carModel.PosX, carModel.PosY, carModel.PosZ);
            transform.localEulerAngles = new Vector3(carModel.RotX, carModel.RotY, carModel.RotZ);
        }

        /// <summary>
        /// Switches between inside and outside and always returns true. Getting in first respawns a
        /// rolled-over car, then hides whichever weapon and bow views are active. Getting out
        /// centres the steering wheel and reactivates only the views hidden on entry.
        /// </summary>
        public bool Use(Models.PlayerViewController pvc = null)
        {
            if (!_isInside)
            {
                if (NeedRespawn)
                {
                    Respawn();
                }
                // The flags are cleared on every entry so that only views active at this entry are
                // brought back on exit.
                _handsWithMeleeHide = false;
                _handsWithPistolHide = false;
                _handsWithRifleHide = false;
                _handsWithBowHide = false;
                if (_gameManager.Player.PlayerAttackController.HandsWithMelee.activeSelf)
                {
                    _gameManager.Player.PlayerAttackController.HandsWithMelee.SetActive(false);
                    _handsWithMeleeHide = true;
                }
                if (_gameManager.Player.PlayerAttackController.HandsWithPistol.activeSelf)
                {
                    _gameManager.Player.PlayerAttackController.HandsWithPistol.SetActive(false);
                    _handsWithPistolHide = true;
                }
                if (_gameManager.Player.PlayerAttackController.HandsWithRifle.activeSelf)
                {
                    _gameManager.Player.PlayerAttackController.HandsWithRifle.SetActive(false);
                    _handsWithRifleHide = true;
                }
                if (_gameManager.Player.BowPlacer.activeSelf)
                {
                    _gameManager.Player.BowPlacer.SetActive(false);
                    _handsWithBowHide = true;
                }
                _isInside = true;
            }
            else
            {
                // The wheel is centred here because Update stops rotating it once the player is
                // outside.
                _steeringWheelRotation.z = 0f;
                SteeringWheelObject.localEulerAngles = _steeringWheelRotation;
                _isInside = false;
                if (_handsWithMeleeHide)
                {
                    _gameManager.Player.PlayerAttackController.HandsWithMelee.SetActive(true);
                }
                if (_handsWithPistolHide)
                {
                    _gameManager.Player.PlayerAttackController.HandsWithPistol.SetActive(true);
                }
                if (_handsWithRifleHide)
                {
                    _gameManager.Player.PlayerAttackController.HandsWithRifle.SetActive(true);
                }
                if (_handsWithBowHide)
                {
                    _gameManager.Player.BowPlacer.SetActive(true);
                }
            }
            return true;
        }

        public bool IsUsing()
        {
            return _isInside;
        }

        public void SwitchHeadlight()
        {
            // Each object is toggled from its own state, so they stay in step only if they start
            // in step.
            CarHeadlight.gameObject.SetActive(!CarHeadlight.gameObject.activeSelf);
            CarHeadlightGo.gameObject.SetActive(!CarHeadlightGo.gameObject.activeSelf);
        }

        /// <summary>
        /// Handles three cases. Gasoline pours fuel from a can. Body spends metal fragments. Any
        /// other part swaps conditions with the matching part item in the player's inventory, and
        /// only when that item is in better condition.
        /// </summary>
        public void RepairCarPart(CarPartType partType)
        {
            if (partType == CarPartType.Gasoline)
            {
                // A fresh GasolineCanMedium instance is used only as the item kind to count.
                int gasolineCanAmount = _gameManager.Player.Inventory.GetAmountResource(new Assets.Scripts.Models.Items.Common.GasolineCanMedium());
                if (gasolineCanAmount > 0)
                {
                    Assets.Scripts.Models.Items.Common.FluidCanItem gasCan = _gameManager.Player.Inventory.GetItemHolderByItemName("GasolineCanMedium", 1).Item as Assets.Scripts.Models.Items.Common.FluidCanItem;
                    // Pours as much as fits from the first can found. For example, GasLevel 50
                    // leaves 10 free. A can with 25 fills the tank to 60 and keeps 15. A can with
                    // 5 gives 55 and is left empty. When free space equals the can's amount, the
                    // else branch empties the can.
                    float freeSpace = MaxGasLevel - GasLevel;
                    if (freeSpace > gasCan.FluidAmount)
                    {
                        GasLevel += gasCan.FluidAmount;
                        gasCan.FluidAmount = 0f;
                    }
                    else
                    {
                        GasLevel += freeSpace;
                        gasCan.FluidAmount -= freeSpace;
                    }
                    CarPartsConditions[CarPartType.Gasoline] = 100f * GasLevel / MaxGasLevel;
                }
            }
            else if (partType == CarPartType.Body)
            {
                int metalFragmentAmount = _gameManager.Player.Inventory.GetAmountResource(new Assets.Scripts.Models.Items.Resource.MetalFragment());
                // One metal fragment repairs one body point. For example, condition 72.4 floors to
                // 72 and needs 28 fragments. With 30 fragments, 28 are taken and the body is set
                // to 100, as with exactly 28. With 20 fragments, all 20 are taken and the body ends
                // at 92.4. With 0 fragments, nothing changes.
                int neededMetalFragments = 100 - Mathf.FloorToInt(CarPartsConditions[CarPartType.Body]);
                if (neededMetalFragments <= metalFragmentAmount)
                {
                    _gameManager.Player.Inventory.RemoveAmountResource(new Assets.Scripts.Models.Items.Resource.MetalFragment(), neededMetalFragments);
                    CarPartsConditions[CarPartType.Body] = 100f;
                }
                else
                {
                    _gameManager.Player.Inventory.RemoveAmountResource(new Assets.Scripts.Models.Items.Resource.MetalFragment(), metalFragmentAmount);
                    CarPartsConditions[CarPartType.Body] += metalFragmentAmount;
                }
            }
            else
            {
                // Only the first inventory holder with the part's item name is checked.
                int partAmount = _gameManager.Player.Inventory.GetAmountResource(CarPartsTypes[partType]);
                if (partAmount > 0)
                {
                    ItemHolder partHolder = _gameManager.Player.Inventory.GetItemHolderByItemName(CarPartsTypes[partType].Name, 1);
                    // A swap, not a consumption. For example, installed oil at 20 and a held oil
                    // item at 80 leave the car at 80 and the item at 20. If the held item is not
                    // better, nothing changes.
                    if ((partHolder.Item as Assets.Scripts.Models.Items.MechItem).Condition > CarPartsConditions[partType])
                    {
                        float heldPartCondition = (partHolder.Item as Assets.Scripts.Models.Items.MechItem).Condition;
                        (partHolder.Item as Assets.Scripts.Models.Items.MechItem).Condition = CarPartsConditions[partType];
                        CarPartsConditions[partType] = heldPartCondition;
                    }
                }
            }
        }

        private void Update()
        {
            if (!_initialized)
                return;
            if (!_isInside)
            {
                // An empty car gets zero steering and throttle and a light 0.3 brake, so it does
                // not keep rolling.
                VehicleContr.steerInput = 0f;
                VehicleContr.throttleInput = 0f;
                VehicleContr.brakeInput = 0.3f;
                // if car is torn up
                if (!NeedRespawn)
                {
                    // Roll is brought into the range -180..180. For example, z = 290 becomes -70,
                    // which counts as rolled over, while 300 becomes -60, which does not.
                    float roll = _cachedTransform.localEulerAngles.z % 360f;
                    if (roll > 180f)
                    {
                        roll -= 360f;
                    }
                    // After that normalisation the 181 and -181 bounds always hold, so the test
                    // amounts to an absolute roll above 60 degrees.
                    if (((roll < 181f) && (roll > 60f)) || ((roll < -60f) && (roll > -181f)))
                    {
                        _tornUpTime += Time.deltaTime;
                    }
                    else
                    {
                        _tornUpTime = 0f;
                    }
                    // NeedRespawn is set only after more than 3 continuous seconds rolled over.
                    if (_tornUpTime > 3f)
                    {
                        NeedRespawn = true;
                    }
                }
            }
            else
            {
                // Driving needs fuel above zero and the four engine and body parts above zero.
                // When this fails, the throttle is released and the arrows and wear stop updating.
                VehicleContr.throttleInput = 0f;
                if (GasLevel > 0f && CanDrive())
                {
                    // The modifier is added once per frame, so the ramp depends on frame rate. For
                    // example, 0.1 reaches full throttle after 10 frames.
                    if (AccelModifier != 0f)
                    {
                        _currentAccel += AccelModifier;
                        if (_currentAccel > 1f)
                        {
                            _currentAccel = 1f;
                        }
                        if (_currentAccel < -1f)
                        {
                            _currentAccel = -1f;
                        }
                    }
                    else
                    {
                        _currentAccel = 0f;
                    }
                    if (SteeringModifier != 0f)
                    {
                        _currentSteer += SteeringModifier;
                        if (_currentSteer > 1f)
                        {
                            _currentSteer = 1f;
                        }
                        if (_currentSteer < -1f)
                        {
                            _currentSteer = -1f;
                        }
                    }
                    else
                    {
                        _currentSteer = 0f;
                    }
                    
                    VehicleContr.steerInput = _currentSteer;
                    VehicleContr.throttleInput = _currentAccel;
                    // Fuel use grows with speed and frame time. For example, speed 20 at dt 0.02
                    // gives 1.5 * 0.02 * 20 / 60 = 0.01. The tank then loses 0.002, PlayerDrived
                    // gains 0.2, and wear is computed from the full 0.01.
                    float activeFuelConsumption = 1.5f * Time.deltaTime * Mathf.Abs(VehicleContr.speed) / 60f;
                    float deltaFuel = activeFuelConsumption / 5f;
                    GasLevel -= deltaFuel;
                    _gameManager.Player.PlayerDrived += deltaFuel * 100f;
                    RecalculateConditions(activeFuelConsumption);
                    ProcessArrows();
                }
                // The steering wheel is updated on every inside frame, even when the car cannot
                // drive.
                _steeringWheelRotation.z = -VehicleContr.steerInput * 100f;
                SteeringWheelObject.localEulerAngles = _steeringWheelRotation;
            }
        }

        /// <summary>
        /// Maps speed, fuel and engine rpm linearly onto needle angles. Speed 0 gives 145 degrees
        /// and a speed of about 66.7 gives -145. An empty tank gives 60 degrees, half gives 0 and
        /// full gives -60. An rpm of 0 gives 133 degrees and 6000 gives -107.
        /// </summary>
        private void ProcessArrows()
        {
            Vector3 locRot = SpeedArrow.localEulerAngles;
            locRot.z = 145f - 290f * (3f * VehicleContr.speed / 200f);
            SpeedArrow.localEulerAngles = locRot;
            locRot = GasLevelArrow.localEulerAngles;
            locRot.z = 60f - 120f * (GasLevel / MaxGasLevel);
            GasLevelArrow.localEulerAngles = locRot;
            locRot = RpmArrow.localEulerAngles;
            locRot.z = 133f - 240f * (VehicleAudio.simulatedEngineRpm / 6000f);
            RpmArrow.localEulerAngles = locRot;
        }

        /// <summary>
        /// Only body, oil, belts and spark plugs are checked. Worn-out wheels do not stop the car,
        /// and fuel is checked separately in Update.
        /// </summary>
        public bool CanDrive()
        {
            if (CarPartsConditions[CarPartType.Body] <= 0f ||
                CarPartsConditions[CarPartType.Oil] <= 0f ||
                CarPartsConditions[CarPartType.Belts] <= 0f ||
                CarPartsConditions[CarPartType.SparkPlugs] <= 0f)
                return false;
            else
                return true;
        }

        /// <summary>
        /// fuelConsumption is the frame's fuel consumption, so wear follows distance driven rather than
        /// time. For example, 0.01 costs oil 0.0022 points. Every part except gasoline is floored
        /// at 0. Gasoline is re-derived from GasLevel.
        /// </summary>
        private void RecalculateConditions(float fuelConsumption)
        {
            CarPartsConditions[CarPartType.Body] -= 0.021f * fuelConsumption;
            CarPartsConditions[CarPartType.Oil] -= 0.22f * fuelConsumption;
            CarPartsConditions[CarPartType.Belts] -= 0.05f * fuelConsumption;
            CarPartsConditions[CarPartType.SparkPlugs] -= 0.075f * fuelConsumption;
            // Recomputed because Update has just lowered GasLevel.
            CarPartsConditions[CarPartType.Gasoline] = 100f * GasLevel / MaxGasLevel;
            CarPartsConditions[CarPartType.FrontLeftWheel] -= 0.034f * fuelConsumption;
            CarPartsConditions[CarPartType.FrontRightWheel] -= 0.035f * fuelConsumption;
            CarPartsConditions[CarPartType.RearLeftWheel] -= 0.034f * fuelConsumption;
            CarPartsConditions[CarPartType.RearRightWheel] -= 0.033f * fuelConsumption;

            if (CarPartsConditions[CarPartType.Body] < 0f)
                CarPartsConditions[CarPartType.Body] = 0f;
            if (CarPartsConditions[CarPartType.Oil] < 0f)
                CarPartsConditions[CarPartType.Oil] = 0f;
            if (CarPartsConditions[CarPartType.Belts] < 0f)
                CarPartsConditions[CarPartType.Belts] = 0f;
            if (CarPartsConditions[CarPartType.SparkPlugs] < 0f)
                CarPartsConditions[CarPartType.SparkPlugs] = 0f;
            if (CarPartsConditions[CarPartType.FrontLeftWheel] < 0f)
                CarPartsConditions[CarPartType.FrontLeftWheel] = 0f;
            if (CarPartsConditions[CarPartType.FrontRightWheel] < 0f)
                CarPartsConditions[CarPartType.FrontRightWheel] = 0f;
            if (CarPartsConditions[CarPartType.RearLeftWheel] < 0f)
                CarPartsConditions[CarPartType.RearLeftWheel] = 0f;
            if (CarPartsConditions[CarPartType.RearRightWheel] < 0f)
                CarPartsConditions[CarPartType.RearRightWheel] = 0f;
        }

        /// <summary>
        /// Has an effect only when NeedRespawn is set. It zeroes the roll but keeps pitch, yaw and
        /// position, then clears the timer and the flag so the rollover check starts fresh.
        /// </summary>
        public void Respawn()
        {
            if (NeedRespawn)
            {
                Vector3 localAngles = _cachedTransform.localEulerAngles;
                localAngles.z = 0f;
                _cachedTransform.localEulerAngles = localAngles;
                _tornUpTime = 0f;
                NeedRespawn = false;
            }
        }
    }
}
