/*
 * Drives the locally controlled first-person player. Init wires up movement, camera, inventory,
 * attack, construction, health and HUD components. OnUpdate then runs each frame through
 * multiplayer sync, sleep and energy checks, auto-aim and pickup tracking, the running player
 * action, keyboard input, the hold-to-use button and a once-per-second look-at raycast. HUD
 * buttons call public handlers that route use, attack, reload and panel commands, many of them
 * through a 5-unit raycast from the screen centre. UseItem and ClearHandObjPlacers manage what is
 * held in hand: weapons, ground and farming placement templates or construction templates,
 * clearing the old one before a new one is made.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Controllers.Mechanics;
using Assets.Scripts.Controllers.PlayerActions;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Animals;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Recipes;
using Assets.Scripts.UI;
using UnityEngine;

namespace Assets.Scripts.Models
{
    /// <summary>
    /// Members used here but not declared here, such as Inventory, CurrentMeleeWeapon,
    /// CurrentGroundPlacementObject, CarController, InCar and IsUnderWater, come from Character.
    /// </summary>
    public class PlayerViewController : Character
    {
        #region Properties

        /// <summary>
        /// Its collider is switched off around every screen-centre raycast in this class and
        /// switched back on afterwards, so the ray is not stopped by the hand's own box.
        /// </summary>
        public BoxCollider HandWeaponContactPoint;
        public GameObject BulletHitControllerPrefab;
        public GameObject OpponentPrefab;
        public GameObject DropObjectSpawnPlace;

        public GameObject MeleeWeaponPlacer;
        public GameObject RifleWeaponPlacer;
        public GameObject PistolWeaponPlacer;
        public GameObject FishingRodPlacer;
        public GameObject BowPlacer;
        public Animation BowPlacerAnimation;

        public Animator HandsAnimator;

        /// <summary>
        /// Gates acquiring a near animal in UpdateNearAnimal and the per-frame release check in
        /// OnUpdate.
        /// </summary>
        public bool AutoAimMode;
        public Camera PlayerCamera;
        public WorldItem NearWorldItem;
        public Animal NearAnimal;

        public Transform CachedTransform { get; private set; }

        public FpsControlsNew MoveController { get; private set; }

        public PlayerHealthController HealthController { get; private set; }

        public PlayerInterfaceController Interface { get; private set; }

        public Assets.Scripts.Controllers.World.WeaponInteractionPoint WeaponInteractionPoint { get; private set; }

        /// <summary>
        /// Seconds the use button must be held before a press counts as a grab instead of a click;
        /// also the divisor that turns hold time into the button's 0-to-1 fill.
        /// </summary>
        private const float UseButtonPressTreshold = 1f;

        private KeyboardInputController _keyboardInputController;

        public PlayerAttackController PlayerAttackController { get; private set; }

        public PlayerConstructionController PlayerConstructionController { get; private set; }

        public BulletHitController BulletHitController { get; private set; }

        public bool IsSleeping { get; private set; }

        public bool AttackPlayed { get; set; }

        public float ConstructionHeightMod;

        public ItemBase PrevSelectedItem;

        public ItemHolder PrevSelectedItemHolder;

        public List<CraftResourceSpawner> NearResourceSpawners = new List<CraftResourceSpawner>();

        
        #endregion

        #region Internal variables

        public Action<ItemHolder> OnSlotClickedAction;

        private IMoveable _currentMoveableObj;
        /// <summary>
        /// Counts down to the next look-at raycast. Starting at 1 means the first interaction label
        /// appears about one second after updates begin, and each check resets it to 1.
        /// </summary>
        private float _raycastTimer = 1f;
        private bool _useButtonPressed;
        private float _useButtonPressTime;
        /// <summary>
        /// Left at DateTime's default minimum value until the first respawn, so the 120-second
        /// cooldown in Respawn never blocks the first call.
        /// </summary>
        private DateTime _lastRespawnTime;
        /// <summary>
        /// Set last in Init. Until then OnUpdate returns at once, so no frame runs against
        /// half-wired controllers.
        /// </summary>
        private bool _initialized;
        
        private GameObject _respawnPosition;

        public string MyParticipantId;

        public string MultiplayerHostId { get; private set; }

        public PlayerAnimationType CurrentAnimationType;

        #endregion


        /// <summary>
        /// Interactive object the player is still using after a successful non-one-time Use. The
        /// next use click calls Use on it again and clears it, and SetInCar reads it to find the
        /// car.
        /// </summary>
        public IBaseInteractive CurrentUsableObject { get; set; }

        /// <summary>
        /// Multi-frame action ticked by UpdatePlayerActions. While it is set, attack and reload
        /// clicks are ignored, and it is cleared once IsDone is true.
        /// </summary>
        public BasePlayerAction CurrentPlayerAction { get; set; }

        /// <summary>
        /// Order matters. The camera is read from the move controller's pivot, so MoveController is
        /// fetched first. The inventory is created before the attack, construction, health and
        /// interface controllers receive this player. Health and interface controllers are added at
        /// runtime rather than looked up, which is why OnDestroy destroys the interface.
        /// </summary>
        public override void Init(GameManager gameManager = null)
        {
            base.Init(gameManager);
            CachedTransform = transform;

            WeaponInteractionPoint = HandWeaponContactPoint.GetComponent<Assets.Scripts.Controllers.World.WeaponInteractionPoint>();

            MoveController = GetComponent<FpsControlsNew>();
            PlayerCamera = MoveController.CameraPivot.gameObject.GetComponent<Camera>();

            // The bullet hit controller is a separate scene object, not a child of the player,
            // placed at the world origin.
            BulletHitController = Instantiate(BulletHitControllerPrefab).GetComponent<BulletHitController>();
            BulletHitController.gameObject.transform.position = Vector3.zero;

            Inventory = new Inventory();
            Inventory.Init();

            PlayerAttackController = GetComponent<PlayerAttackController>();
            PlayerAttackController.Initialize(this);

            PlayerConstructionController = GetComponent<PlayerConstructionController>();
            PlayerConstructionController.Initialize(this);

            HealthController = gameObject.AddComponent<PlayerHealthController>();
            HealthController.Init(this);

            Interface = gameObject.AddComponent<PlayerInterfaceController>();
            Interface.Init(this);
            // Construction height offset starts at zero for each initialisation.
            ConstructionHeightMod = 0;

            CurrentAnimationType = PlayerAnimationType.Idle;

            // Looked up by name once; if no such object exists, Respawn falls back to a fixed
            // coordinate.
            _respawnPosition = GameObject.Find("RespawnPosition");
            _initialized = true;
        }

        public void MakeDamage(float damage)
        {
            HealthController.MakeDamage(damage);
        }

        /// <summary>
        /// Restores energy for time spent logged out at 100 points per hour, doubled on a bed and
        /// capped at 100, then reports the elapsed days, hours and minutes. totalRestored holds the
        /// per-second rate, not a total. For example, 1.5 hours off a bed is 5400 s × 0.0278 = 150,
        /// clamped to 100; 30 minutes on a bed is 1800 s × 0.0556 = 100.
        /// </summary>
        public void RefreshPlayerEnergy(TimeSpan timeSinceLastLogout, bool onBed)
        {
            // restored 100 energy per hour
            const float kSecondRestore = 100.0f / 3600.0f;
            float totalRestored = kSecondRestore;

            if (onBed)
            {
                totalRestored *= 2.0f;
            }

            // TotalSeconds covers the whole span, days included, while the message below shows
            // only its day, hour and minute components.
            PlayerStatsManager.Energy.CurrentValue += (float)timeSinceLastLogout.TotalSeconds * totalRestored;
            if (PlayerStatsManager.Energy.CurrentValue > 100.0f)
            {
                PlayerStatsManager.Energy.CurrentValue = 100.0f;
            }
            
            var outputText = string.Format(Localization.Get("fell_asleep_time"), timeSinceLastLogout.Days, timeSinceLastLogout.Hours, timeSinceLastLogout.Minutes);
            Interface.MainHud.InfoLog.ShowText(outputText);
        }
        
        /// <summary>
        /// Multiplayer position is sent before the sleep check, so a sleeping player still reports
        /// its transform, while base.OnUpdate and the stat update are skipped. Stats update before
        /// CheckIfFellAsleep, so energy reaching zero this frame puts the player to sleep before
        /// any input is read.
        /// </summary>
        protected override void OnUpdate (float deltaTime)
        {
            if (!_initialized)
            {
                return;
            }

            if (IsDead)
            {
                return;
            }

            DoMultiplayerUpdate();

            if (CheckSleepCondition())
            {
                return;
            }
            
            base.OnUpdate(deltaTime);
            PlayerStatsManager.UpdateMainPlayerStats(deltaTime);

            if (CheckIfFellAsleep())
            {
                return;
            }

            if (AutoAimMode)
            {
                UpdateAutoAim();
            }
            
            UpdateGetItem();
            UpdatePlayerActions();
            CheckControls();
            CheckUseButton();
            CheckRaycastTimer(deltaTime);
            PlayerConstructionController.UpdateState();
        }

        /// <summary>
        /// Returns true while the player should stay asleep. Waking needs energy above 5, not just
        /// above 0, so a player who fell asleep at 0 does not wake on the next frame. In this class
        /// only RefreshPlayerEnergy raises energy while the stat update is skipped.
        /// </summary>
        private bool CheckSleepCondition()
        {
            if (IsSleeping)
            {
                if (PlayerStatsManager.Energy.CurrentValue > 5f)
                {
                    IsSleeping = false;
                    Interface.MainHud.gameObject.SetActive(true);
                    MoveController.Locked = false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses Time.deltaTime rather than the value passed to OnUpdate. An action is dropped in
        /// the same frame it reports IsDone.
        /// </summary>
        private void UpdatePlayerActions()
        {
            if (CurrentPlayerAction != null)
            {
                CurrentPlayerAction.OnUpdate(Time.deltaTime);
                if (CurrentPlayerAction.IsDone)
                {
                    CurrentPlayerAction = null;
                }
            }
        }
        
        /// <summary>
        /// Destroys the HUD outright rather than hiding it and locks movement; the coroutine then
        /// plays the fall and opens the after-death panel.
        /// </summary>
        public override void ProcessDeath()
        {
            IsDead = true;
           
            Destroy(Interface.MainHud.gameObject);
            MoveController.Locked = true;
            StartCoroutine(ProcessDeathAnimation());
        }

        /// <summary>
        /// Hides the hands, then over about one second tilts them 25 degrees further in pitch and
        /// turns the camera's pitch to -90 degrees, keeping its yaw and roll. animTime can pass 1
        /// on the last frame, and Quaternion.Lerp clamps it. After half a second more, the
        /// after-death panel is loaded from Resources and shown.
        /// </summary>
        private IEnumerator ProcessDeathAnimation()
        {
            var handsTransform = HandsAnimator.transform.parent;
            var cameraTransform = PlayerCamera.transform;
            
            handsTransform.gameObject.SetActive(false);
            
            var handsRotStart = handsTransform.localRotation;
            var tempRot = handsTransform.localRotation.eulerAngles;
            tempRot.x += 25f;
            var handsRotFinish = Quaternion.Euler(tempRot);
            
            var camRotStart = cameraTransform.localRotation;
            tempRot = cameraTransform.localRotation.eulerAngles;
            tempRot.x = -90f;
            var camRotFinish = Quaternion.Euler(tempRot);
            
            var animTime = 0f;

            while (animTime < 1f)
            {
                animTime += Time.deltaTime;

                // The rotation is applied after the end-of-frame wait, so each step lands one
                // frame after its time was added.
                yield return new WaitForEndOfFrame();

                handsTransform.localRotation = Quaternion.Lerp(handsRotStart, handsRotFinish, animTime);
                cameraTransform.localRotation = Quaternion.Lerp(camRotStart, camRotFinish, animTime);
            }

            yield return new WaitForSeconds(0.5f);

            //after death Panel
            var deadViewPrefab = Resources.Load<GameObject>("Prefabs/UI/AfterDeathPanel");
            var deadView = GameManager.DisplayManager.ShowView(deadViewPrefab);
            deadView.Init(GameManager);
        }

        /// <summary>
        /// Triggers at energy zero or below: hides the HUD, locks movement and shows the
        /// fell-asleep panel. Returning true makes OnUpdate skip input this frame, and later frames
        /// stop in CheckSleepCondition until energy rises above 5.
        /// </summary>
        private bool CheckIfFellAsleep()
        {
            if (PlayerStatsManager.Energy.CurrentValue <= 0)
            {
                IsSleeping = true;
                Interface.MainHud.gameObject.SetActive(false);
                MoveController.Locked = true;
                //fell asleep Panel
                var asleepPanel = Resources.Load<GameObject>("Prefabs/UI/FellAsleepPanel");
                var asleepPanelView = GameManager.DisplayManager.ShowView(asleepPanel);
                asleepPanelView.Init(GameManager);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Pressing Space both jumps and switches on PC controls, adding the keyboard controller
        /// only once. Nothing in this class turns PC mode off again, so from then on keyboard input
        /// is processed every frame.
        /// </summary>
        private void CheckControls()
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                JumpButtonClicked(null);
                MoveController.PcControlsMode = true;
                if (_keyboardInputController == null)
                {
                    _keyboardInputController = gameObject.AddComponent<KeyboardInputController>();
                }
            }
            
            if (MoveController.PcControlsMode && _keyboardInputController != null)
            {
                _keyboardInputController.ProcessInput(this);
            }
        }

        /// <summary>
        /// Hold-to-use action. If something is carried, it is placed and false is returned.
        /// Otherwise a 5-unit ray from the screen centre looks for an IMoveable whose Grab accepts
        /// this player, and that object becomes the carried one. The hand collider is re-enabled on
        /// every path out.
        /// </summary>
        private bool GrabItem()
        {
            HandWeaponContactPoint.gameObject.SetActive(false);

            //Drop item
            if (_currentMoveableObj != null)
            {
                _currentMoveableObj.Place();
                _currentMoveableObj = null;
                HandWeaponContactPoint.gameObject.SetActive(true);
                return false;
            }

            //Grab item
            var ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 5))
            {
                if (hit.collider != null)
                {
                    Interface.MainHud.InteractionLabel.text = string.Empty;
                    var moveable = hit.collider.gameObject.GetComponent<IMoveable>();
                    if (moveable != null)
                    {
                        if (moveable.Grab(this))
                        {
                            _currentMoveableObj = moveable;
                            HandWeaponContactPoint.gameObject.SetActive(true);
                            return true;
                        }
                    }
                }
            }

            HandWeaponContactPoint.gameObject.SetActive(true);
            return false;
        }

        /// <summary>
        /// Refreshes the interaction label about once per second rather than every frame. The label
        /// is cleared first and each component found overwrites it in turn. On a collider carrying
        /// several, an InventoryBox name wins over a WorldItem name, which wins over a resource
        /// type. A world item without a localization key shows its raw ItemType.
        /// </summary>
        private void CheckRaycastTimer(float deltaTime)
        {
            if (_raycastTimer < 0)
            {
                HandWeaponContactPoint.gameObject.SetActive(false);
                var ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 5))
                {
                    if (hit.collider != null)
                    {
                        Interface.MainHud.InteractionLabel.text = string.Empty;
                        var crs = hit.collider.gameObject.GetComponent<CraftResourceSpawner>();
                        if (crs != null)
                        {
                            Interface.MainHud.InteractionLabel.text = crs.ResourceType.ToString();
                        }
                        var wi = hit.collider.gameObject.GetComponent<WorldItem>();
                        if (wi != null)
                        {
                            Interface.MainHud.InteractionLabel.text = string.IsNullOrEmpty(wi.LocalizationName) ? wi.ItemType : Localization.Get(wi.LocalizationName);
                        }
                        var ibox = hit.collider.gameObject.GetComponent<InventoryBox>();
                        if(ibox != null)
                        {
                            Interface.MainHud.InteractionLabel.text = ibox.Name;
                        }
                    }
                    else
                    {
                        Interface.MainHud.InteractionLabel.text = string.Empty;
                    }
                }
                else
                {
                    Interface.MainHud.InteractionLabel.text = string.Empty;
                }
                _raycastTimer = 1.0f;
                HandWeaponContactPoint.gameObject.SetActive(true);
            }
            else
            {
                _raycastTimer -= deltaTime;
            }
        }
        
        

        /// <summary>
        /// Turns hold time into either a grab or a click. Held past one second, GrabItem runs once
        /// and the pressed flag drops while the time stays above the threshold, so the next frame
        /// only resets it without clicking. Released earlier, say at 0.4 s, the else branch sees
        /// 0.4 &lt; 1, runs UseButtonClicked, then resets the fill and timer.
        /// </summary>
        private void CheckUseButton()
        {
            if (_useButtonPressed)
            {
                _useButtonPressTime += Time.deltaTime;
                Interface.MainHud.UseButton.FillSprite.fillAmount = _useButtonPressTime / UseButtonPressTreshold;
                if (_useButtonPressTime > UseButtonPressTreshold)
                {
                    GrabItem();
                    Interface.MainHud.UseButton.FillSprite.fillAmount = 0f;
                    _useButtonPressed = false;
                }
            }
            else if(_useButtonPressTime > 0)
            {           
                if (_useButtonPressTime < UseButtonPressTreshold)
                {
                    UseButtonClicked(null);
                }                
                
                Interface.MainHud.UseButton.FillSprite.fillAmount = 0f;
                _useButtonPressTime = 0f;
            }
        }

        /// <summary>
        /// Only records the state; timing and the choice between click and grab happen in
        /// CheckUseButton on the next update.
        /// </summary>
        public void UseButtonPressed(GameObject go, bool pressed)
        {
            _useButtonPressed = pressed;
        }

        /// <summary>
        /// Resolves the car from CurrentUsableObject, either directly or through a reference's main
        /// interactive object. When neither gives a car, it returns without touching InCar, so
        /// UseButtonClicked can call it after any persistent use. Entering parents the player to
        /// the car's seat with zero local pose, disables CharacterContr and switches the HUD.
        /// Leaving unparents, moves to the exit point, calls Use once more and clears the usable
        /// object.
        /// </summary>
        public void SetInCar(bool inCar)
        {
            var reference = CurrentUsableObject as BaseInteractiveReference;
            if(CurrentUsableObject is OihCarController)
            {
                CarController = CurrentUsableObject as OihCarController;
            }
            else if(reference != null)
            {
                CarController = reference.MainInteractiveObject.GetComponent<OihCarController>();
            }
            else
            {
                CarController = null;
            }
            if (CarController == null)
            {
                return;
            }
            InCar = inCar;
            if (InCar)
            {
                gameObject.transform.parent = CarController.PlayerPlaceInCar.transform;
                gameObject.transform.localPosition = Vector3.zero;
                gameObject.transform.localRotation = Quaternion.identity;
                MoveController.CameraPivot.localRotation = Quaternion.identity;
                MoveController.CharacterContr.enabled = false;
                Interface.MainHud.SwitchToCarControl(true);
            }
            else
            {
                gameObject.transform.parent = null;
                gameObject.transform.position = CarController.ExitPoint.transform.position;
                gameObject.transform.localRotation = Quaternion.identity;            
                MoveController.CameraPivot.localRotation = Quaternion.identity;
                MoveController.CharacterContr.enabled = true;
                CurrentUsableObject.Use(this);
                CurrentUsableObject = null;

            }
        }


        /// <summary>
        /// Resolves a use click by priority: drop a carried object, end the current persistent use,
        /// close an open inventory box, then raycast 5 units from the screen centre. An interactive
        /// object on the hit collider is handled before a world item and returns early. When the
        /// multiplayer controller reports the game can't be saved, interactive objects are refused
        /// with a message.
        /// </summary>
        public void UseButtonClicked(GameObject go)
        {
            //Drop moveable object
            if (_currentMoveableObj != null)
            {
                _currentMoveableObj.Place();
                _currentMoveableObj = null;
                return;
            }

            if (CurrentUsableObject != null)
            {
                CurrentUsableObject.Use(this);
                CurrentUsableObject = null;
                return;
            }

            if (Interface.InventoryBoxPanel.IsShowing)
            {
                Interface.InventoryBoxPanel.Hide();
                return;
            }

            HandWeaponContactPoint.gameObject.SetActive(false);
            var ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 5))
            {
                if (hit.collider != null)
                {
                    var interactiveObj = hit.collider.gameObject.GetComponent<IBaseInteractive>();
                    if (interactiveObj != null)
                    {
                        if (!GameManager.MainMultiplayerController.IsCanSaveGame())
                        {
                            Interface.MainHud.InfoLog.ShowText(Localization.Get("mp_beta_interactive_items_locked"));
                            HandWeaponContactPoint.gameObject.SetActive(true);
                            return;
                        }
                        
                        if (!interactiveObj.Use(this))
                        {
                            //Can't use interactive item
                            Interface.MainHud.InfoLog.ShowText(Localization.Get("ui-dont_have_skills_to_use"));
                        }
                        else
                        {
                            // One-time objects are finished after Use. Others are kept as
                            // CurrentUsableObject so the next click ends the use, and
                            // SetInCar(true) takes effect only when the object resolves to a car.
                            if (!interactiveObj.OneTimeUse)
                            {
                                CurrentUsableObject = interactiveObj;
                                SetInCar(true);
                                
                            }
                        }

                        HandWeaponContactPoint.gameObject.SetActive(true);
                        return;
                    }


                    var wItem = hit.collider.gameObject.GetComponent<WorldItem>();
                    if (wItem != null)
                    {
                        var itemHolder = wItem.Get();
                        // If the inventory refuses the item, the world item stays where it is and
                        // no message is shown. The item is removed from the world only after being
                        // added, and a condition switcher is triggered before removal.
                        if(Inventory.Add(itemHolder))
                        {
                            var switcher = wItem as WorldItemConditionSwitcher;
                            if(switcher)
                            {
                                switcher.ActivateCondition();
                            }
                            string text = string.Format(Localization.Get("item_added_to_inventory"), 
                                                        itemHolder.Amount + " " + Localization.Get(itemHolder.Item.LocalizedName));
                            Interface.MainHud.InfoLog.ShowText(text);
                            
                            GameManager.WorldObjectsCreator.RemoveWorldItem(wItem);
                        }
                    }
                }
            }
            HandWeaponContactPoint.gameObject.SetActive(true);
        }

        /// <summary>
        /// Inventory and equipment panels open and close together, keyed on the inventory panel's
        /// state; the inventory is refreshed each time it opens.
        /// </summary>
        public void InventoryButtonClicked(GameObject go)
        {        
            if (Interface.InventoryPanel.IsShowing)
            {            
                Interface.InventoryPanel.Hide();
                Interface.EquipmentPanel.Hide();            
            }
            else
            {
                                   
                Interface.InventoryPanel.Show();
                Interface.InventoryPanel.Refresh();
                Interface.EquipmentPanel.Show();           
            }
        }

        public void StatsPanelButtonClicked(GameObject go)
        {
            if (Interface.StatsPanel.IsShowing)
            {
                Interface.StatsPanel.Hide();
            }
            else
            {
                Interface.StatsPanel.Show();
            }
        }

        public void EquipmentButtonClicked(GameObject go)
        {
            if (Interface.EquipmentPanel.IsShowing)
            {
                Interface.EquipmentPanel.Hide();
            }
            else
            {
                Interface.EquipmentPanel.Show();
            }
        }    

        public void JumpButtonClicked(GameObject go)
        {
            MoveController.Jump = true;
        }

        /// <summary>
        /// Holding sprint doubles speed from 4 to 8 and sets RunMode, which UpdateMovementAnimation
        /// uses to choose Run over Walk.
        /// </summary>
        public void SprintButtonPressed(GameObject go, bool pressed)
        {
            MoveController.Speed = pressed ? 8f : 4f;
            MoveController.RunMode = pressed;
        }

        public void StatsButtonClicked(GameObject go)
        {
            Interface.MainHud.ToggleView();
        }

        #region Attack buttons related stuff

        /// <summary>
        /// Tries one action per click in a fixed order: weapon attack, then placing a construction
        /// object, then dropping a ground placement item, then planting a farming item whose
        /// placement controller reports IsReady. Any running player action blocks the whole click,
        /// and each step is reached only when the earlier ones return false.
        /// </summary>
        public void AttackButtonClicked(GameObject go)
        {
            if(CurrentPlayerAction != null)
            {
                return;
            }
            if(PlayerAttackController.AttackByWeapon())
            {
                return;
            }
            if(PlayerConstructionController.PlaceConstructionObject())
            {
                return;
            }
            var activeSlotItem = Interface.QuickslotsPanel.ActiveSlot.Item.Item;
            if (!string.IsNullOrEmpty(activeSlotItem.GroundPlacementTemplatePrefab) &&
                CurrentGroundPlacementObject != null)
            {
                CreateGroundPlacementObject(activeSlotItem, CurrentGroundPlacementObject);
                return;
            }
            activeSlotItem = Interface.QuickslotsPanel.ActiveSlot.Item.Item;
            if (!string.IsNullOrEmpty(activeSlotItem.GroundPlacementFarmingTemplatePrefab) && 
                CurrentFarmingObject != null &&
                CurrentFarmingObject.GetComponent<FarmingPlacementController>().IsReady)
            {
                CreateFarmingObject(activeSlotItem, CurrentFarmingObject);
            }


        }

        /// <summary>
        /// Starts the reload on the held pistol or rifle by weapon category; the ammo transfer
        /// itself happens later in ReloadActionFinished. Other categories do nothing.
        /// </summary>
        public void ReloadButtonClicked(GameObject go)
        {
            if(CurrentPlayerAction != null)
            {
                return;
            }
            
            if(Interface.QuickslotsPanel.ActiveSlot != null)
            {
                if(Interface.QuickslotsPanel.ActiveSlot.Item != null)
                {
                    var item = Interface.QuickslotsPanel.ActiveSlot.Item;
                    var weapon = item.Item;
                    if(weapon.WeaponCategory == WeaponCategory.Pistol)
                    {
                        CurrentPistolWeapon.GetComponent<GunController>().GunReload(this);
                    }
                    else if(weapon.WeaponCategory == WeaponCategory.Rifle)
                    {
                        CurrentRifleWeapon.GetComponent<GunController>().RifleReload(this);
                    }
                }
            }
        }

        /// <summary>
        /// Moves ammo from the inventory into the active weapon up to MaxAmmo and reports the
        /// magazine and remaining inventory counts through OnAmmoChange. With MaxAmmo 30 and 12
        /// loaded, 18 are needed. With 50 in the inventory, the first branch loads 18 and reports
        /// 30 and 32. With 10, the else branch loads all 10 and reports 22 and 0. Exactly 18 also
        /// takes the else branch and leaves 0.
        /// </summary>
        public void ReloadActionFinished()
        {
            if(Interface.QuickslotsPanel.ActiveSlot != null &&
                Interface.QuickslotsPanel.ActiveSlot.Item != null)
            {
                var item = Interface.QuickslotsPanel.ActiveSlot.Item;
                WeaponItem weapon = item.Item as WeaponItem;
                var amountNeed = weapon.MaxAmmo - item.AmmoAmount;
                if(amountNeed == 0)
                {
                    return;
                }
                var ammoInInventory = Inventory.GetAmountResource(weapon.AmmoItem);
                if(ammoInInventory == 0)
                {
                    return;
                }
                if(amountNeed < ammoInInventory)
                {
                    item.AmmoAmount += amountNeed;
                    Inventory.RemoveAmountResource(weapon.AmmoItem, amountNeed);
                    
                    if(PlayerAttackController.OnAmmoChange != null)
                    {
                        PlayerAttackController.OnAmmoChange(weapon, item.AmmoAmount, ammoInInventory - amountNeed);
                    }
                }
                else
                {
                    // Переносим все патроны в обойму
                    item.AmmoAmount += ammoInInventory;
                    Inventory.RemoveAmountResource(weapon.AmmoItem, ammoInInventory);
                    
                    if(PlayerAttackController.OnAmmoChange != null)
                    {
                        PlayerAttackController.OnAmmoChange(weapon, item.AmmoAmount, 0);
                    }
                }
            }
        }

        #endregion

        #region Create objects methods
        
        /// <summary>
        /// Spawns the placed object at the template's pose and takes one from the active stack.
        /// When the stack reaches zero, the template is destroyed so no more can be placed; the
        /// slot view is refreshed either way.
        /// </summary>
        private void CreateGroundPlacementObject(ItemBase item, GameObject referenceObj)
        {
            GameManager.WorldObjectsCreator.CreateGroundPlacementObject(item, referenceObj.transform.position,
                referenceObj.transform.rotation.eulerAngles);
            Interface.QuickslotsPanel.ActiveSlot.Item.ChangeAmount(-1);
            if(Interface.QuickslotsPanel.ActiveSlot.Item.Amount == 0)
            {
                Destroy(CurrentGroundPlacementObject);
            }
            Interface.QuickslotsPanel.ActiveSlot.UpdateView();
        }

        /// <summary>
        /// Same as the ground placement path, but an empty stack also hides the fix-height button
        /// that UseItem showed for farming templates.
        /// </summary>
        private void CreateFarmingObject(ItemBase item, GameObject referenceObj)
        {
            GameManager.WorldObjectsCreator.CreateFarmingObject(item, referenceObj.transform.position,
                referenceObj.transform.rotation.eulerAngles);
            Interface.QuickslotsPanel.ActiveSlot.Item.ChangeAmount(-1);
            if (Interface.QuickslotsPanel.ActiveSlot.Item.Amount == 0)
            {
                Interface.MainHud.EnableFixHeightButton(false);
                Destroy(CurrentFarmingObject);
            }
            Interface.QuickslotsPanel.ActiveSlot.UpdateView();
        }
        
        #endregion

        /// <summary>
        /// Allowed once every 120 seconds; otherwise shows the wait rounded up, so 45.3 s since the
        /// last respawn gives 74.7, shown as 75. Leaving a car first unparents the player when
        /// SetInCar resolves the car, so the fixed fallback position is not taken relative to the
        /// car. Without a RespawnPosition object, that fixed local position is used.
        /// </summary>
        public void Respawn()
        {
            var timeSpan = DateTime.Now.Subtract(_lastRespawnTime);
            if (timeSpan.TotalSeconds > 120)
            {
                _lastRespawnTime = DateTime.Now;
                if (InCar)
                {
                    SetInCar(false);
                    Interface.MainHud.SwitchToCarControl(false);
                }

                if (_respawnPosition != null)
                {
                    transform.position = _respawnPosition.transform.position;    
                }
                else
                {
                    transform.localPosition = new Vector3(940, 16, 860);    
                }
            }
            else
            {
                var outputText = string.Format(Localization.Get("respawn_time_info"), Mathf.CeilToInt((float)(120 - timeSpan.TotalSeconds)));
                Interface.MainHud.InfoLog.ShowText(outputText);
            }
        }
        
        /// <summary>
        /// LockRotation and LockMovement both set the same Locked flag, fetching the move
        /// controller themselves if Init has not run yet.
        /// </summary>
        public void LockRotation(bool enableLock)
        {
            if (MoveController == null)
            {
                MoveController = GetComponent<FpsControlsNew>();
            }
            MoveController.Locked = enableLock;
        }

        public void LockMovement(bool enableLock)
        {
            if (MoveController == null)
            {
                MoveController = GetComponent<FpsControlsNew>();
            }
            MoveController.Locked = enableLock;
        }

        #region UseItem
        
        /// <summary>
        /// Consumables, equipment and recipes are handled before anything is put in hand, and
        /// reselecting PrevSelectedItemHolder does nothing. Otherwise the hands are cleared and the
        /// first matching way of holding the item is set up: an in-hand prefab through the attack
        /// controller, a ground placement template, a farming template with the fix-height button,
        /// a construction template with construction help buttons, or empty hands.
        /// </summary>
        public override void UseItem(ItemHolder itemHolder)
        {
            // It's Consumable Item
            if (UseConsumableItem(itemHolder))
            {
                return;

            }
            // ItemHolders Equipment
            if (itemHolder.Item is EquipmentItem)
            {
                return;
            }
            // It's Recipe Item
            if(UseRecipe(itemHolder))
            {
                return;
            }

            if (itemHolder == PrevSelectedItemHolder)
            {
                return;
            }
            
            // We clear Hands so the item can be made
            ClearHandObjPlacers();

            if (itemHolder == null || itemHolder.Item == null)
            {
                return;
            }
            var constructionItem = itemHolder.Item as ConstructionItem;

            // We have to init correct placement mechanics
            if (!string.IsNullOrEmpty(itemHolder.Item.InHandPrefab))
            {
                PlayerAttackController.InstantiateWeapon(itemHolder);
            }
            else if (!string.IsNullOrEmpty(itemHolder.Item.GroundPlacementTemplatePrefab))
            {
                CurrentGroundPlacementObject 
                    = Instantiate(Resources.Load<GameObject>(itemHolder.Item.GroundPlacementTemplatePrefab));
                // Assigning a parent keeps world scale and so changes localScale. The prefab's own
                // local scale is saved and restored so the template keeps its authored size under
                // the spawn point.
                var scaleTemp = CurrentGroundPlacementObject.transform.localScale;
                var objTransform = CurrentGroundPlacementObject.transform;
                objTransform.parent = DropObjectSpawnPlace.transform;
                objTransform.localPosition = Vector3.zero;
                objTransform.localRotation = Quaternion.identity;
                objTransform.localScale = scaleTemp;

                CurrentGroundPlacementObject.GetComponent<GroundPlacementItemController>().Init(this);
            }
            else if (!string.IsNullOrEmpty(itemHolder.Item.GroundPlacementFarmingTemplatePrefab))
            {
                CurrentFarmingObject
                    = Instantiate(Resources.Load<GameObject>(itemHolder.Item.GroundPlacementFarmingTemplatePrefab));
                var scaleTemp = CurrentFarmingObject.transform.localScale;
                var objTransform = CurrentFarmingObject.transform;
                objTransform.parent = DropObjectSpawnPlace.transform;
                objTransform.localPosition = Vector3.zero;
                objTransform.localRotation = Quaternion.identity;
                objTransform.localScale = scaleTemp;

                CurrentFarmingObject.GetComponent<FarmingPlacementController>().Init(this);
                Interface.MainHud.EnableFixHeightButton(true);
            }
            else if (constructionItem != null)
            {
                ConstructionTemplate = Instantiate(Resources.Load<GameObject>(constructionItem.ConstructionPrefabTemplate));
                Interface.MainHud.EnableConstructionHelpButtons(true);
            }
            else
            {
                PlayerAttackController.HandsWithMelee.SetActive(false);
            }
        }

        /// <summary>
        /// Returns true for every recipe, even when the craft panel refuses it, so a recipe never
        /// falls through to the in-hand setup. One copy is consumed only when the panel accepts it.
        /// </summary>
        private bool UseRecipe(ItemHolder itemHolder)
        {
            if(itemHolder.Item is Recipe)
            {
                var recipeItem = itemHolder.Item as Recipe;
                if(Interface.MainHud.CraftPanel.AddItem(recipeItem.RecipeItem))
                {
                    itemHolder.ChangeAmount(-1);
                }
                
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Hides every hand rig and the fishing rod, destroys any held weapon or placement
        /// template, and hides the HUD buttons tied to a farming or construction template, so
        /// UseItem starts from empty hands.
        /// </summary>
        public void ClearHandObjPlacers()
        {
            PlayerAttackController.HandsWithMelee.SetActive(false);
            PlayerAttackController.HandsWithRifle.SetActive(false);
            PlayerAttackController.HandsWithPistol.SetActive(false);
            PlayerAttackController.FishingRod.Activate(false);

            if (CurrentMeleeWeapon != null)
            {
                Destroy(CurrentMeleeWeapon);
            }
            if(CurrentPistolWeapon != null)
            {
                Destroy(CurrentPistolWeapon);
            }
            if(CurrentRifleWeapon != null)
            {
                Destroy(CurrentRifleWeapon);
            }
            if (CurrentGroundPlacementObject != null)
            {
                Destroy(CurrentGroundPlacementObject);
            }
            if (CurrentFarmingObject != null)
            {
                Destroy(CurrentFarmingObject);
                Interface.MainHud.EnableFixHeightButton(false);
            }
            if (ConstructionTemplate != null)
            {
                Destroy(ConstructionTemplate);
                Interface.MainHud.EnableConstructionHelpButtons(false);
            }
        }
        #endregion
        
       #region AimSetting

        /// <summary>
        /// Acquires an animal for auto-aim only when none is held and its squared distance is below
        /// 64, i.e. 8 units; the first qualifying caller wins. UpdateAutoAim releases it beyond
        /// 100, i.e. 10 units, or when it dies, so a target between 8 and 10 units stays held.
        /// </summary>
        public void UpdateNearAnimal(float sqrDistance, Animal animal)
        {
            if (AutoAimMode && NearAnimal == null && sqrDistance < 64)
            {
                NearAnimal = animal;
            }
        }
        public void UpdateAutoAim()
        {
            if (NearAnimal != null)
            {
                if (NearAnimal.SqrDistanceToPlayer > 100 || NearAnimal.IsDead)
                {
                    NearAnimal = null;
                }
            }
        }
        #endregion

        # region GetItemSetting

        /// <summary>
        /// Same pattern for pickups: a world item is taken below squared distance 20, about 4.5
        /// units, and released by UpdateGetItem above 30, about 5.5 units.
        /// </summary>
        public void UpdateNearWorldItem(float sqrDistance, WorldItem wItem)
        {
            if (NearWorldItem == null && sqrDistance < 20)
            {
                NearWorldItem = wItem;
            }
        }

        public void UpdateGetItem()
        {
            if (NearWorldItem != null && NearWorldItem.SqrDistToPlayer > 30)
            {
                NearWorldItem = null;
            }
        }
        
        #endregion

        /// <summary>
        /// Only when online: speed above 0.1 gives Run or Walk by RunMode, otherwise Idle, and the
        /// choice is sent as its integer value on every call.
        /// </summary>
        public void UpdateMovementAnimation()
        {
            if (GameManager.MainMultiplayerController.IsOnline())
            {
                if (MoveController.SpeedAmount > 0.1f)
                {
                    CurrentAnimationType = MoveController.RunMode ? PlayerAnimationType.Run : PlayerAnimationType.Walk;
                }
                else
                {
                    CurrentAnimationType = PlayerAnimationType.Idle;
                }

                GameManager.MainMultiplayerController.SendMyAnimationUpdate((int)CurrentAnimationType);
            }
        }

        /// <summary>
        /// Sends position and Euler rotation every frame while online, ahead of the sleep check in
        /// OnUpdate.
        /// </summary>
        private void DoMultiplayerUpdate()
        {
            if (GameManager.MainMultiplayerController.IsOnline())
            {
                var rotation = CachedTransform.rotation.eulerAngles;
                GameManager.MainMultiplayerController.SendMyUpdate(CachedTransform.position, rotation);
            }
        }

        /// <summary>
        /// Entering water with an item that can't be used underwater empties the hands and clears
        /// the active quickslot; leaving water restores nothing.
        /// </summary>
        public void SetUnderwaterMode(bool underWater)
        {
            IsUnderWater = underWater;

            if (underWater && Interface.QuickslotsPanel.ActiveSlot != null &&
                Interface.QuickslotsPanel.ActiveSlot.Item != null && !Interface.QuickslotsPanel.ActiveSlot.Item.Item.CanUseUnderwater)
            {
                ClearHandObjPlacers();
                Interface.QuickslotsPanel.ActiveSlot = null;
            }
        }

        /// <summary>
        /// The interface controller was added at runtime in Init, so it is destroyed along with the
        /// player.
        /// </summary>
        void OnDestroy()
        {
            Destroy(Interface);
        }
    }
}
