/*
 * Runs a two-level help browser: a grid of category buttons, then a grid of topic buttons for the
 * chosen category, then one spawned help page. Init builds the key tables, spawns every button
 * once and opens on the category grid. After that, clicks only switch grids on and off, relabel
 * pooled topic buttons, and move the view through the HelpScreenState values Categories, Items and
 * SelectedItem. The back button walks that state back one step. Closing destroys the view and
 * undoes the movement lock that Init took.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;

namespace Assets.Scripts.UI.Menu
{
    public class UiHelperScreenView : UIView
    {
        public GameObject CloseWindowButton;
        public GameObject BackButton;
        public GameObject ContentPlacer;

        public UIGrid CategoryButtonsGrid;
        public UIGrid CategoryItemsGrid;

        public GameObject ButtonPrefab;

        private List<string> _categoryList;
        private List<List<string>> _categoryItems;
        private List<ButtonController> _itemsButtons;

        /// <summary>
        /// Index into both _categoryList and _categoryItems; the two lists must line up position by
        /// position.
        /// </summary>
        private int _selectedCategory;
        private HelpScreenState _screenState;
        /// <summary>
        /// The help page currently spawned under ContentPlacer, if any; the back button destroys
        /// it.
        /// </summary>
        private GameObject _spawnedHelpScreen;

        /// <summary>
        /// True only if this view set the movement lock itself, so closing never clears a lock that
        /// something else set before the view opened.
        /// </summary>
        private bool _playerLock = false;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);

            UIEventListener.Get(CloseWindowButton).onClick += CloseWindow;
            UIEventListener.Get(BackButton).onClick += BackButtonClicked;

            // If the player is already locked, the view leaves the lock alone and _playerLock
            // stays false.
            if (!gameManager.Player.MoveController.Locked)
            {
                GameManager.Player.MoveController.Locked = true;
                _playerLock = true;
            }
            
            _selectedCategory = 0;
            // The order matters: SpawnButtons reads the lists that InitializeResources fills, and
            // ShowCategories repositions the grid those buttons went into.
            InitializeResources();
            SpawnButtons();
            ShowCategories();
        }

        private void InitializeResources()
        {
            // These are localization keys, and each one doubles as the button's identity.
            // OnCategoryClicked maps a clicked key back to its position here, and that position
            // selects the matching inner list in _categoryItems.
            _categoryList = new List<string>()
            {
                "help_cat-resource_mining",
                "help_cat-hunt",
                "help_cat-resource_conversion",
                "help_cat-building",
                "help_cat-interaction_with_objects",
                "help_cat-car",
                "help_cat-weapon",
            };

            _categoryItems = new List<List<string>>();

            //Резкоурсы
            AddItem("help_resource_mining-stone", 0);
            AddItem("help_resource_mining-wood", 0);
            AddItem("help_resource_mining-meat", 0);
            AddItem("help_resource_mining-cloth", 0);
            AddItem("help_resource_mining-ore", 0);
            AddItem("help_resource_mining-water", 0);
            AddItem("help_resource_mining-other_resources", 0);

            //Охота
            AddItem("help_hunt-common", 1);
            AddItem("help_hunt-paw_button", 1);

            //переделывание в ресы
            AddItem("help_resource_conversion-campfire", 2);
            AddItem("help_resource_conversion-furnace", 2);
            AddItem("help_resource_conversion-well", 2);

            //Строительство
            AddItem("help_building-foundation", 3);
            AddItem("help_building-walls", 3);
            AddItem("help_building-floor", 3);
            AddItem("help_building-destroy_elements", 3);

            //Взаимодействие
            AddItem("help_interaction-common", 4);
            AddItem("help_interaction-interior", 4);

            //Машина
            AddItem("help_car-common", 5);
            AddItem("help_car-gasoline", 5);
            AddItem("help_car-parts", 5);

            //Оружие
            AddItem("help_weapons-knife", 6);
            AddItem("help_weapons-ax", 6);
            AddItem("help_weapons-crowbar", 6);
            AddItem("help_weapons-bow", 6);
            AddItem("help_weapons-pistol", 6);
            AddItem("help_weapons-rifle", 6);
        }

        /// <summary>
        /// Grows _categoryItems by at most one list per call, so categories must be filled in
        /// ascending order with no gaps. For example, the first call with 0 sees Count 0 &lt; 1,
        /// adds a list and stores the item at [0]. A call with 3 while Count is 2 adds one list to
        /// reach 3 and then fails on index 3.
        /// </summary>
        private void AddItem(string itemName, int listInd)
        {
            if (_categoryItems.Count < listInd + 1)
            {
                _categoryItems.Add(new List<string>());
            }

            _categoryItems[listInd].Add(itemName);
        }

        private void SpawnButtons()
        {
            foreach (string categoryKey in _categoryList)
            {
                GameObject buttonObject = NGUITools.AddChild(CategoryButtonsGrid.gameObject, ButtonPrefab);
                ButtonController button = buttonObject.GetComponent<ButtonController>();
                button.ButtonMessage = categoryKey;
                button.Label.text = Localization.Get(categoryKey);
                UIEventListener.Get(buttonObject).onClick += OnCategoryClicked;
            }

            // The topic buttons form one shared pool, sized to the largest category so every
            // category fits. With the tables above, resource mining has 7 entries, so 7 buttons
            // are made and reused for every category.
            int maxItemsCount = 0;

            _itemsButtons = new List<ButtonController>();

            foreach (List<string> items in _categoryItems)
            {
                if (items.Count > maxItemsCount)
                {
                    maxItemsCount = items.Count;
                }
            }

            for (int i = 0; i < maxItemsCount; i++)
            {
                GameObject buttonObject = NGUITools.AddChild(CategoryItemsGrid.gameObject, ButtonPrefab);

                ButtonController button = buttonObject.GetComponent<ButtonController>();
                // Labels and keys are filled in later by ShowCategoryItems each time a category
                // opens.
                button.ButtonMessage = string.Empty;
                _itemsButtons.Add(button);
                UIEventListener.Get(buttonObject).onClick += OnItemClicked;
            }
        }

        private void OnCategoryClicked(GameObject go)
        {
            string categoryKey = go.GetComponent<ButtonController>().ButtonMessage;

            CategoryButtonsGrid.gameObject.SetActive(false);
            _screenState = HelpScreenState.Items;

            // IndexOf turns the stored key back into the category position used to pick the topic
            // list.
            _selectedCategory = _categoryList.IndexOf(categoryKey);
            ShowCategoryItems(_selectedCategory);

            BackButton.gameObject.SetActive(true);
        }

        private void ShowCategories()
        {
            _screenState = HelpScreenState.Categories;
            CategoryItemsGrid.gameObject.SetActive(false);
            CategoryButtonsGrid.gameObject.SetActive(true);
            CategoryButtonsGrid.Reposition();

            // There is nothing to go back to from the top level.
            BackButton.SetActive(false);
        }

        /// <summary>
        /// Shows the first itemsList.Count pooled buttons with that category's keys and hides the
        /// rest. For example, hunt has 2 entries, so buttons 0–1 are shown and 2–6 are hidden.
        /// </summary>
        private void ShowCategoryItems(int catIndex)
        {
            CategoryItemsGrid.gameObject.SetActive(true);
            List<string> itemsList = _categoryItems[catIndex];

            for (int i = 0; i < _itemsButtons.Count; i++)
            {
                if (i < itemsList.Count)
                {
                    _itemsButtons[i].gameObject.SetActive(true);
                    _itemsButtons[i].ButtonMessage = itemsList[i];
                    _itemsButtons[i].Label.text = Localization.Get(itemsList[i]);
                }
                else
                {
                    _itemsButtons[i].gameObject.SetActive(false);
                }
            }

            // Re-laid out after the active set changes, so the grid reflects the current category.
            CategoryItemsGrid.Reposition();
        }

        private void OnItemClicked(GameObject go)
        {
            string itemKey = go.GetComponent<ButtonController>().ButtonMessage;

            // The item key is looked up in GameResourcesPaths.Paths to find the prefab path of the
            // help page. The back button stays visible so the page can be left.
            _spawnedHelpScreen = GameManager.ResourcesManager.AddChild(ContentPlacer, GameResourcesPaths.Paths[itemKey]);

            CategoryItemsGrid.gameObject.SetActive(false);
            _screenState = HelpScreenState.SelectedItem;
        }

        /// <summary>
        /// Moves one state back: from a page to its category's topics, or from topics to
        /// categories. In the Categories state the button is hidden and a click changes nothing.
        /// </summary>
        private void BackButtonClicked(GameObject go)
        {
            if (_screenState == HelpScreenState.SelectedItem)
            {
                if (_spawnedHelpScreen != null)
                {
                    Destroy(_spawnedHelpScreen);
                }

                _screenState = HelpScreenState.Items;

                ShowCategoryItems(_selectedCategory);
            }
            else if (_screenState == HelpScreenState.Items)
            {
                BackButton.gameObject.SetActive(false);
                ShowCategories();
            }
        }

        /// <summary>
        /// Destroys the whole view rather than hiding it, so the next opening runs Init again.
        /// </summary>
        private void CloseWindow(GameObject go)
        {
            if (_playerLock)
            {
                GameManager.Player.MoveController.Locked = false;
            }

            Destroy(gameObject);
        }

        
    }
}
