/*
 * Builds and runs the in-game shop window. Init fills four item lists and a set of package offers,
 * creates one slot per entry in the matching grid, binds the six real-money slots to store item
 * ids, and picks the starting category from OnlyPurchase and the shop controller's HasHackTools
 * flag. SelectCategory switches which grid is visible and highlighted, while UpdateCaps and
 * RefreshBalance copy the stored caps count into the balance label. The earn button runs a
 * coroutine that waits for Unity Ads to be ready and shows an ad; a finished view adds
 * MoneyToWatch caps. Hide stops the in-app billing service that Init started.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.UI.Craft;
using Assets.Scripts.UI.MainMenuControllers;
using Assets.UnityAds.Scripts;
using Soomla.Store;
using UnityEngine;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Common;
using Assets.Scripts.Models.Items.Construction;
using Assets.Scripts.Models.Items.Farming.GardenBeds;
using Assets.Scripts.Models.Items.Farming.Seeds;
using Assets.Scripts.Models.Items.Food;
using Assets.Scripts.Models.Items.Interior;
using Assets.Scripts.Models.Items.Interior.Furniture;
using Assets.Scripts.Models.Items.Interior.Rugs;
using Assets.Scripts.Models.Items.Mechanics;
using Assets.Scripts.Models.Items.Recipes.Furniture;
using Assets.Scripts.Models.Items.Recipes.Items;
using Assets.Scripts.Models.Items.Recipes.Rugs;
using Assets.Scripts.Models.Items.Recipes.Weapons;
using Assets.Scripts.Models.Items.ShopItems;
using Assets.Scripts.Models.Items.Weapon;

namespace Assets.Scripts.UI.Menu
{
    public class UiIngameShopView : UIView
    {
        /// <summary>
        /// Prefab instantiated once per shop entry; it must carry both a ShopSlotController and a
        /// UIDragScrollView, because Init fetches both components on each copy without checking
        /// them.
        /// </summary>
        public GameObject CloseWindowButton;
        public GameObject ShopSlotPrefab;

        /// <summary>
        /// One scroll view shared by all five grids. Only one grid is meant to be active at a time,
        /// and SelectCategory resets the scroll position after each switch.
        /// </summary>
        public UIScrollView ScrollView;
        public UIGrid DollarsGrid;
        public UIGrid MainGrid;
        public UIGrid RecipesGrid;
        public UIGrid ThingsGrid;
        public UIGrid FarmingGrid;
        public UILabel CurrentBalance;
        public GameObject EarnMoneyButton;

        /// <summary>
        /// The GameObject names of these buttons are the keys SelectCategory compares against, so
        /// renaming one in the scene breaks its tab.
        /// </summary>
        public GameObject DollarsCategoryButton;
        public GameObject MainCategoryButton;
        public GameObject RecipeCategoryButton;
        public GameObject ThingCategoryButton;
        public GameObject FarmingCategoryButton;

        /// <summary>
        /// Tinted with CategoryActiveColor or CategoryInactiveColor to mark the selected tab.
        /// </summary>
        public UISprite DollarsCategoryBackground;
        public UISprite MainCategoryBackground;
        public UISprite RecipeCategoryBackground;
        public UISprite ThingCategoryBackground;
        public UISprite FarmingCategoryBackground;

        public Color CategoryActiveColor;
        public Color CategoryInactiveColor;

        /// <summary>
        /// Real-money slots, each bound in Init to an item id and display name from the store asset
        /// definitions.
        /// </summary>
        public ShopIAPSlotController DollarsItem1500;
        public ShopIAPSlotController DollarsItem3000;
        public ShopIAPSlotController DollarsItem7000;
        public ShopIAPSlotController DollarsItem12000;
        public ShopIAPSlotController DollarsItem18000;
        public ShopIAPSlotController DollarsItem100000;

        /// <summary>
        /// Caps credited for one fully watched ad; see IngameShopViewHandleShowResult.
        /// </summary>
        private const int MoneyToWatch = 30;
        /// <summary>
        /// When false, the ad is shown with pause requested (ShowOptions.pause is its negation).
        /// </summary>
        private bool _disablePause;
        /// <summary>
        /// Guards against starting a second ad coroutine while one is still waiting.
        /// </summary>
        private bool _earnPressed;
        /// <summary>
        /// Reference time for both polling loops in ShowAddCoroutine; it is reset between the two
        /// loops so each gets its own timeout.
        /// </summary>
        private float _startTime;
        private GameManager _gameManager;
        private List<ItemBase> _mainItems = new List<ItemBase>();
        private List<ItemBase> _recipeItems = new List<ItemBase>();
        private List<ItemBase> _thingItems = new List<ItemBase>();
        private List<ItemBase> _farmingItems = new List<ItemBase>();
        /// <summary>
        /// Ad placement zone; empty means the default placement. ShowAddCoroutine turns it into
        /// null before calling the Advertisement API, and IsNullOrEmpty treats null the same way on
        /// later runs.
        /// </summary>
        private string _zoneID = string.Empty;
        /// <summary>
        /// Seconds each wait loop may run before giving up, polled every _yieldTime seconds. With
        /// 15 and 1, the loop checks about once a second and bails at the first check past 15 s,
        /// roughly 16 s after the press.
        /// </summary>
        private float _timeout = 15f;
        private float _yieldTime = 1f;
        /// <summary>
        /// Read both in Init and in every SelectCategory call, so it must be set before Init for
        /// the opening layout to honour it.
        /// </summary>
        public bool OnlyPurchase { get; set; }

        /// <summary>
        /// Отображает выдвижное окно с магазином
        /// </summary>
        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);


            _gameManager = gameManager;

            // Started here and stopped in Hide, so the billing service runs only while this view
            // is open.
            SoomlaStore.StartIabServiceInBg();
           
            // All five category buttons share one handler, which tells them apart by GameObject
            // name.
            UIEventListener.Get(CloseWindowButton).onClick += CloseWindow;
            UIEventListener.Get(EarnMoneyButton).onClick += YesButtonClicked;
            UIEventListener.Get(DollarsCategoryButton).onClick += SelectCategory;
            UIEventListener.Get(MainCategoryButton).onClick += SelectCategory;
            UIEventListener.Get(RecipeCategoryButton).onClick += SelectCategory;
            UIEventListener.Get(ThingCategoryButton).onClick += SelectCategory;
            UIEventListener.Get(FarmingCategoryButton).onClick += SelectCategory;

            // The four lists only feed the slot loops below. An item's list decides which grid it
            // appears in, and list order is the order its slot is added under that grid.
            _mainItems.Add(new GasolineCanMedium());
            _mainItems.Add(new GasGeneratorSmallItem());

            _mainItems.Add(new MedKitSmall());
            _mainItems.Add(new MedKitMedium());
            _mainItems.Add(new MedKitLarge()); 

            _mainItems.Add(new CoffeePack());
            _mainItems.Add(new BottledWater());
            _mainItems.Add(new CannedFood());

            _mainItems.Add(new Bayonet());
            _mainItems.Add(new Colt());
            _mainItems.Add(new AK47Rifle());
            _mainItems.Add(new M4Rifle());

            _mainItems.Add(new FishingRod());

            _mainItems.Add(new CarOil());
            _mainItems.Add(new CarBelts());
            _mainItems.Add(new CarSparkPlugs());
            _mainItems.Add(new CarWheel());

            _recipeItems.Add(new AK47Recipe());
            _recipeItems.Add(new AK47AmmoRecipe());
            _recipeItems.Add(new M4Recipe());
            _recipeItems.Add(new M4AmmoRecipe());

            _recipeItems.Add(new ClosedCupboardRecipe());
            _recipeItems.Add(new DinnerDeskRecipe());
            _recipeItems.Add(new OfficeDeskRecipe());
            _recipeItems.Add(new RoomDividerCupboardRecipe());

            _recipeItems.Add(new ZebraRugRecipe());
            _recipeItems.Add(new SquareRugRecipe());
            _recipeItems.Add(new BearRugRecipe());
            _recipeItems.Add(new CyrcleRugRecipe());
            _recipeItems.Add(new CoffeeRugRecipe());
            _recipeItems.Add(new SheepRugRecipe());
            _recipeItems.Add(new OldRugRecipe());
            _recipeItems.Add(new ChildhoodRugRecipe());
            _recipeItems.Add(new TraditionalRugRecipe());
            _recipeItems.Add(new ModernRugRecipe());

            _recipeItems.Add(new WilsonRecipe());

            _recipeItems.Add(new WhiteWoodBedRecipe());
            _recipeItems.Add(new WhiteWoodCouchRecipe());
            _recipeItems.Add(new WhiteWoodCupboardRecipe());
            _recipeItems.Add(new WhiteWoodNightstandRecipe());
            _recipeItems.Add(new WhiteWoodTableRecipe());

            _thingItems.Add(new Wallpaper1Wall());
            _thingItems.Add(new Wallpaper1WallDoor());
            _thingItems.Add(new Wallpaper1WallWindow());
            _thingItems.Add(new Wallpaper2Wall());
            _thingItems.Add(new Wallpaper2WallDoor());
            _thingItems.Add(new Wallpaper2WallWindow());
            _thingItems.Add(new ElectricLampMediumItem());
            _thingItems.Add(new GlassWindowWall());
            _thingItems.Add(new BedItem());
            _thingItems.Add(new OfficeDeskItem());
            _thingItems.Add(new DinnerDeskItem());
            _thingItems.Add(new ClosedCupboardItem());
            _thingItems.Add(new RoomDividerCupboardItem());
            _thingItems.Add(new ZebraRug());
            _thingItems.Add(new BearRug());
            _thingItems.Add(new CyrcleRug());
            _thingItems.Add(new CoffeeRug());
            _thingItems.Add(new SquareRug());
            _thingItems.Add(new SheepRug());
            _thingItems.Add(new OldRug());
            _thingItems.Add(new ChildhoodRug());
            _thingItems.Add(new TraditionalRug());
            _thingItems.Add(new ModernRug());
            _thingItems.Add(new Wilson());

            _thingItems.Add(new WhiteWoodBedItem());
            _thingItems.Add(new WhiteWoodCouchItem());
            _thingItems.Add(new WhiteWoodCupboardItem());
            _thingItems.Add(new WhiteWoodNightstandItem());
            _thingItems.Add(new WhiteWoodTableItem());

            _thingItems.Add(new BrickFoundation());
            _thingItems.Add(new BrickWall());
            _thingItems.Add(new BrickWallDoor());
            _thingItems.Add(new BrickWallWindow());


            _farmingItems.Add(new GardenBedBrickWalled());
            _farmingItems.Add(new GardenBedWoodWalled());
            _farmingItems.Add(new GardenBedNormal());

            _farmingItems.Add(new AubergineSeed());
            _farmingItems.Add(new CarrotSeed());
            _farmingItems.Add(new ChilliSeed());
            _farmingItems.Add(new CornSeed());
            _farmingItems.Add(new CucumberSeed());
            _farmingItems.Add(new LettuceSeed());
            _farmingItems.Add(new OnionSeed());

            // Package offers go to MainGrid before the item loop runs, so they are its first
            // children. They pass null as the item and the package as the last argument, the
            // reverse of the item slots.
            var goItem = NGUITools.AddChild(MainGrid.gameObject, ShopSlotPrefab);
            goItem.GetComponent<ShopSlotController>().Init(null, gameManager.Player, this, new WoodPlankPackage());
            // Hooking the slot to the shared scroll view lets a drag that starts on a slot scroll
            // the list.
            goItem.GetComponent<UIDragScrollView>().scrollView = ScrollView;
            goItem = NGUITools.AddChild(MainGrid.gameObject, ShopSlotPrefab);
            goItem.GetComponent<ShopSlotController>().Init(null, gameManager.Player, this, new BaseHousePackage());
            goItem.GetComponent<UIDragScrollView>().scrollView = ScrollView;
            goItem = NGUITools.AddChild(MainGrid.gameObject, ShopSlotPrefab);
            goItem.GetComponent<ShopSlotController>().Init(null, gameManager.Player, this, new MetalFragmentsPackage());
            goItem.GetComponent<UIDragScrollView>().scrollView = ScrollView;
            goItem = NGUITools.AddChild(MainGrid.gameObject, ShopSlotPrefab);
            goItem.GetComponent<ShopSlotController>().Init(null, gameManager.Player, this, new StonesPackage());
            goItem.GetComponent<UIDragScrollView>().scrollView = ScrollView;
            goItem = NGUITools.AddChild(MainGrid.gameObject, ShopSlotPrefab);
            goItem.GetComponent<ShopSlotController>().Init(null, gameManager.Player, this, new BricksPackage());
            goItem.GetComponent<UIDragScrollView>().scrollView = ScrollView;

            goItem = NGUITools.AddChild(MainGrid.gameObject, ShopSlotPrefab);
            goItem.GetComponent<ShopSlotController>().Init(null, gameManager.Player, this, new AK47AmmoPackage());
            goItem.GetComponent<UIDragScrollView>().scrollView = ScrollView;
            goItem = NGUITools.AddChild(MainGrid.gameObject, ShopSlotPrefab);
            goItem.GetComponent<ShopSlotController>().Init(null, gameManager.Player, this, new M4AmmoPackage());
            goItem.GetComponent<UIDragScrollView>().scrollView = ScrollView;

            // Every item gets a fresh slot bound to the player and to this view, so slots can
            // reach back to the shop, for example through RefreshBalance.
            foreach (var item in _mainItems)
            {
                var go = NGUITools.AddChild(MainGrid.gameObject, ShopSlotPrefab);
                go.GetComponent<ShopSlotController>().Init(item, gameManager.Player, this, null);
                go.GetComponent<UIDragScrollView>().scrollView = ScrollView;
            }

            foreach (var item in _recipeItems)
            {
                var go = NGUITools.AddChild(RecipesGrid.gameObject, ShopSlotPrefab);
                go.GetComponent<ShopSlotController>().Init(item, gameManager.Player, this, null);
                go.GetComponent<UIDragScrollView>().scrollView = ScrollView;
            }

            foreach (var item in _thingItems)
            {
                var go = NGUITools.AddChild(ThingsGrid.gameObject, ShopSlotPrefab);
                go.GetComponent<ShopSlotController>().Init(item, gameManager.Player, this, null);
                go.GetComponent<UIDragScrollView>().scrollView = ScrollView;
            }

            foreach (var item in _farmingItems)
            {
                var go = NGUITools.AddChild(FarmingGrid.gameObject, ShopSlotPrefab);
                go.GetComponent<ShopSlotController>().Init(item, gameManager.Player, this, null);
                go.GetComponent<UIDragScrollView>().scrollView = ScrollView;
            }

            // Each field name and the store constant bound to it are paired by hand, so changing
            // one without the other changes what that slot sells.
            DollarsItem1500.Init(OceanIsHomeAssets.BUY_800_NEW_SUVG.ItemId, OceanIsHomeAssets.BUY_800_NEW_SUVG.Name);
            DollarsItem3000.Init(OceanIsHomeAssets.BUY_4400_NEW_SUVG.ItemId, OceanIsHomeAssets.BUY_4400_NEW_SUVG.Name);
            DollarsItem7000.Init(OceanIsHomeAssets.BUY_12000_NEW_SUVG.ItemId, OceanIsHomeAssets.BUY_12000_NEW_SUVG.Name);
            DollarsItem12000.Init(OceanIsHomeAssets.BUY_21500_NEW_SUVG.ItemId, OceanIsHomeAssets.BUY_21500_NEW_SUVG.Name);
            DollarsItem18000.Init(OceanIsHomeAssets.BUY_45000_NEW_SUVG.ItemId, OceanIsHomeAssets.BUY_45000_NEW_SUVG.Name);
            DollarsItem100000.Init(OceanIsHomeAssets.BUY_100000_NEW_SUVG.ItemId, OceanIsHomeAssets.BUY_100000_NEW_SUVG.Name);

            // Three start-up layouts. With HasHackTools and OnlyPurchase, every grid and tab is
            // hidden and SelectCategory is never called. With HasHackTools alone, the dollars tab
            // is removed and Main opens. Otherwise Dollars opens, and if OnlyPurchase is also set,
            // SelectCategory hides the four other tabs, so only Dollars stays visible.
            if (_gameManager.MainShopController.HasHackTools && OnlyPurchase)
            {
                MainGrid.gameObject.SetActive(false);
                RecipesGrid.gameObject.SetActive(false);
                ThingsGrid.gameObject.SetActive(false);
                FarmingGrid.gameObject.SetActive(false);
                DollarsGrid.gameObject.SetActive(false);

                MainCategoryButton.SetActive(false);
                RecipeCategoryButton.SetActive(false);
                ThingCategoryButton.SetActive(false);
                FarmingCategoryButton.SetActive(false);
                DollarsCategoryButton.SetActive(false);
            }
            else if (_gameManager.MainShopController.HasHackTools)
            {
                DollarsCategoryButton.SetActive(false);
                DollarsGrid.gameObject.SetActive(false);
                SelectCategory("MainCategory");
            }
            else
                SelectCategory("DollarsCategory");

            // Keeps the label in step with caps changes raised by the shop controller while the
            // window is open.
            gameManager.MainShopController.OnChangeCapsAction += UpdateCaps;

            // Fills the label once at open, since the event only fires on later changes.
            RefreshBalance();
        }

        /// <summary>
        /// Same body as RefreshBalance. This private copy is the event handler, while
        /// RefreshBalance is the public entry point.
        /// </summary>
        private void UpdateCaps()
        {
            CurrentBalance.text = PlayerCaps.GetCaps().ToString();
        }

        /// <summary>
        /// Выбор категории
        /// </summary>
        private void SelectCategory(GameObject go)
        {
            // The clicked button's GameObject name selects the tab, e.g. a button named
            // "RecipeCategory" shows RecipesGrid.
            SelectCategory(go.name);
        }

        /// <summary>
        /// Each branch sets all five tab colors and all five grid states, so nothing from the
        /// previous tab survives. A name matching no branch changes no colors or grids but still
        /// runs the OnlyPurchase hiding and the scroll reset. Note the things tab is matched as
        /// "ThingsCategory".
        /// </summary>
        private void SelectCategory(string name)
        {
            if (name == "MainCategory")
            {
                MainCategoryBackground.color = CategoryActiveColor;
                RecipeCategoryBackground.color = CategoryInactiveColor;
                ThingCategoryBackground.color = CategoryInactiveColor;
                DollarsCategoryBackground.color = CategoryInactiveColor;
                FarmingCategoryBackground.color = CategoryInactiveColor;

                MainGrid.gameObject.SetActive(true);
                RecipesGrid.gameObject.SetActive(false);
                ThingsGrid.gameObject.SetActive(false);
                DollarsGrid.gameObject.SetActive(false);
                FarmingGrid.gameObject.SetActive(false);

                // Reposition runs after the grid is activated so its children are laid out in the
                // now-visible grid.
                MainGrid.Reposition();
            }
            else if (name == "RecipeCategory")
            {
                MainCategoryBackground.color = CategoryInactiveColor;
                RecipeCategoryBackground.color = CategoryActiveColor;
                ThingCategoryBackground.color = CategoryInactiveColor;
                DollarsCategoryBackground.color = CategoryInactiveColor;
                FarmingCategoryBackground.color = CategoryInactiveColor;

                MainGrid.gameObject.SetActive(false);
                RecipesGrid.gameObject.SetActive(true);
                ThingsGrid.gameObject.SetActive(false);
                DollarsGrid.gameObject.SetActive(false);
                FarmingGrid.gameObject.SetActive(false);

                RecipesGrid.Reposition();
            }
            else if (name == "ThingsCategory")
            {
                MainCategoryBackground.color = CategoryInactiveColor;
                RecipeCategoryBackground.color = CategoryInactiveColor;
                ThingCategoryBackground.color = CategoryActiveColor;
                DollarsCategoryBackground.color = CategoryInactiveColor;
                FarmingCategoryBackground.color = CategoryInactiveColor;

                MainGrid.gameObject.SetActive(false);
                RecipesGrid.gameObject.SetActive(false);
                ThingsGrid.gameObject.SetActive(true);
                DollarsGrid.gameObject.SetActive(false);
                FarmingGrid.gameObject.SetActive(false);

                ThingsGrid.Reposition();
            }
            else if (name == "FarmingCategory")
            {
                MainCategoryBackground.color = CategoryInactiveColor;
                RecipeCategoryBackground.color = CategoryInactiveColor;
                ThingCategoryBackground.color = CategoryInactiveColor;
                DollarsCategoryBackground.color = CategoryInactiveColor;
                FarmingCategoryBackground.color = CategoryActiveColor;

                MainGrid.gameObject.SetActive(false);
                RecipesGrid.gameObject.SetActive(false);
                ThingsGrid.gameObject.SetActive(false);
                DollarsGrid.gameObject.SetActive(false);
                FarmingGrid.gameObject.SetActive(true);

                FarmingGrid.Reposition();
            }
            else if (name == "DollarsCategory")
            {
                MainCategoryBackground.color = CategoryInactiveColor;
                RecipeCategoryBackground.color = CategoryInactiveColor;
                ThingCategoryBackground.color = CategoryInactiveColor;
                DollarsCategoryBackground.color = CategoryActiveColor;
                FarmingCategoryBackground.color = CategoryInactiveColor;

                MainGrid.gameObject.SetActive(false);
                RecipesGrid.gameObject.SetActive(false);
                ThingsGrid.gameObject.SetActive(false);
                FarmingGrid.gameObject.SetActive(false);
                DollarsGrid.gameObject.SetActive(true);

                DollarsGrid.Reposition();
            }

            // Re-applied on every switch so the non-dollar tabs stay hidden in purchase-only mode.
            // The dollars tab is not touched here.
            if (OnlyPurchase)
            {
                MainCategoryButton.SetActive(false);
                RecipeCategoryButton.SetActive(false);
                ThingCategoryButton.SetActive(false);
                FarmingCategoryButton.SetActive(false);
            }

            // Returns the shared scroll view to its start so the new grid is not shown at the old
            // grid's offset.
            ScrollView.ResetPosition();
        }

        /// <summary>
        /// Reads the stored value rather than a cached one, so it is correct after any write to
        /// PlayerCaps.
        /// </summary>
        public void RefreshBalance()
        {
            CurrentBalance.text = PlayerCaps.GetCaps().ToString();
        }

        /// <summary>
        /// Закрытие окна
        /// </summary>
        private void CloseWindow(GameObject go)
        {
            // Destroys the whole window object rather than hiding it.
            Destroy(gameObject);
        }

        #region unity ads
        private void YesButtonClicked(GameObject go)
        {
            Debug.Log("yes");
            // _earnPressed is set when the coroutine starts and cleared when its wait ends. A second
            // press while waiting shows the warning instead of starting a second wait.
            if (!_earnPressed)
                StartCoroutine(ShowAddCoroutine());
            else
            {
                // A second press while an ad is still being awaited only shows the not-available
                // warning.
                var errorWindow = ShowPanel(WarningDialogPanelPrefabPath) as UiWarningDialogPanel;
                errorWindow.Init(new Dictionary<string, object> {{"text", "ui-ads_not_available"}});
            }
        }

        /// <summary>
        /// Two polling phases, each limited by _timeout: first until the helper reports
        /// initialization, then until the zone is ready. Every failure path shows the same warning,
        /// clears _earnPressed and stops, so the button works again afterwards.
        /// </summary>
        private System.Collections.IEnumerator ShowAddCoroutine()
        {
            _earnPressed = true;
            // Used only in log messages, so an empty zone is still described readably.
            var zoneName = string.IsNullOrEmpty(_zoneID)
                            ? "the default ad placement zone"
                            : _zoneID;

            // check if it's ready
            _startTime = Time.time;

            // Polls once per _yieldTime instead of blocking, so the game keeps running while Unity
            // Ads starts up.
            while (!UnityAdsHelper.isInitialized)
            {
                // timeout
                if (Time.time - _startTime > _timeout)
                {
                    Debug.LogWarning("Unity Ads failed to initialize in a timely manner. Ad will not be shown on load.");
                    var errorWindow = ShowPanel(WarningDialogPanelPrefabPath) as UiWarningDialogPanel;
                    errorWindow.Init(new Dictionary<string, object> { { "text", "ui-ads_not_available" } });

                    _earnPressed = false;
                    yield break;
                }

                yield return new WaitForSeconds(_yieldTime);
            }

            // reset the timer
            _startTime = Time.time;

            // The helper is asked with _zoneID as stored, which can still be empty here; the null
            // conversion below only affects the Advertisement calls.
            while (!UnityAdsHelper.isReady(_zoneID))
            {
                // timeout
                if (Time.time - _startTime > _timeout)
                {
                    Debug.LogWarning(string.Format("The process of showing ads on load for {0} has timed out. Ad was not shown.",
                                                    zoneName));

                    var errorWindow = ShowPanel(WarningDialogPanelPrefabPath) as UiWarningDialogPanel;
                    errorWindow.Init(new Dictionary<string, object> { { "text", "ui-ads_not_available" } });

                    _earnPressed = false;
                    yield break;
                }

                yield return new WaitForSeconds(_yieldTime);
            }

            // ads are ready. show the ad

            Debug.Log(string.Format("Ads for {0} are available and ready. Showing ad now...", zoneName));

            // if the zone id is empty, show it with default zone
            if (string.IsNullOrEmpty(_zoneID))
                _zoneID = null;

            // check if it's ready
            if (!UnityEngine.Advertisements.Advertisement.isReady(_zoneID))
            {
                // A final readiness check straight on the Advertisement API; a failure here gives
                // the same warning and reset as the timeouts.
                Debug.LogWarning(string.Format("Unable to show ad. The ad placement zone ({0}) is not ready.", _zoneID == null ? "default" : _zoneID));

                var errorWindow = ShowPanel(WarningDialogPanelPrefabPath) as UiWarningDialogPanel;
                errorWindow.Init(new Dictionary<string, object> { { "text", "ui-ads_not_available" } });

                _earnPressed = false;
                yield break;
            }

            // The result arrives through IngameShopViewHandleShowResult, not as a return value of
            // Show.
            var options = new UnityEngine.Advertisements.ShowOptions { pause = !_disablePause, resultCallback = IngameShopViewHandleShowResult };

            UnityEngine.Advertisements.Advertisement.Show(_zoneID, options);

            // Cleared right after Show is called, without waiting for the result callback.
            _earnPressed = false;
        }

        /// <summary>
        /// Only Finished pays out: with 120 caps stored, a finished view writes 150 and shows 150.
        /// Skipped and Failed show different warning texts and change nothing. The analytics event
        /// is logged after the switch for every result.
        /// </summary>
        private void IngameShopViewHandleShowResult(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Finished:
                    // Read, add and write back through PlayerCaps, then the label is set from the
                    // same local value.
                    var caps = PlayerCaps.GetCaps();
                    caps += MoneyToWatch;
                    PlayerCaps.WriteCaps(caps);
                    CurrentBalance.text = caps.ToString();
                    break;
                case ShowResult.Skipped:
                    var errorWindow3 = ShowPanel(WarningDialogPanelPrefabPath) as UiWarningDialogPanel;
                    errorWindow3.Init(new Dictionary<string, object> { { "text", "ui-ad_was_skipped" } });
                    Debug.Log("The ad was skipped before reaching the end.");
                    break;
                case ShowResult.Failed:
                    var errorWindow2 = ShowPanel(WarningDialogPanelPrefabPath) as UiWarningDialogPanel;
                    errorWindow2.Init(new Dictionary<string, object> { { "text", "ui-ads_not_available" } });
                    Debug.LogError("The ad failed to be shown.");
                    break;
            }

            GameManager.Analytics.LogEvent("Watch video", "Watch video", "Watch video", 1);
        }

        /// <summary>
        /// Loads the prefab at panelPath from Resources and parents a copy under the first UIRoot
        /// in UIRoot.list. It returns the copy's UiMenuPanel component, which callers cast to the
        /// dialog type they expect.
        /// </summary>
        public static UiMenuPanel ShowPanel(string panelPath)
        {
            var uiPanel = Resources.Load<GameObject>(panelPath);
            var go = NGUITools.AddChild(UIRoot.list[0].gameObject, uiPanel);
            var panel = go.GetComponent<UiMenuPanel>();

            return panel;
        }

        #endregion

        /// <summary>
        /// Undoes the StartIabServiceInBg call made in Init before the base view hides itself.
        /// </summary>
        public override void Hide()
        {
            SoomlaStore.StopIabServiceInBg();

            base.Hide();
        }
    }
}
