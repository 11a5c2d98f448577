/*
 * Starts the application and holds the shared managers that other code reaches through its
 * properties. Start shows the loader, picks language and frame rate, and creates the app-wide
 * controllers as components on this GameObject. It then applies saved settings, begins recording
 * logged errors, and loads the main menu scene half a second later. OnLevelWasLoaded reacts by
 * build index: 1 tears down game-only managers and shows the main menu, 2 removes menu panels, and
 * 3 or more builds the in-game managers through OnStartGame and then raises OnSceneLoadComplete.
 * ExitToMainMenu destroys the UI and loads the menu scene again.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Controllers.Multiplayer;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Airplanes;
using Assets.Scripts.Controllers.World.Farming;
using Assets.Scripts.Controllers.World.Technics;
using Assets.Scripts.Models;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.Multiplayer;
using Assets.Scripts.UI;
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class GameManager : MonoBehaviour
    {
        //shared app resources
        public DisplayManager DisplayManager { get; private set; }
        public GameResourcesManager ResourcesManager { get; private set; }
        public SoundManager SoundManager { get; private set; }
        public JsonMessagesManager JsonMessagesManager { get; private set; }
        public MainMultiplayerController MainMultiplayerController { get; private set; }
        public MainShopController MainShopController { get; private set; }
        public AchievementsController Achievements { get; private set; }
        public RatingsController Ratings { get; private set; }
        public CloudSaveController CloudSaves { get; private set; }
        public LoaderScreen LoaderScreen;
        public AnalyticsSystem Analytics;
        public SocialManager SocialManager;
        public SettingsManager SettingsManager { get; private set; }
        public SaveLoadManager SaveLoadManager;
        /// <summary>
        /// Game-only managers are assigned in OnStartGame or LoadCurrentIslandObjects. They are
        /// null before the first game scene loads.
        /// </summary>
        public ConstructionManager ConstructionManager { get; private set; }
        public GroundPlacedItemsController GroundPlacedItemsController { get; private set; }
        public TransportManager TransportManager { get; private set; }
        public AnimalsHabitatsAggregator AnimalsHabitatsAggregator { get; private set; }
        public ResourceSpawnZonesAgregator ResourceSpawnZonesAgregator { get; private set; }
        public WorldObjectsCreator WorldObjectsCreator { get; private set; }
        public TerrainTreeResourceSpawnManager TerrainTreeResourceSpawnManager { get; private set; }
        public PassingAirplaneManager AirplaneManager { get; private set; }
        public FarmingManager FarmingManager { get; private set; }
        public ElectricityManager ElectricityManager { get; private set; }
        public WorldController WorldController { get; private set; }
        public FishSpawnController FishSpawnController { get; private set; }

        public Assets.Scripts.Models.PlayerViewController Player;
        /// <summary>
        /// Receives the loaded build index after OnStartGame has set up the game managers.
        /// </summary>
        public System.Action<int> OnSceneLoadComplete;
        public BackgroundCameraSelector CameraSelector;
        /// <summary>
        /// Set once at startup to a value from 4 to 101 inclusive, because the int overload of
        /// Random.Range excludes the maximum.
        /// </summary>
        public static int RandomInt = 0;
        public FullScreenTextController FullScreenText;

        /// <summary>
        /// Records only errors and exceptions from the Unity log, in arrival order.
        /// </summary>
        public List<GameErrorData> GameErrors;

        private void Start()
        {
            // The loader is shown before any setup, so it stays visible until the menu scene
            // replaces it.
            LoaderScreen.Initialize();
            LoaderScreen.Show();

            InitializeMainSettings();

            // Controllers must exist before ApplyMainSettings, which reads through SettingsManager
            // and sets volume through SoundManager.
            InitializeControllers();

            ApplyMainSettings();

            // The list exists before the log handler is attached, so the handler never adds to
            // null.
            GameErrors = new List<GameErrorData>();
            Application.logMessageReceived += ApplicationOnLogMessageReceived;

            StartCoroutine(LoadMainSceneCoroutine());
        }

        private IEnumerator LoadMainSceneCoroutine()
        {
            // Loading the menu waits half a second after Start.
            yield return new WaitForSeconds(0.5f);
            Application.LoadLevel("MainMenuSceneNew");
        }

        private void ApplicationOnLogMessageReceived(string condition, string stackTrace, LogType type)
        {
            // Warnings, plain logs and asserts are not recorded.
            if (type == LogType.Error || type == LogType.Exception)
            {
                this.GameErrors.Add(new GameErrorData(type, condition, stackTrace));
            }
        }

        private void InitializeMainSettings()
        {
            // Russian system language selects Russian. Every other language falls back to English.
            if (Application.systemLanguage == SystemLanguage.Russian)
            {
                Localization.language = "Russian";
            }
            else
            {
                Localization.language = "English";
            }

            // Caps rendering at 30 frames per second.
            Application.targetFrameRate = 30;
            //fastjson
            fastJSON.JSON.Instance.Parameters.EnableAnonymousTypes = true;

            RandomInt = UnityEngine.Random.Range(4, 102);
        }

        private void InitializeControllers()
        {
            // SettingsManager and SocialManager are plain objects. The rest are added as
            // components on this GameObject and live as long as it does.
            SettingsManager = new SettingsManager();

            SocialManager = new SocialManager(this);

            Analytics = gameObject.AddComponent<AnalyticsSystem>();
            Analytics.StartSession();

            SaveLoadManager = gameObject.AddComponent<SaveLoadManager>();
            // Each component gets this GameManager right after creation, in this order. Later ones
            // may therefore use earlier ones through it.
            SaveLoadManager.Init(this);

            JsonMessagesManager = gameObject.AddComponent<JsonMessagesManager>();
            JsonMessagesManager.Init(this);

            SoundManager = gameObject.AddComponent<SoundManager>();
            SoundManager.Initialize();

            MainMultiplayerController = gameObject.AddComponent<MainMultiplayerController>();
            MainMultiplayerController.Init(this);

            MainShopController = gameObject.AddComponent<MainShopController>();
            MainShopController.Init(this);

            Achievements = gameObject.AddComponent<AchievementsController>();
            Achievements.Init(this);

            Ratings = gameObject.AddComponent<RatingsController>();
            Ratings.Init(this);

            CloudSaves = gameObject.AddComponent<CloudSaveController>();
            CloudSaves.Initialize(this);

            FactoryManager.JsonMessageFactory.Init(this);
        }

        /// <summary>
        /// Can be called again after settings change. It re-reads them before applying quality,
        /// music volume and grass density.
        /// </summary>
        public void ApplyMainSettings()
        {
            SettingsManager.ReadSettings();
            QualitySettings.SetQualityLevel(SettingsManager.GraphicsQuality);
            SoundManager.SetCommonMusicVolume(SettingsManager.MusicVolume);

            // Grass density is set only when a terrain is active. LoadCurrentIslandObjects sets it
            // again for the game scene.
            if (Terrain.activeTerrain != null)
            {
                Terrain.activeTerrain.detailObjectDensity = SettingsManager.GrassAmount;
            }
        }

        private void OnLevelWasLoaded(int level)
        {
            // Build index 1 is treated as the main menu: leftover game managers are removed before
            // the menu panel is shown.
            if (level == 1)
            {
                ClearAllSubmanagers();

                UiMenuPanel.ClearAllPanels();
                UiMenuPanel.ShowPanel(UiMenuPanel.MainMenuPrefabPath);

                // Requires a scene object named ViewCameras with a BackgroundCameraSelector.
                // Without it, the GetComponent call on null throws.
                CameraSelector = GameObject.Find("ViewCameras").GetComponent<BackgroundCameraSelector>();
                CameraSelector.InitCamera(this);
            }
            else if (level == 2)
            {
                // Uses the first NGUI root and destroys every menu panel under it.
                var panels = UIRoot.list[0].GetComponentsInChildren<UiMenuPanel>();
                foreach (var panel in panels)
                {
                    Destroy(panel.gameObject);
                }
            }
            else if (level >= 3)
            {
                OnStartGame();
                // Subscribers are notified only after OnStartGame, so the managers they use
                // already exist.
                if (OnSceneLoadComplete != null)
                    OnSceneLoadComplete(level);
            }
        }

        /// <summary>
        /// Order matters. Menu panels go first, then display and resource managers, then the player
        /// with its Init, then the world controller, island objects and water quality. Player.Init
        /// therefore runs with DisplayManager and ResourcesManager already set.
        /// </summary>
        public void OnStartGame()
        {
            Analytics.LogScreen("GameStart");

            SoundManager.StopMusic();

            var panels = UIRoot.list[0].GetComponentsInChildren<UiMenuPanel>();
            foreach (var panel in panels)
            {
                Destroy(panel.gameObject);
            }

            DisplayManager = gameObject.AddComponent<DisplayManager>();
            DisplayManager.Init(this);

            ResourcesManager = gameObject.AddComponent<GameResourcesManager>();
            ResourcesManager.Init(this);

            // Takes the first PlayerViewController in the scene. The next line throws if there is
            // none.
            Player = FindObjectOfType<PlayerViewController>();
            Player.Init(this);

            // Player sounds play through the player's own AudioSource.
            SoundManager.AudioSources.PlayerSoundSource = Player.GetComponent<AudioSource>();

            WorldController = gameObject.AddComponent<WorldController>();
            WorldController.Init(this);

            LoadCurrentIslandObjects();

            var waterVolumeController = FindObjectOfType<WaterVolumeController>();
            waterVolumeController.SetWaterQuality(SettingsManager.WaterQuality);
        }

        /// <summary>
        /// Farming, electricity, construction and object creation are always added. Spawn zones,
        /// habitats and airplanes are set up only when their named scene objects exist; otherwise
        /// those properties keep whatever they held before.
        /// </summary>
        private void LoadCurrentIslandObjects()
        {
            FarmingManager = gameObject.AddComponent<FarmingManager>();
            FarmingManager.Init(this);

            ElectricityManager = gameObject.AddComponent<ElectricityManager>();
            ElectricityManager.Init(this);

            ConstructionManager = gameObject.AddComponent<ConstructionManager>();
            ConstructionManager.Init(this);

            WorldObjectsCreator = gameObject.AddComponent<WorldObjectsCreator>();
            WorldObjectsCreator.Init(this);

            var spawnZones = GameObject.Find("SpawnZones");
            if (spawnZones != null)
            {
                ResourceSpawnZonesAgregator = spawnZones.GetComponent<ResourceSpawnZonesAgregator>();
                ResourceSpawnZonesAgregator.Init(this);
            }

            var animalHabitats = GameObject.Find("AnimalHabitats");
            if (animalHabitats != null)
            {
                AnimalsHabitatsAggregator = animalHabitats.GetComponent<AnimalsHabitatsAggregator>();
                AnimalsHabitatsAggregator.Init(this);
            }

            var airplanesController = GameObject.Find("AirplaneController");
            if (airplanesController != null)
            {
                AirplaneManager = airplanesController.GetComponent<PassingAirplaneManager>();
                AirplaneManager.Init(this);
            }

            // The manager objects are created at the world origin with no rotation.
            var groundPlacedObject = new GameObject();
            groundPlacedObject.name = "GroundPlacedItemsController";
            groundPlacedObject.transform.position = Vector3.zero;
            groundPlacedObject.transform.rotation = Quaternion.identity;
            GroundPlacedItemsController = groundPlacedObject.AddComponent<GroundPlacedItemsController>();

            var transportManagerObject = new GameObject();
            transportManagerObject.name = "TransportManager";
            transportManagerObject.transform.position = Vector3.zero;
            transportManagerObject.transform.rotation = Quaternion.identity;
            TransportManager = transportManagerObject.AddComponent<TransportManager>();
            TransportManager.Init(this);

            var treeManagerObject = new GameObject();
            treeManagerObject.name = "TreeManager";
            treeManagerObject.transform.position = Vector3.zero;
            treeManagerObject.transform.rotation = Quaternion.identity;
            TerrainTreeResourceSpawnManager = treeManagerObject.AddComponent<TerrainTreeResourceSpawnManager>();
            TerrainTreeResourceSpawnManager.Init(this);

            if (Terrain.activeTerrain != null)
            {
                Terrain.activeTerrain.detailObjectDensity = SettingsManager.GrassAmount;
            }

            // Requires a FishSpawnController in the scene. Initialize is called on the result
            // without a null check.
            FishSpawnController = FindObjectOfType<FishSpawnController>();
            FishSpawnController.Initialize(this);
        }

        /// <summary>
        /// Destroys the per-game components on this GameObject. Only WorldController and
        /// FishSpawnController are set to null; the other properties keep their last references.
        /// </summary>
        public void ClearAllSubmanagers()
        {
            DisplayManager displayManager = gameObject.GetComponent<DisplayManager>();
            if (displayManager != null)
            {
                Destroy(displayManager);
            }
            GameResourcesManager resourcesManager = gameObject.GetComponent<GameResourcesManager>();
            if (resourcesManager != null)
            {
                Destroy(resourcesManager);
            }
            ConstructionManager constructionManager = gameObject.GetComponent<ConstructionManager>();
            if (constructionManager != null)
            {
                Destroy(constructionManager);
            }
            FarmingManager farmingManager = gameObject.GetComponent<FarmingManager>();
            if (farmingManager != null)
            {
                Destroy(farmingManager);
            }
            ElectricityManager electricityManager = gameObject.GetComponent<ElectricityManager>();
            if (electricityManager != null)
            {
                Destroy(electricityManager);
            }
            WorldObjectsCreator worldObjectsCreator = gameObject.GetComponent<WorldObjectsCreator>();
            if (worldObjectsCreator != null)
            {
                Destroy(worldObjectsCreator);
            }

            if (WorldController != null)
            {
                // The day-time and weather controllers held by WorldController are destroyed
                // before the controller itself.
                if (WorldController.DayTimeController != null)
                {
                    Destroy(WorldController.DayTimeController);
                }
                if (WorldController.WheatherManager != null)
                {
                    Destroy(WorldController.WheatherManager);
                }
                Destroy(WorldController);
                WorldController = null;
            }

            FishSpawnController = null;
        }

        public void ExitToMainMenu()
        {
            // The true argument includes inactive views, so hidden windows are removed too.
            UIView[] views = UIRoot.list[0].GetComponentsInChildren<UIView>(true);
            foreach (var view in views)
            {
                Destroy(view.gameObject);
            }
            // Player and its Interface must be set. This is only the case after OnStartGame has
            // run.
            if (Player.Interface.MainHud != null)
            {
                Destroy(Player.Interface.MainHud.gameObject);
            }
            Application.LoadLevel("MainMenuSceneNew");
        }
    }
}
