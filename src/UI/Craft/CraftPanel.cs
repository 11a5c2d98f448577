/*
 * Shows craftable items as a grid of slots filtered by category, and reacts to the craft
 * controller's start and end events. Init(GameManager) wires the category buttons.
 * Init(PlayerViewController) must follow: it builds the built-in item list, creates one slot per
 * item, subscribes to the controller and selects the Tools category. Recipes learned during play
 * arrive through AddItem, and saved ones through AddLearnedItems. SetCraftCondition either
 * completes a recorded craft whose time has passed or hands the rest of it to the controller. When
 * a craft ends, the panel grants Craft stat points and puts the product in the inventory or drops
 * it into the world.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Common;
using Assets.Scripts.Models.Items.Construction;
using Assets.Scripts.Models.Items.Weapon;
using Assets.Scripts.Models.Items.Сlothing;
using Assets.Scripts.Models.Items.Resource;
using Assets.Scripts.Models.Items.Interior;
using Assets.Scripts.Models.Items.Interior.Furniture;
using Assets.Scripts.Models.Items.Farming.GardenBeds;
using UnityEngine;

namespace Assets.Scripts.UI.Craft
{
    public class CraftPanel : UIView
    {
        public GameObject CraftSlotPrefab;
        public UIScrollView ScrollView;
        public UIGrid Grid;
        public CraftCategoryController CommonCategoryButton;
        public CraftCategoryController ToolsCategoryButton;
        public CraftCategoryController WeaponCategoryButton;
        public CraftCategoryController ResourceCategoryButton;
        public CraftCategoryController ClothingCategoryButton;
        public CraftCategoryController ConstructionCategoryButton;
        public CraftCategoryController DecorCategoryButton;
        public Color CategoryActiveColor;
        public Color CategoryInactiveColor;

        /// <summary>
        /// Same formulas as the controller's coefficients, kept here for SetCraftCondition and
        /// recomputed by UpdateCoeffs.
        /// </summary>
        public float CraftTimeCoeff { get; private set; }
        public float CraftPriceCoeff { get; private set; }

        private PlayerViewController _playerVC;
        private ItemCategory _currentCategory;

        /// <summary>
        /// Every item known to the panel, in insertion order; _itemsGo maps each one to its slot
        /// object, which SelectCategory shows or hides.
        /// </summary>
        private readonly List<ItemBase> _items = new List<ItemBase>();
        private readonly Dictionary<ItemBase, GameObject> _itemsGo = new Dictionary<ItemBase, GameObject>();
        /// <summary>
        /// Holds only names added through AddItem; the built-in list and items from AddLearnedItems
        /// are not recorded here.
        /// </summary>
        private List<string> _learnedRecipes;

        /// <summary>
        /// Sets Hideable and RightSideSingle before hooking the category buttons; the item list is
        /// built by the PlayerViewController overload.
        /// </summary>
        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);

            Hideable = true;
            RightSideSingle = true;
            
            InitButtons();
        }

        public void Init(PlayerViewController playerVC)
        {
            // _playerVC must be assigned before UpdateCoeffs, which reads its stats.
            _playerVC = playerVC;
            UpdateCoeffs();
            _learnedRecipes = new List<string>();
            #region collect and sort all craftable items

            // tools
            _items.Add(new SmallStoneHatchet(-1));
            _items.Add(new StoneHatchetItem(-1));
            _items.Add(new MetalHatchetItem(-1));
            _items.Add(new HammerItem(-1));
            _items.Add(new SledgehammerItem(-1));
            _items.Add(new Machete(-1));
            _items.Add(new Bow());
            _items.Add(new Arrow());
            _items.Add(new Ammo45ACP());
            _items.Add(new Crowbar(-1));
            
            // weapon
            _items.Add(new Colt());
            _items.Add(new FishingRod());

            // others
            _items.Add(new CampFireItem());
            _items.Add(new TorchItem());
            _items.Add(new InventoryBoxItem());
            _items.Add(new FurnaceItem());
            _items.Add(new Well());

            // resources
            _items.Add(new WoodPlankItem());
            _items.Add(new GunPowder());
            _items.Add(new Paper());

            // interior
            _items.Add(new BedItem());

            // medicine
            _items.Add(new Bandage());
            _items.Add(new MedKitSmall());
            _items.Add(new MedKitMedium());
            _items.Add(new MedKitLarge());

            // clothing
            _items.Add(new Cap());
            _items.Add(new Vest());
            _items.Add(new Pants());
            _items.Add(new Boots());

            // building
            _items.Add(new WoodFoundation());
            _items.Add(new WoodWall());
            _items.Add(new WoodWallDoor());
            _items.Add(new WoodWallWindow());
            _items.Add(new WoodCeiling());
            _items.Add(new WoodenStairs());
            _items.Add(new Wallpaper1Wall());
            _items.Add(new Wallpaper1WallDoor());
            _items.Add(new Wallpaper1WallWindow());
            _items.Add(new Wallpaper2Wall());
            _items.Add(new Wallpaper2WallDoor());
            _items.Add(new Wallpaper2WallWindow());
            _items.Add(new BrickFoundation());
            _items.Add(new BrickWall());
            _items.Add(new BrickWallDoor());
            _items.Add(new BrickWallWindow());
            _items.Add(new GlassWindowWall());

            // interior
            _items.Add(new OilLamp());
            _items.Add(new ElectricLampMediumItem());
            _items.Add(new GasGeneratorSmallItem());

            _items.Add(new GardenBedNormal());
            _items.Add(new GardenBedWoodWalled());
            _items.Add(new GardenBedBrickWalled());

            #endregion

            // Slots are created in list order, so the grid follows the order above; each slot gets
            // the panel's scroll view so that dragging a slot scrolls the list.
            foreach (ItemBase item in _items)
            {
                var go = NGUITools.AddChild(Grid.gameObject, CraftSlotPrefab);
                go.GetComponent<CraftSlotController>().Init(item, GameManager);
                go.GetComponent<UIDragScrollView>().scrollView = ScrollView;
                _itemsGo[item] = go;
            }

            // The HUD's craft controller must already exist; each call to this Init adds another
            // subscription.
            GameManager.Player.Interface.MainHud.CraftController.StartCraftAction += StartCraft;
            GameManager.Player.Interface.MainHud.CraftController.EndCraftAction += EndCraft;
            // Starting on Tools means only that category's slots are active at first.
            SelectCategory(ToolsCategoryButton.gameObject);
        }

        /// <summary>
        /// Adds the item.
        /// </summary>
        public bool AddItem(ItemBase item)
        {
            foreach (var itemBase in _items)
            {
                if(itemBase.Name == item.Name)
                {
                    return false;
                }
            }

            _items.Add(item);
            _learnedRecipes.Add(item.Name);
           
            var go = NGUITools.AddChild(Grid.gameObject, CraftSlotPrefab);
            go.GetComponent<CraftSlotController>().Init(item, GameManager);
            go.GetComponent<UIDragScrollView>().scrollView = ScrollView;
            _itemsGo[item] = go;
            // Passing null keeps the current category but filters all slots again, so the new slot
            // is shown or hidden to match.
            SelectCategory(null);

            Grid.Reposition();
            ScrollView.ResetPosition();
            return true;
        }

        /// <summary>
        /// Returns the live list rather than a copy, so the caller sees later additions.
        /// </summary>
        public List<string> GetLearnedRecipes()
        {
            return _learnedRecipes;
        }

        /// <summary>
        /// Names for which the factory returns null are skipped. All resolved items are added to
        /// _items first, and their slots are built in a second pass.
        /// </summary>
        public void AddLearnedItems(List<ItemBaseSaveModel> inputList)
        {
            var newItemList = new List<ItemBase>();

            foreach (var saveModel in inputList)
            {
                var newItem = FactoryManager.ItemBaseFactory.GetItem(saveModel.ItemName);
                if (newItem != null)
                {
                    _items.Add(newItem);
                    newItemList.Add(newItem);
                }
            }

            foreach (var item in newItemList)
            {
                var go = NGUITools.AddChild(Grid.gameObject, CraftSlotPrefab);
                go.GetComponent<CraftSlotController>().Init(item, GameManager);
                go.GetComponent<UIDragScrollView>().scrollView = ScrollView;
                _itemsGo[item] = go;
            }

            SelectCategory(null);
            Grid.Reposition();
            ScrollView.ResetPosition();
        }

        /// <summary>
        /// Sets the craft condition.
        /// </summary>
        public void SetCraftCondition()
        {
            UpdateCoeffs();

            foreach (var item in _items)
            {
                if (GameManager.Player.CurrentCraftItem == item.Name)
                {
                    double seconds = (DateTime.Now - GameManager.Player.StartCraftTime).TotalSeconds;
                    if (seconds >= item.CraftTime * GameManager.Player.currentCraftItemAmount * CraftTimeCoeff)
                    {
                        // Completing here reuses EndCraftAction, so EndCraft delivers the product
                        // and grants the points without a coroutine running.
                        if (GameManager.Player.Interface.MainHud.CraftController.EndCraftAction != null)
                        {
                            GameManager.Player.Interface.MainHud.CraftController.EndCraftAction(item, GameManager.Player.currentCraftItemAmount);
                        }
                        if (item.Name == "Wood Plank")
                            GameManager.Achievements.IncrementAchievement(AchievementType.Workman, GameManager.Player.currentCraftItemAmount);
                        else if (item.Name == "Well")
                            GameManager.Achievements.UnlockAchievement(AchievementType.Watermage);

                        GameManager.Player.CurrentCraftItem = string.Empty;
                        GameManager.Player.currentCraftItemAmount = 0;
                    }
                    else
                    {
                        // ConditionCraft takes whole seconds, so the time coeff is folded into the
                        // per-item time and floored; elapsed seconds are floored too. Example: 10
                        // × 0.5 = 5, and 5 × 3 − 6 = 9.
                        GameManager.Player.Interface.MainHud.CraftController.ConditionCraft(item, Mathf.FloorToInt(item.CraftTime * CraftTimeCoeff),
                            GameManager.Player.currentCraftItemAmount, Mathf.FloorToInt((float)seconds));
                    }
                }
            }
        }
        
        /// <summary>
        /// Resources were just consumed, so every slot recomputes its owned amounts.
        /// </summary>
        private void StartCraft(ItemBase itemBase, int amount)
        {
            foreach (var craftSlotGO in _itemsGo.Values)
            {
                craftSlotGO.GetComponent<CraftSlotController>().UpdateView();
            }
        }

        /// <summary>
        /// Craft points scale with the amount. Example: 2 points per item and 3 items add 6.
        /// </summary>
        private void EndCraft(ItemBase itemBase, int amount)
        {
            if (itemBase.CraftPointsToLearn > 0f)
                _playerVC.PlayerStatsManager.UpgradableStats["Craft"].AddPoints(itemBase.CraftPointsToLearn * amount);
            
            // When AddCraftItem returns false, the whole amount is created as a world object at
            // the equipment panel's drop place.
            if (!_playerVC.Inventory.AddCraftItem(itemBase, amount))
            {
                _playerVC.Interface.EquipmentPanel.DropPlace.
                    CreateWorldObject(FactoryManager.ItemHolderFactory.GetItem(itemBase.Name, amount, -1));
            }

            foreach(var kvp in _itemsGo)
            {
                kvp.Value.GetComponent<CraftSlotController>().UpdateView();
            }
        }

        #region buttons


        /// <summary>
        /// Each button passes its own GameObject to SelectCategory, and that object carries the
        /// category.
        /// </summary>
        public void InitButtons()
        {
            UIEventListener.Get(CommonCategoryButton.gameObject).onClick += SelectCategory;
            UIEventListener.Get(ToolsCategoryButton.gameObject).onClick += SelectCategory;
            UIEventListener.Get(WeaponCategoryButton.gameObject).onClick += SelectCategory;
            UIEventListener.Get(ResourceCategoryButton.gameObject).onClick += SelectCategory;
            UIEventListener.Get(ClothingCategoryButton.gameObject).onClick += SelectCategory;
            UIEventListener.Get(ConstructionCategoryButton.gameObject).onClick += SelectCategory;
            UIEventListener.Get(DecorCategoryButton.gameObject).onClick += SelectCategory;
        }

        /// <summary>
        /// A null argument keeps the stored category; otherwise the category comes from the clicked
        /// button. Each button's background is then colored active or inactive, and slots of other
        /// categories are deactivated.
        /// </summary>
        private void SelectCategory(GameObject go)
        {
            _currentCategory = go == null ? _currentCategory :
                go.GetComponent<CraftCategoryController>().Category;

            CommonCategoryButton.Background.color = _currentCategory == CommonCategoryButton.Category
                ? CategoryActiveColor
                : CategoryInactiveColor;
            WeaponCategoryButton.Background.color = _currentCategory == WeaponCategoryButton.Category
                ? CategoryActiveColor
                : CategoryInactiveColor;
            ResourceCategoryButton.Background.color = _currentCategory == ResourceCategoryButton.Category
                ? CategoryActiveColor
                : CategoryInactiveColor;
            ClothingCategoryButton.Background.color = _currentCategory == ClothingCategoryButton.Category
                ? CategoryActiveColor
                : CategoryInactiveColor;
            ConstructionCategoryButton.Background.color = _currentCategory == ConstructionCategoryButton.Category
                ? CategoryActiveColor
                : CategoryInactiveColor;
            DecorCategoryButton.Background.color = _currentCategory == DecorCategoryButton.Category
               ? CategoryActiveColor
               : CategoryInactiveColor;
            ToolsCategoryButton.Background.color = _currentCategory == ToolsCategoryButton.Category
                ? CategoryActiveColor
                : CategoryInactiveColor;

            foreach (var kvp in _itemsGo)
            {
                kvp.Value.SetActive(kvp.Key.Category == _currentCategory);
            }
            Grid.Reposition();
            ScrollView.ResetPosition();
        }
        #endregion

        /// <summary>
        /// Waits until the end of the frame before repositioning the given grid.
        /// </summary>
        private IEnumerator RepositionGrid(UIGrid grid)
        {
            yield return new WaitForEndOfFrame();
            grid.Reposition();
        }

        /// <summary>
        /// Stops if base.Show refuses. Otherwise it refreshes the coefficients and every slot's
        /// recipe lines, hides the HUD's right-side buttons and plays the inventory panel's craft
        /// tween forward.
        /// </summary>
        public override bool Show()
        {
            if (!base.Show())
                return false;
            
            UpdateCoeffs();
            foreach (KeyValuePair<ItemBase, GameObject> kvp in _itemsGo)
            {
                kvp.Value.GetComponent<CraftSlotController>().UpdateView();
            }
            if (Root.activeSelf)
                ScrollView.ResetPosition();
            var playerInterface = GameManager.Player.Interface;
            playerInterface.MainHud.SetActiveRightButtons(false);
            if (playerInterface.InventoryPanel != null)
            {
                playerInterface.InventoryPanel.OpenCraftTweenPosition.PlayForward();
            }
            Grid.Reposition();
            return true;
        }
        
        private void UpdateCoeffs()
        {
            CraftPriceCoeff = 1 - 0.5f * _playerVC.PlayerStatsManager.UpgradableStats["Craft"].GetProgressToMax();
            CraftTimeCoeff = 1 - 0.25f * _playerVC.PlayerStatsManager.UpgradableStats["Agility"].GetProgressToMax() -
                             0.5f * _playerVC.PlayerStatsManager.UpgradableStats["Craft"].GetProgressToMax();
        }

        /// <summary>
        /// When the player dies while the panel is showing, IsShowing is cleared and the whole
        /// GameObject is destroyed instead of hidden.
        /// </summary>
        private void Update()
        {
            if (GameManager.Player.IsDead && IsShowing)
            {
                IsShowing = false;
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Undoes Show's changes to the HUD buttons and the inventory tween before base.Hide runs.
        /// </summary>
        public override void Hide()
        {
            var playerInterface = GameManager.Player.Interface;
            playerInterface.MainHud.SetActiveRightButtons(true);
            if (playerInterface.InventoryPanel != null)
            {
                playerInterface.InventoryPanel.OpenCraftTweenPosition.PlayReverse();
            }
            base.Hide();
        }
    }
}
