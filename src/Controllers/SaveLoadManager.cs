/*
 * Saves and restores game progress through PlayerPrefs. SaveGameAndGetEncryptedString collects the
 * player's position, stats, ratings, inventory, per-scene world data, recipes and pending craft
 * into a PlayerSaveItemModel, serializes it to JSON with fastJSON and encrypts it. SaveProgress
 * stores that string under a "SaveSlot_N" key. LoadProgress and LoadGameFromCloudString decrypt a
 * save into CurrentProgress, set _createNewGame and load the scene. The actual restore happens
 * later in OnSceneLoadComplete, driven by GameManager's scene-load event, so Init must run before
 * any scene finishes loading.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Common;
using Assets.Scripts.WorkWithFiles;
using UnityEngine;
using System;
using System.Collections.Generic;
using fastJSON;

namespace Assets.Scripts.Controllers
{
    public class SaveLoadManager : MonoBehaviour
    {
        /// <summary>
        /// Set to 6 in Init, so slot ids run from 0 to 5. It bounds only the free-slot search in
        /// GetCurrentOrFreeSaveSlot.
        /// </summary>
        public int SaveSlotsAmount { get; private set; }
        /// <summary>
        /// The last save that was loaded or migrated, and null after LoadProgress starts a new
        /// game. Saving reuses its ScenesData, Conditions and LearnedRecipes, so data for scenes
        /// other than the current one carries over from save to save.
        /// </summary>
        public PlayerSaveItemModel CurrentProgress;
        /// <summary>
        /// When true at the end of restoring a loaded game, OnSceneLoadComplete saves at once to
        /// the current slot and clears the flag.
        /// </summary>
        public bool NeedAutoSave { get; set; }
        /// <summary>
        /// The key into ScenesData for the scene being played. It is taken from
        /// CurrentProgress.CurrentScene on restore, or set to "HarborIsland" when LoadProgress
        /// starts a new game.
        /// </summary>
        public string CurrentSceneName;
        public DateTime GameStartTime { get; set; }
        private GameManager _gameManager;
        /// <summary>
        /// A value of -1 means no slot is selected. LoadProgress, SaveProgress, SetCurrentSaveSlot
        /// and GetCurrentOrFreeSaveSlot all write it. The new-game setup in OnSceneLoadComplete
        /// runs only while it is still -1.
        /// </summary>
        private int _currentSaveSlotId;
        /// <summary>
        /// Selects which branch of OnSceneLoadComplete runs. It is false unless LoadProgress found
        /// no usable slot.
        /// </summary>
        private bool _createNewGame;

        /// <summary>
        /// Written into every save. On load, a value of 1 can scale hunger and thirst by 30.
        /// </summary>
        public static int SaveVersion = 2;
        
		/// <summary>
		/// Subscribes to scene-load events, then migrates any legacy save. CheckOldSaves can leave
		/// CurrentProgress filled with the migrated data.
		/// </summary>
		public void Init(GameManager gameManager)
        {
            _gameManager = gameManager;
            _gameManager.OnSceneLoadComplete += OnSceneLoadComplete;
            _currentSaveSlotId = -1;
            SaveSlotsAmount = 6;
            CheckOldSaves();
            NeedAutoSave = false;
        }

        /// <summary>
        /// Level ids 0 and 1 are skipped entirely, so no settings, player or world setup happens
        /// there. Any other level either restores CurrentProgress or sets up a fresh game.
        /// </summary>
        private void OnSceneLoadComplete(int levelId)
        {
            if (levelId == 0 || levelId == 1)
                return;
            // This restore branch reads CurrentProgress without a null check, so one of the load
            // methods or CheckOldSaves must have filled it before the scene loads.
            if (!_createNewGame)
            {
                GameStartTime = DateTime.Now;

                CurrentSceneName = CurrentProgress.CurrentScene;

                var player = _gameManager.Player;
                // Vector3 is a struct, so this is a copy. The edits below take effect only through
                // the assignment back to localPosition.
                var position = player.transform.localPosition;

                InitSettings();
                UpdatePlayerRatings(CurrentProgress);
                // Real time elapsed since the save was written. It drives the energy refresh and
                // the day-cycle advance further down.
                var timeDiff = (DateTime.Now.Subtract(CurrentProgress.LogoutTs));
                player.TimeDiffSinceLastLogin = timeDiff;
                player.StartGameTime = DateTime.Now;

                player.TotalSecondsPlayed = CurrentProgress.TotalSecondsPlayed;

                // A position of exactly (0,0,0) counts as "no saved position". LoadProgress writes
                // that when it switches scenes, so the player keeps the scene's own spawn position
                // and rotation.
                if (CurrentProgress.Position[0] != 0 || 
                    CurrentProgress.Position[1] != 0 || 
                    CurrentProgress.Position[2] != 0)
                {
                    position.x = CurrentProgress.Position[0];
                    position.y = CurrentProgress.Position[1];
                    position.z = CurrentProgress.Position[2];

                    player.transform.localEulerAngles = new Vector3(CurrentProgress.Rotation[0],
                        CurrentProgress.Rotation[1], CurrentProgress.Rotation[2]);
                }


                player.transform.localPosition = position;

                // Only version-1 saves with hunger below 110 are rescaled. For example, hunger 3
                // loads as 90 and thirst is scaled by the same 30. Version-2 saves, and any save
                // with hunger of 110 or more, load unchanged. The "hunger" key must be present.
                var multiplier = 1.0f;
                if (CurrentProgress.SaveVersion == 1 && CurrentProgress.Stats["hunger"] < 110)
                {
                    multiplier = 30;
                }
                // The save uses lowercase stat keys while PlayerStatsManager uses capitalized
                // ones. These pairs must match the Stats dictionary built in
                // SaveGameAndGetEncryptedString.
                player.PlayerStatsManager.Stats["Health"].CurrentValue = CurrentProgress.Stats["health"];
                player.PlayerStatsManager.Stats["Hunger"].CurrentValue = CurrentProgress.Stats["hunger"] * multiplier;
                player.PlayerStatsManager.Stats["Thirst"].CurrentValue = CurrentProgress.Stats["thirst"] * multiplier;
                player.PlayerStatsManager.Stats["Comfort"].CurrentValue = CurrentProgress.Stats["comfort"];
                player.PlayerStatsManager.Stats["Energy"].CurrentValue = CurrentProgress.Stats["energy"];
                // When an upgradable stat is missing from the save, it falls back to the same
                // starting value that the new-game branch assigns. For Strength that is 12.
                if (CurrentProgress.UpgradableStats.ContainsKey("Strength"))
                    player.PlayerStatsManager.UpgradableStats["Strength"].CurrentValue = CurrentProgress.UpgradableStats["Strength"];
                else
                    player.PlayerStatsManager.UpgradableStats["Strength"].CurrentValue = 12;

                if (CurrentProgress.UpgradableStats.ContainsKey("Agility"))
                    player.PlayerStatsManager.UpgradableStats["Agility"].CurrentValue = CurrentProgress.UpgradableStats["Agility"];
                else
                    player.PlayerStatsManager.UpgradableStats["Agility"].CurrentValue = 8;

                if (CurrentProgress.UpgradableStats.ContainsKey("Luck"))
                    player.PlayerStatsManager.UpgradableStats["Luck"].CurrentValue = CurrentProgress.UpgradableStats["Luck"];
                else
                    player.PlayerStatsManager.UpgradableStats["Luck"].CurrentValue = 14;

                if (CurrentProgress.UpgradableStats.ContainsKey("Medical"))
                    player.PlayerStatsManager.UpgradableStats["Medical"].CurrentValue = CurrentProgress.UpgradableStats["Medical"];
                else
                    player.PlayerStatsManager.UpgradableStats["Medical"].CurrentValue = 5;

                if (CurrentProgress.UpgradableStats.ContainsKey("Craft"))
                    player.PlayerStatsManager.UpgradableStats["Craft"].CurrentValue = CurrentProgress.UpgradableStats["Craft"];
                else
                    player.PlayerStatsManager.UpgradableStats["Craft"].CurrentValue = 11;

                if (CurrentProgress.UpgradableStats.ContainsKey("Electronics"))
                    player.PlayerStatsManager.UpgradableStats["Electronics"].CurrentValue = CurrentProgress.UpgradableStats["Electronics"];
                else
                    player.PlayerStatsManager.UpgradableStats["Electronics"].CurrentValue = 3;

                if (CurrentProgress.UpgradableStats.ContainsKey("Mechanics"))
                    player.PlayerStatsManager.UpgradableStats["Mechanics"].CurrentValue = CurrentProgress.UpgradableStats["Mechanics"];
                else
                    player.PlayerStatsManager.UpgradableStats["Mechanics"].CurrentValue = 7;

                if (CurrentProgress.UpgradableStats.ContainsKey("Farming"))
                    player.PlayerStatsManager.UpgradableStats["Farming"].CurrentValue = CurrentProgress.UpgradableStats["Farming"];
                else
                    player.PlayerStatsManager.UpgradableStats["Farming"].CurrentValue = 10;

                // Raises each stat's level while a further threshold exists and the value reaches
                // the current level's threshold. For example, with MaxOnLevels [10,20,30], level 0
                // and value 25: 25>=10 gives level 1, 25>=20 gives level 2, and the loop stops
                // because Count 3 is not greater than 3. CurrentLevel only goes up here and never
                // passes Count-1.
                foreach (var stat in player.PlayerStatsManager.UpgradableStats.Values)
                    while (stat.MaxOnLevels.Count > stat.CurrentLevel + 1 && stat.CurrentValue >= stat.MaxOnLevels[stat.CurrentLevel])
                        stat.CurrentLevel++;

                // Passes the offline time span and whether the game was saved on a bed.
                player.RefreshPlayerEnergy(timeDiff, CurrentProgress.OnBed);

                // World data is applied only if this scene has been saved before. The saved
                // construction list replaces the manager's list before RebuildMapConstructions
                // runs, and ground items are placed from their saved models.
                if (CurrentProgress.ScenesData.ContainsKey(CurrentSceneName))
                {
                    var sceneData = CurrentProgress.ScenesData[CurrentSceneName];
                    if (sceneData.ConstructionSquares != null)
                    {
                        _gameManager.ConstructionManager.ConstructionSquares = sceneData.ConstructionSquares;
                        _gameManager.ConstructionManager.RebuildMapConstructions(null);
                    }
                    if (sceneData.GroundItems != null)
                    {
                        _gameManager.GroundPlacedItemsController.PlaceSavedItems(sceneData.GroundItems, _gameManager);
                    }
                }
                // Main slots are keyed "Slot0", "Slot1" and so on. A missing durability is passed
                // to the factory as -1. The amount is read without a key check, which relies on
                // every saved item name having a matching amount, as SaveGameAndGetEncryptedString
                // writes them.
                for (int i = 0; i < Inventory.MainSlotsAmount; i++)
                {
                    if (CurrentProgress.PlayerInventory.ItemsInSlots.ContainsKey("Slot" + i))
                    {
                        player.Inventory.Slots[i] =
                            FactoryManager.ItemHolderFactory.GetItem(CurrentProgress.PlayerInventory.ItemsInSlots["Slot" + i],
                            CurrentProgress.PlayerInventory.ItemsAmountInSlots["Slot" + i],
                            CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInSlots.ContainsKey("Slot" + i) ? 
                            CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInSlots["Slot" + i] : -1);

                        // Fluid amount and condition are applied only when the created item really
                        // is of the matching type. Otherwise the saved value is ignored.
                        if (CurrentProgress.PlayerInventory.ItemsCurrentFluidAmountInSlots.ContainsKey("Slot" + i) &&
                            player.Inventory.Slots[i].Item is FluidCanItem)
                        {
                            (player.Inventory.Slots[i].Item as FluidCanItem).FluidAmount =
                                CurrentProgress.PlayerInventory.ItemsCurrentFluidAmountInSlots["Slot" + i];
                        }
                        if (CurrentProgress.PlayerInventory.ItemsCurrentConditionsInSlots.ContainsKey("Slot" + i) &&
                            player.Inventory.Slots[i].Item is MechItem)
                        {
                            (player.Inventory.Slots[i].Item as MechItem).Condition =
                                CurrentProgress.PlayerInventory.ItemsCurrentConditionsInSlots["Slot" + i];
                        }
                        if (CurrentProgress.PlayerInventory.AmmoInSlots.ContainsKey("Slot" + i))
                        {
                            player.Inventory.Slots[i].AmmoAmount = CurrentProgress.PlayerInventory.AmmoInSlots["Slot" + i];
                        }
                    }
                    
                }
                // Quick slots use the bare index as their key, except ammo, which uses "Slot"+i.
                // This mirrors exactly how SaveGameAndGetEncryptedString writes them, so both
                // sides must change together.
                for (int i = 0; i < Inventory.QuickSlotsAmount; i++)
                {
                    if (CurrentProgress.PlayerInventory.ItemsInQuickSlots != null &&
                        CurrentProgress.PlayerInventory.ItemsInQuickSlots.ContainsKey(i.ToString()))
                    {
                        
                        player.Inventory.QuickSlots[i] =
                            FactoryManager.ItemHolderFactory.GetItem(CurrentProgress.PlayerInventory.ItemsInQuickSlots[i.ToString()],
                            CurrentProgress.PlayerInventory.ItemsAmountInQuickSlots[i.ToString()],
                            CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInQuickSlots.ContainsKey(i.ToString()) ? 
                            CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInQuickSlots[i.ToString()] : -1);

                        if (CurrentProgress.PlayerInventory.ItemsCurrentFluidAmountInQuickSlots.ContainsKey(i.ToString()) &&
                            player.Inventory.QuickSlots[i].Item is FluidCanItem)
                        {
                            (player.Inventory.QuickSlots[i].Item as FluidCanItem).FluidAmount =
                                CurrentProgress.PlayerInventory.ItemsCurrentFluidAmountInQuickSlots[i.ToString()];
                        }
                        if (CurrentProgress.PlayerInventory.ItemsCurrentConditionsInQuickSlots.ContainsKey(i.ToString()) &&
                            player.Inventory.QuickSlots[i].Item is MechItem)
                        {
                            (player.Inventory.QuickSlots[i].Item as MechItem).Condition =
                                CurrentProgress.PlayerInventory.ItemsCurrentConditionsInQuickSlots[i.ToString()];
                        }
                        if (CurrentProgress.PlayerInventory.AmmoInQuickSlots.ContainsKey("Slot" + i))
                        {
                            player.Inventory.QuickSlots[i].AmmoAmount = CurrentProgress.PlayerInventory.AmmoInQuickSlots["Slot" + i];
                        }
                    }
                }
                
                // Each equipment slot stores only item name, amount and durability. Fluid,
                // condition and ammo are not kept for these slots.
                if (CurrentProgress.PlayerInventory.ItemsInEquipSlots != null &&
                    CurrentProgress.PlayerInventory.ItemsInEquipSlots.ContainsKey("hat"))
                {
                    player.Inventory.HatSlot =
                            FactoryManager.ItemHolderFactory.GetItem(CurrentProgress.PlayerInventory.ItemsInEquipSlots["hat"],
                            CurrentProgress.PlayerInventory.ItemsAmountInEquipSlots["hat"],
                            CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots.ContainsKey("hat") ? 
                            CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots["hat"] : -1);
                }
                if (CurrentProgress.PlayerInventory.ItemsInEquipSlots != null && 
                    CurrentProgress.PlayerInventory.ItemsInEquipSlots.ContainsKey("vest"))
                {
                    player.Inventory.VestSlot =
                            FactoryManager.ItemHolderFactory.GetItem(CurrentProgress.PlayerInventory.ItemsInEquipSlots["vest"],
                            CurrentProgress.PlayerInventory.ItemsAmountInEquipSlots["vest"],
                            CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots.ContainsKey("vest") ? 
                            CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots["vest"] : -1);
                }
                if (CurrentProgress.PlayerInventory.ItemsInEquipSlots != null && 
                    CurrentProgress.PlayerInventory.ItemsInEquipSlots.ContainsKey("pants"))
                {
                    player.Inventory.PantsSlot =
                            FactoryManager.ItemHolderFactory.GetItem(CurrentProgress.PlayerInventory.ItemsInEquipSlots["pants"],
                            CurrentProgress.PlayerInventory.ItemsAmountInEquipSlots["pants"],
                            CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots.ContainsKey("pants") ? 
                            CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots["pants"] : -1);
                }
                if (CurrentProgress.PlayerInventory.ItemsInEquipSlots != null && 
                    CurrentProgress.PlayerInventory.ItemsInEquipSlots.ContainsKey("boots"))
                {
                    player.Inventory.BootsSlot =
                            FactoryManager.ItemHolderFactory.GetItem(CurrentProgress.PlayerInventory.ItemsInEquipSlots["boots"],
                            CurrentProgress.PlayerInventory.ItemsAmountInEquipSlots["boots"],
                            CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots.ContainsKey("boots") ? 
                            CurrentProgress.PlayerInventory.ItemsCurrentDurabilityInEquipSlots["boots"] : -1);
                }

                // The quick-slot and equipment views are refreshed only after the whole inventory
                // has been rebuilt, so they show the loaded items.
                player.Interface.QuickslotsPanel.SetInventory(player.Inventory);
                player.Interface.EquipmentPanel.UpdateView();

                player.Interface.MainHud.CraftPanel.AddLearnedItems(CurrentProgress.LearnedRecipes);

                // Offline time is folded into the day cycle using whole cycles modulo. For
                // example, with a 1200-second cycle and 3000 seconds offline, 600 seconds are
                // added, so a saved cycle time of 300 becomes 900.
                var diffCycleTime = timeDiff.TotalSeconds % _gameManager.WorldController.GetFullCycleTime();
                _gameManager.WorldController.SetCurrentCycleTime(CurrentProgress.CurrentCycleTime + (float)diffCycleTime);

                player.PlayerConstructionController.EnableConstructionMode(false);

                // A pending craft exists only when ItemName is set. StartCraftTime was written
                // with DateTime.ToString, and DateTime.Parse reads it back using the current
                // culture.
                if (!String.IsNullOrEmpty(CurrentProgress.SavedCraft.ItemName))
                {
                    player.StartCraftTime = DateTime.Parse(CurrentProgress.SavedCraft.StartCraftTime);
                    player.CurrentCraftItem = CurrentProgress.SavedCraft.ItemName;
                    player.currentCraftItemAmount = CurrentProgress.SavedCraft.ItemAmount;
                    player.Interface.MainHud.CraftPanel.SetCraftCondition();
                }

                player.LastAirDropDay = CurrentProgress.LastAirDropDay;
                if (_gameManager.AirplaneManager != null)
                {
                    var worldController = _gameManager.WorldController;
                    // The day index comes from total seconds played divided by the world's full
                    // cycle. An airdrop triggers on an even day later than the last one. Its type
                    // is the day halved and capped at 5: day 8 gives type 4, and day 14 gives 7,
                    // which is capped to 5.
                    var dayIndex = Mathf.FloorToInt(CurrentProgress.TotalSecondsPlayed /
                                                    worldController.GetFullCycleTime());
                    if (CurrentProgress.LastAirDropDay < dayIndex && dayIndex % 2 == 0)
                    {
                        player.LastAirDropDay = dayIndex;
                        var airdropType = dayIndex / 2;
                        if (airdropType > 5)
                            airdropType = 5;
                        _gameManager.AirplaneManager.ActivateAirplane(airdropType);
                    }
                }
                

                _gameManager.FarmingManager.RefreshFarmingData();
                _gameManager.TransportManager.RefreshCarsData();


                // A LootManager is optional in a scene. When one exists, it is initialised and
                // spawns loot on every gameplay scene load.
                Controllers.Loot.LootManager lootManager = GameObject.FindObjectOfType<Controllers.Loot.LootManager>();
                if (lootManager != null)
                {
                    lootManager.Init(_gameManager);
                    lootManager.SpawnLoot();
                }

                // The auto-save runs last, so it captures the fully restored player and world. It
                // goes to whatever slot is currently selected.
                if (NeedAutoSave)
                {
                    SaveProgress(_currentSaveSlotId);
                    NeedAutoSave = false;
                }
            }
            else
            {
                // New-game setup runs only while no save slot is selected. If a slot id was set,
                // for example through SetCurrentSaveSlot, this branch does nothing.
                if (levelId == 0 || levelId == 1 || this._currentSaveSlotId != -1)
                    return;

                var player = _gameManager.Player;

                InitSettings();

                player.StartGameTime = DateTime.Now;
                player.TotalSecondsPlayed = 0;
                // Starting equipment: one Bayonet and three CoffeePack, with durability -1 passed
                // to the factory.
                player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("Bayonet", 1, -1));
                player.Inventory.Add(FactoryManager.ItemHolderFactory.GetItem("CoffeePack", 3, -1));

                // A new world starts at cycle time 360.
                _gameManager.WorldController.SetCurrentCycleTime(360f);
                player.PlayerConstructionController.EnableConstructionMode(false);

                // These starting values match the fallbacks the restore branch uses for stats
                // missing from a save.
                player.PlayerStatsManager.UpgradableStats["Strength"].CurrentValue = 12;
                player.PlayerStatsManager.UpgradableStats["Agility"].CurrentValue = 8;
                player.PlayerStatsManager.UpgradableStats["Luck"].CurrentValue = 14;
                player.PlayerStatsManager.UpgradableStats["Medical"].CurrentValue = 5;
                player.PlayerStatsManager.UpgradableStats["Craft"].CurrentValue = 11;
                player.PlayerStatsManager.UpgradableStats["Electronics"].CurrentValue = 3;
                player.PlayerStatsManager.UpgradableStats["Mechanics"].CurrentValue = 7;
                player.PlayerStatsManager.UpgradableStats["Farming"].CurrentValue = 10;

                // The first airdrop is type 0, and LastAirDropDay is set to 0 so the restore logic
                // counts later even days from there.
                if (_gameManager.AirplaneManager != null)
                {
                    _gameManager.AirplaneManager.ActivateAirplane(0);
                    player.LastAirDropDay = 0;
                }

                Controllers.Loot.LootManager lootManager = GameObject.FindObjectOfType<Controllers.Loot.LootManager>();
                if(lootManager != null)
                {
                    lootManager.Init(_gameManager);
                    lootManager.SpawnLoot();
                }
                _gameManager.TransportManager.RefreshCarsData();

                GameStartTime = DateTime.Now;
            }

        }

        /// <summary>
        /// Floors total seconds over the full cycle length. For example, 2500 seconds with a
        /// 1200-second cycle gives day 2.
        /// </summary>
        public int GetIngameDays()
        {
            return Mathf.FloorToInt(_gameManager.Player.TotalSecondsPlayed / _gameManager.WorldController.GetFullCycleTime());
        }

        /// <summary>
        /// Moves a save stored under the legacy "Save01" key into slot 0 using the old parser. It
        /// ensures Conditions is not null, re-serializes and encrypts the data, overwrites
        /// "SaveSlot_0" and deletes the old key. CurrentProgress keeps the migrated data.
        /// </summary>
        private void CheckOldSaves()
        {
            if (PlayerPrefs.HasKey("Save01"))
            {
                var encryptedString = PlayerPrefs.GetString("Save01");
                var jsonStr = AES.Decrypt(encryptedString, "");
                JSON.Instance.Parameters.EnableAnonymousTypes = true;
                CurrentProgress = PlayerSaveItemModel.ParseJsonStringToSaveItemModelOld(jsonStr);
                if (CurrentProgress.Conditions == null)
                    CurrentProgress.Conditions = new Dictionary<string, bool>();
                var toJson = JSON.Instance.ToJSON(CurrentProgress);

                var encryptedJson = AES.Encrypt(toJson, "<SAVE_ENCRYPTION_KEY>");
                PlayerPrefs.SetString("SaveSlot_0", encryptedJson);
                PlayerPrefs.DeleteKey("Save01");
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Reads settings and applies them to the player's child camera, the first AudioSource
        /// found and the movement controller. A camera or AudioSource must exist, since neither is
        /// null-checked.
        /// </summary>
        private void InitSettings()
        {
            var player = _gameManager.Player;
            var settings = _gameManager.SettingsManager;
            settings.ReadSettings();
            //set draw distance
            var farClipPlane = 100.0f + settings.DrawDistance * 900.0f;
            var camera = player.GetComponentInChildren<Camera>();
            camera.farClipPlane = farClipPlane;
            //set sound
            var soundVolume = settings.SoundVolume;
            AudioSource mainMusic = FindObjectOfType<AudioSource>();
            // The setting scales the AudioSource's current volume rather than setting it outright.
            mainMusic.volume *= soundVolume;
            //set controls sensivity
            player.MoveController.SensivityMult = settings.ControlSensivity;
        }

        /// <summary>
        /// A slot that is negative or has no stored key starts a new game in HarborIsland, with
        /// CurrentProgress null and _currentSaveSlotId unchanged. Otherwise the slot is decrypted
        /// into CurrentProgress and its scene is loaded. OnSceneLoadComplete then applies the data.
        /// </summary>
        public void LoadProgress(int slotId, string sceneToLoad = "")
        {
            var saveSlotName = "SaveSlot_" + slotId;
            if (PlayerPrefs.HasKey(saveSlotName) && slotId >= 0)
            {
                _currentSaveSlotId = slotId;
                var encryptedString = PlayerPrefs.GetString(saveSlotName);
                var jsonStr = AES.Decrypt(encryptedString, "");
                JSON.Instance.Parameters.EnableAnonymousTypes = true;
                CurrentProgress = PlayerSaveItemModel.ParseJsonStringToSaveItemModel(jsonStr);
                if (CurrentProgress.Conditions == null)
                    CurrentProgress.Conditions = new Dictionary<string, bool>();
                _createNewGame = false;
                // Overriding the scene also zeroes the position, so the restore branch keeps the
                // new scene's spawn point instead of coordinates from another scene.
                if (!string.IsNullOrEmpty(sceneToLoad))
                {
                    CurrentProgress.CurrentScene = sceneToLoad;
                    CurrentProgress.Position = new List<float> { 0.0f, 0.0f, 0.0f };
                }
                Application.LoadLevel(CurrentProgress.CurrentScene);
            }
            else
            {
                CurrentSceneName = "HarborIsland";
                _createNewGame = true;
                CurrentProgress = null;
                Application.LoadLevel(CurrentSceneName);
            }
        }

        /// <summary>
        /// Loads a save string from outside PlayerPrefs. Unlike LoadProgress, it leaves
        /// _currentSaveSlotId as it was, so a later auto-save writes to whichever slot was already
        /// selected.
        /// </summary>
        public void LoadGameFromCloudString(string cloudSave)
        {
            var jsonStr = AES.Decrypt(cloudSave, "");
            JSON.Instance.Parameters.EnableAnonymousTypes = true;
            CurrentProgress = PlayerSaveItemModel.ParseJsonStringToSaveItemModel(jsonStr);
            if (CurrentProgress.Conditions == null)
                CurrentProgress.Conditions = new Dictionary<string, bool>();
            _createNewGame = false;
            Application.LoadLevel(CurrentProgress.CurrentScene);
        }

        /// <summary>
        /// Makes slotId the current slot and writes the encrypted save. It also stores a "_info"
        /// key holding the save time as a UTC file-time string, which GetSlotDateTime reads.
        /// PlayerPrefs.Save flushes both keys.
        /// </summary>
        public void SaveProgress(int slotId, bool onBed = false)
        {
            _gameManager.Analytics.LogScreen("SaveGame");

            _currentSaveSlotId = slotId;

            var saveSlotName = "SaveSlot_" + slotId;

            string encryptedJsonString = SaveGameAndGetEncryptedString(onBed);

            PlayerPrefs.SetString(saveSlotName, encryptedJsonString);
            PlayerPrefs.SetString(saveSlotName + "_info", DateTime.Now.ToFileTimeUtc().ToString());

            PlayerPrefs.Save();
        }

        /// <summary>
        /// Copies each saved counter onto the player and reports it to Ratings, skipping any key
        /// that is absent.
        /// </summary>
        void UpdatePlayerRatings(PlayerSaveItemModel saveData)
        {
            if (saveData.RatingsValues.ContainsKey("DaysOnTheIsland"))
                _gameManager.Ratings.UpdateRating(RatingType.DaysOnTheIsland, saveData.RatingsValues["DaysOnTheIsland"]);
            if (saveData.RatingsValues.ContainsKey("BestHunter"))
            {
                _gameManager.Player.PlayerHunted = saveData.RatingsValues["BestHunter"];
                _gameManager.Ratings.UpdateRating(RatingType.BestHunter, _gameManager.Player.PlayerHunted);
            }
            if (saveData.RatingsValues.ContainsKey("BestMiner"))
            {
                _gameManager.Player.PlayerMined = saveData.RatingsValues["BestMiner"];
                _gameManager.Ratings.UpdateRating(RatingType.BestMiner, _gameManager.Player.PlayerMined);
            }
            if (saveData.RatingsValues.ContainsKey("BestWalker"))
            {
                _gameManager.Player.PlayerWalked = saveData.RatingsValues["BestWalker"];
                _gameManager.Ratings.UpdateRating(RatingType.BestWalker, saveData.RatingsValues["BestWalker"]);
            }
            if (saveData.RatingsValues.ContainsKey("SkyscraperOwner"))
            {
                _gameManager.Player.PlayerBuilded = saveData.RatingsValues["SkyscraperOwner"];
                _gameManager.Ratings.UpdateRating(RatingType.SkyscraperOwner, _gameManager.Player.PlayerBuilded);
            }
            if (saveData.RatingsValues.ContainsKey("BestFarmer"))
            {
                _gameManager.Player.PlayerFarmed = saveData.RatingsValues["BestFarmer"];
                _gameManager.Ratings.UpdateRating(RatingType.BestFarmer, _gameManager.Player.PlayerFarmed);
            }
            if (saveData.RatingsValues.ContainsKey("BestDriver"))
            {
                _gameManager.Player.PlayerDrived = saveData.RatingsValues["BestDriver"];
                // Driving distance is stored in meters. The rating is updated only above 1000,
                // using integer division to get kilometers: 2500 gives 2, and 900 updates nothing.
                if (saveData.RatingsValues["BestDriver"] > 1000) //meters change to km
                    _gameManager.Ratings.UpdateRating(RatingType.BestDriver, saveData.RatingsValues["BestDriver"]/1000);
            }

            
        }

        /// <summary>
        /// Builds the full save model from the live player and managers, then returns it as
        /// encrypted JSON. It also changes player state: TotalSecondsPlayed grows and StartGameTime
        /// resets.
        /// </summary>
        public string SaveGameAndGetEncryptedString(bool onBed)
        {
            PlayerViewController player = _gameManager.Player;
            Vector3 transformPosition = player.transform.localPosition;
            // Inside a car, the saved position is the car's exit point in world space, so a reload
            // does not place the player inside the vehicle.
            if (player.InCar)
            {
                transformPosition = player.CarController.ExitPoint.transform.position;
            }
            Vector3 transformRotation = player.transform.localEulerAngles;

            var itemToSerialize = new PlayerSaveItemModel();

            itemToSerialize.SaveVersion = SaveVersion;

            itemToSerialize.OnBed = onBed;

            itemToSerialize.CurrentCycleTime = _gameManager.WorldController.GetCurrentCycleTime();

            itemToSerialize.LogoutTs = DateTime.Now;

            // Adds the seconds since StartGameTime to the running total and restarts the timer.
            // Each save then counts only the new interval. The int cast drops fractional seconds
            // on every save.
            var timespan = DateTime.Now.Subtract(player.StartGameTime);
            var seconds = (int)(timespan.TotalSeconds);
            player.TotalSecondsPlayed += seconds;
            itemToSerialize.TotalSecondsPlayed = player.TotalSecondsPlayed;
            player.StartGameTime = DateTime.Now;

            itemToSerialize.RatingsValues = new Dictionary<string, int>();
            // Days for the rating use a fixed 1200-second day, not the world cycle. For example,
            // 2500 seconds gives (2500-100)/1200 = 2.
            int dayDuration = 1200;
            int day = (itemToSerialize.TotalSecondsPlayed - 
                itemToSerialize.TotalSecondsPlayed % dayDuration) / dayDuration;
            itemToSerialize.RatingsValues["DaysOnTheIsland"] = day;
            itemToSerialize.RatingsValues["BestHunter"] = player.PlayerHunted;
            itemToSerialize.RatingsValues["BestMiner"] = player.PlayerMined;
            // Walked and driven distances are floats, floored to whole units for storage.
            itemToSerialize.RatingsValues["BestWalker"] = Mathf.FloorToInt(player.PlayerWalked);
            itemToSerialize.RatingsValues["SkyscraperOwner"] = player.PlayerBuilded;
            itemToSerialize.RatingsValues["BestFarmer"] = player.PlayerFarmed;
            itemToSerialize.RatingsValues["BestDriver"] = Mathf.FloorToInt(player.PlayerDrived);

            itemToSerialize.LastAirDropDay = player.LastAirDropDay;

            player.StartGameTime = DateTime.Now;

            itemToSerialize.Position = new List<float>
            {
                transformPosition.x,
                transformPosition.y,
                transformPosition.z
            };

            itemToSerialize.Rotation = new List<float>
            {
                transformRotation.x,
                transformRotation.y,
                transformRotation.z
            };

            itemToSerialize.Stats = new Dictionary<string, float>
            {
                {"health",player.PlayerStatsManager.Stats["Health"].CurrentValue},
                {"hunger", player.PlayerStatsManager.Stats["Hunger"].CurrentValue},
                {"thirst",player.PlayerStatsManager.Stats["Thirst"].CurrentValue},
                {"energy",player.PlayerStatsManager.Stats["Energy"].CurrentValue},
                {"comfort",player.PlayerStatsManager.Stats["Comfort"].CurrentValue}
            };

            itemToSerialize.UpgradableStats = new Dictionary<string, float>
            {
                { "Strength", player.PlayerStatsManager.UpgradableStats["Strength"].CurrentValue},
                { "Agility", player.PlayerStatsManager.UpgradableStats["Agility"].CurrentValue},
                { "Luck", player.PlayerStatsManager.UpgradableStats["Luck"].CurrentValue},
                { "Medical", player.PlayerStatsManager.UpgradableStats["Medical"].CurrentValue},
                { "Craft", player.PlayerStatsManager.UpgradableStats["Craft"].CurrentValue},
                { "Electronics", player.PlayerStatsManager.UpgradableStats["Electronics"].CurrentValue},
                { "Mechanics", player.PlayerStatsManager.UpgradableStats["Mechanics"].CurrentValue},
                { "Farming", player.PlayerStatsManager.UpgradableStats["Farming"].CurrentValue}
            };

            List<CarSaveModel> cars = _gameManager.TransportManager.GetItemsToSerialize();

            List<Models.Items.Farming.GardenBedModel> gardenBedsInScene = _gameManager.FarmingManager.GetItemsToSerialize();

            List<GroundItemSaveModel> groundItemsToSerialize = _gameManager.GroundPlacedItemsController.GetItemsToSerialize();

            // Keeps only the squares whose PrepareToSave returns true for their linked controller.
            // Every square must have an entry in SqToContrLink, or the dictionary lookup throws.
            var constructionsToSerialize = new List<Models.MapConstructions.ConstructionSquare>();
            if (_gameManager.ConstructionManager.ConstructionSquares != null)
                constructionsToSerialize = _gameManager.ConstructionManager.ConstructionSquares.FindAll(
                    sq => sq.PrepareToSave(_gameManager.ConstructionManager.SqToContrLink[sq]));

            // Assigning the reference shares CurrentProgress's dictionary. The current-scene entry
            // written below therefore also updates CurrentProgress, and entries for other scenes
            // are kept.
            if (CurrentProgress != null)
                itemToSerialize.ScenesData = CurrentProgress.ScenesData;
            else
                itemToSerialize.ScenesData = new Dictionary<string, Models.SceneSaveModel>();

            if (!itemToSerialize.ScenesData.ContainsKey(CurrentSceneName))
                itemToSerialize.ScenesData[CurrentSceneName] = new SceneSaveModel();

            itemToSerialize.ScenesData[CurrentSceneName].SceneName = CurrentSceneName;
            itemToSerialize.ScenesData[CurrentSceneName].GroundItems = groundItemsToSerialize;
            itemToSerialize.ScenesData[CurrentSceneName].ConstructionSquares = constructionsToSerialize;
            itemToSerialize.ScenesData[CurrentSceneName].GardenBeds = gardenBedsInScene;
            itemToSerialize.ScenesData[CurrentSceneName].Cars = cars;

            itemToSerialize.CurrentScene = CurrentSceneName;

            // Empty slots are skipped, so absent keys mean empty slots on load. Fluid and
            // condition are written as 0 for items of other types.
            itemToSerialize.PlayerInventory = new InventorySaveModel();
            for (int i = 0; i < player.Inventory.Slots.Count; i++)
            {
                var itemHolder = player.Inventory.Slots[i];
                if (itemHolder != null)
                {
                    itemToSerialize.PlayerInventory.ItemsInSlots["Slot" + i] = itemHolder.Item.Name;
                    itemToSerialize.PlayerInventory.ItemsAmountInSlots["Slot" + i] = itemHolder.Amount;
                    itemToSerialize.PlayerInventory.ItemsCurrentDurabilityInSlots["Slot" + i] = itemHolder.Item.CurrentDurability;

                    itemToSerialize.PlayerInventory.ItemsCurrentFluidAmountInSlots["Slot" + i] =
                        (itemHolder.Item is FluidCanItem ? (itemHolder.Item as FluidCanItem).FluidAmount : 0);
                    itemToSerialize.PlayerInventory.ItemsCurrentConditionsInSlots["Slot" + i] =
                        (itemHolder.Item is MechItem ? (itemHolder.Item as MechItem).Condition : 0);

                    itemToSerialize.PlayerInventory.AmmoInSlots["Slot" + i] = itemHolder.AmmoAmount;
                }
                
            }
            // The key scheme must stay identical to the quick-slot loop in OnSceneLoadComplete:
            // index strings for most values, "Slot"+i for ammo.
            for (int i = 0; i < player.Inventory.QuickSlots.Count; i++)
            {
                var itemHolder = player.Inventory.QuickSlots[i];
                if (itemHolder != null)
                {
                    itemToSerialize.PlayerInventory.ItemsInQuickSlots[i.ToString()] = itemHolder.Item.Name;
                    itemToSerialize.PlayerInventory.ItemsAmountInQuickSlots[i.ToString()] = itemHolder.Amount;
                    itemToSerialize.PlayerInventory.ItemsCurrentDurabilityInQuickSlots[i.ToString()] = itemHolder.Item.CurrentDurability;

                    itemToSerialize.PlayerInventory.ItemsCurrentFluidAmountInQuickSlots[i.ToString()] =
                        (itemHolder.Item is FluidCanItem ? (itemHolder.Item as FluidCanItem).FluidAmount : 0);
                    itemToSerialize.PlayerInventory.ItemsCurrentConditionsInQuickSlots[i.ToString()] =
                        (itemHolder.Item is MechItem ? (itemHolder.Item as MechItem).Condition : 0);

                    itemToSerialize.PlayerInventory.AmmoInQuickSlots["Slot" + i] = itemHolder.AmmoAmount;
                }
            }

            // Equipment is keyed by slot name: hat, vest, pants and boots. These names must match
            // the keys the restore branch reads.
            if (player.Inventory.HatSlot != null)
            {
                itemToSerialize.PlayerInventory.ItemsInEquipSlots["hat"] = player.Inventory.HatSlot.Item.Name;
                itemToSerialize.PlayerInventory.ItemsAmountInEquipSlots["hat"] = player.Inventory.HatSlot.Amount;
                itemToSerialize.PlayerInventory.ItemsCurrentDurabilityInEquipSlots["hat"] = player.Inventory.HatSlot.Item.CurrentDurability;
            }
            if (player.Inventory.VestSlot != null)
            {
                itemToSerialize.PlayerInventory.ItemsInEquipSlots["vest"] = player.Inventory.VestSlot.Item.Name;
                itemToSerialize.PlayerInventory.ItemsAmountInEquipSlots["vest"] = player.Inventory.VestSlot.Amount;
                itemToSerialize.PlayerInventory.ItemsCurrentDurabilityInEquipSlots["vest"] = player.Inventory.VestSlot.Item.CurrentDurability;
            }
            if (player.Inventory.PantsSlot != null)
            {
                itemToSerialize.PlayerInventory.ItemsInEquipSlots["pants"] = player.Inventory.PantsSlot.Item.Name;
                itemToSerialize.PlayerInventory.ItemsAmountInEquipSlots["pants"] = player.Inventory.PantsSlot.Amount;
                itemToSerialize.PlayerInventory.ItemsCurrentDurabilityInEquipSlots["pants"] = player.Inventory.PantsSlot.Item.CurrentDurability;
            }
            if (player.Inventory.BootsSlot != null)
            {
                itemToSerialize.PlayerInventory.ItemsInEquipSlots["boots"] = player.Inventory.BootsSlot.Item.Name;
                itemToSerialize.PlayerInventory.ItemsAmountInEquipSlots["boots"] = player.Inventory.BootsSlot.Amount;
                itemToSerialize.PlayerInventory.ItemsCurrentDurabilityInEquipSlots["boots"] = player.Inventory.BootsSlot.Item.CurrentDurability;
            }

            // Conditions set through SetConditionState live in CurrentProgress, so they are saved
            // from there. A new game with no CurrentProgress saves an empty set.
            if (CurrentProgress != null && CurrentProgress.Conditions != null)
                itemToSerialize.Conditions = CurrentProgress.Conditions;
            else
                itemToSerialize.Conditions = new Dictionary<string, bool>();

            // The saved list starts with the recipes loaded from CurrentProgress, then appends
            // every name that CraftPanel.GetLearnedRecipes returns.
            itemToSerialize.LearnedRecipes = new List<ItemBaseSaveModel>();
            if (CurrentProgress != null && CurrentProgress.LearnedRecipes != null)
                itemToSerialize.LearnedRecipes.AddRange(CurrentProgress.LearnedRecipes);
            var currentRecipes = player.Interface.MainHud.CraftPanel.GetLearnedRecipes();
            foreach (var recipe in currentRecipes)
            {
                itemToSerialize.LearnedRecipes.Add(new ItemBaseSaveModel { ItemName = recipe });
            }

            // SavedCraft is always written. ItemName stays empty when nothing is being crafted,
            // which is the condition the loader checks.
            itemToSerialize.SavedCraft = new SavedCraftSaveModel();
            if (!String.IsNullOrEmpty(player.CurrentCraftItem))
            {
                itemToSerialize.SavedCraft.ItemName = player.CurrentCraftItem;
                itemToSerialize.SavedCraft.ItemAmount = player.currentCraftItemAmount;
                itemToSerialize.SavedCraft.StartCraftTime = player.StartCraftTime.ToString();
            }

            JSON.Instance.Parameters.EnableAnonymousTypes = true;
            var toJson = JSON.Instance.ToJSON(itemToSerialize);

            return AES.Encrypt(toJson, "<SAVE_ENCRYPTION_KEY>");
        }

        /// <summary>
        /// Setting an id other than -1 also stops the new-game setup in OnSceneLoadComplete.
        /// </summary>
        public void SetCurrentSaveSlot(int id)
        {
            _currentSaveSlotId = id;
        }

        public int GetCurrentSaveSlot()
        {
            return _currentSaveSlotId;
        }

        /// <summary>
        /// Returns the selected slot, or else the first of slots 0 to 5 with no stored key, and
        /// records it as current. For example, with slots 0 and 1 used it returns 2. When every
        /// slot is taken and none is selected, the negative current id is returned.
        /// </summary>
        public int GetCurrentOrFreeSaveSlot()
        {
            if (_currentSaveSlotId >= 0)
                return _currentSaveSlotId;
            for (int i = 0; i < SaveSlotsAmount; i++)
            {
                var saveSlotName = "SaveSlot_" + i;
                if (!PlayerPrefs.HasKey(saveSlotName))
                {
                    _currentSaveSlotId = i;
                    return i;
                }
            }
            return _currentSaveSlotId;
        }

        public bool IsSaveSlotExists(int slotId)
        {
            return PlayerPrefs.HasKey("SaveSlot_" + slotId);
        }

        /// <summary>
        /// Uses the cached "_info" timestamp when present. Otherwise it decrypts the whole save,
        /// returns its LogoutTs and caches that as "_info" so later calls skip decryption. An empty
        /// slot returns the current time.
        /// </summary>
        public DateTime GetSlotDateTime(int slotId)
        {
            var infoKey = "SaveSlot_" + slotId + "_info";
            if (PlayerPrefs.HasKey(infoKey))
            {
                var fileTimeText = PlayerPrefs.GetString(infoKey);
                return DateTime.FromFileTimeUtc(Convert.ToInt64(fileTimeText));
            }
            var saveSlotName = "SaveSlot_" + slotId;
            if (PlayerPrefs.HasKey(saveSlotName))
            {
                var encryptedString = PlayerPrefs.GetString(saveSlotName);
                var jsonStr = AES.Decrypt(encryptedString, "");
                JSON.Instance.Parameters.EnableAnonymousTypes = true;
                PlayerSaveItemModel save = PlayerSaveItemModel.ParseJsonStringToSaveItemModel(jsonStr);
                PlayerPrefs.SetString(saveSlotName + "_info", save.LogoutTs.ToFileTimeUtc().ToString());
                PlayerPrefs.Save();
                return save.LogoutTs;
            }
            return DateTime.Now;
        }

        /// <summary>
        /// Returns false when no progress is loaded or Conditions is null. Otherwise it reports
        /// whether the key exists, whatever its value.
        /// </summary>
        public bool IsConditionExist(string condition)
        {
            if (CurrentProgress == null || CurrentProgress.Conditions == null)
                return false;
            return CurrentProgress.Conditions.ContainsKey(condition);
        }

        /// <summary>
        /// A missing key or missing progress both read as false, so an unset condition cannot be
        /// told apart from one set to false.
        /// </summary>
        public bool GetConditionState(string condition)
        {
            if (CurrentProgress == null || CurrentProgress.Conditions == null)
                return false;
            if (CurrentProgress.Conditions.ContainsKey(condition))
                return CurrentProgress.Conditions[condition];
            return false;
        }

        /// <summary>
        /// Does nothing while CurrentProgress is null, as during a new game before it is reloaded
        /// from a save. Otherwise the flag is stored for the next save.
        /// </summary>
        public void SetConditionState(string condition, bool state)
        {
            if (CurrentProgress == null || CurrentProgress.Conditions == null)
                return;
            CurrentProgress.Conditions[condition] = state;
        }

        /// <summary>
        /// Copies the raw UTF-16 code units with no text encoding, two bytes per char in platform
        /// byte order. For example, "ab" becomes 4 bytes.
        /// </summary>
        public static byte[] GetBytes(string str)
        {
            byte[] bytes = new byte[str.Length * sizeof(char)];
            System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
            return bytes;
        }

        /// <summary>
        /// The reverse of GetBytes. An odd byte count makes BlockCopy throw, because the char array
        /// holds one byte fewer than the count being copied.
        /// </summary>
        public static string GetString(byte[] bytes)
        {
            char[] chars = new char[bytes.Length / sizeof(char)];
            System.Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
            return new string(chars);
        }
    }
}
