/*
 * Load-game screen that lists save slots by their save time, or "Free" when a slot is empty.
 * Choosing a slot that holds a save highlights it in green and remembers its index. Load then
 * shows the loader screen, makes that slot current and loads it, and Back returns to the main
 * menu. The cloud button only appears when the play services controller is initialized, and it
 * starts a cloud load.
 */
using System.Collections.Generic;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.UI.MainMenuControllers
{
    public class UiLoadGameInSlotPanel : UiMenuPanel
    {
        public List<UiMenuButton> SlotButtonsList;
        public UIGrid SlotButtonsGrid;
        public UiMenuButton LoadFromCloudButton;
        public UiMenuButton LoadGameButton;
        public UiMenuButton BackButton;

        private int _selectedSlot;

        public override void Init(Dictionary<string, object> param = null)
        {
            base.Init(param);
            var saveLoadManager = GameManager.SaveLoadManager;
            // SlotButtonsList must hold at least SaveSlotsAmount buttons.
            for (int i = 0, c = saveLoadManager.SaveSlotsAmount; i < c; i++)
            {
                UIEventListener.Get(SlotButtonsList[i].gameObject).onClick = OnSlotClicked;
                if (saveLoadManager.IsSaveSlotExists(i))
                {
                    SlotButtonsList[i].Label.text = saveLoadManager.GetSlotDateTime(i).ToString();
                }
                else
                {
                    SlotButtonsList[i].Label.text = "Free";
                }
            }

            // -1 means nothing is selected, and Load does nothing until a slot with a save is
            // picked.
            _selectedSlot = -1;

            SlotButtonsGrid.Reposition();

            UIEventListener.Get(LoadFromCloudButton.gameObject).onClick = LoadFromCloudClicked;
            UIEventListener.Get(LoadGameButton.gameObject).onClick = LoadGameButtonClicked;
            UIEventListener.Get(BackButton.gameObject).onClick = BackButtonClicked;
            LoadFromCloudButton.gameObject.SetActive(GameManager.SocialManager.GooglePlayServicesController.IsInitialized);
        }

        private void OnSlotClicked(GameObject go)
        {
            var saveLoadManager = GameManager.SaveLoadManager;

            for (int i = 0; i < saveLoadManager.SaveSlotsAmount; i++)
            {
                // Every label goes back to white, so at most one slot is green. Example: picking
                // slot 1, which has a save, and then empty slot 2 leaves _selectedSlot at -1 with
                // no highlight.
                SlotButtonsList[i].Label.color = Color.white;
                if (go == SlotButtonsList[i].gameObject)
                {
                    if (saveLoadManager.IsSaveSlotExists(i))
                    {
                        _selectedSlot = i;
                        SlotButtonsList[i].Label.color = Color.green;
                    }
                    else
                    {
                        _selectedSlot = -1;
                    }
                }
            }
        }

        private void LoadGameButtonClicked(GameObject go)
        {
            if (_selectedSlot >= 0)
            {
                // The loader overlay goes up before loading starts; its fade runs once the new
                // level has loaded.
                GameManager.LoaderScreen.Show();

                GameManager.SaveLoadManager.SetCurrentSaveSlot(_selectedSlot);
                GameManager.SaveLoadManager.LoadProgress(_selectedSlot, string.Empty);
                Hide();
            }
        }

        private void BackButtonClicked(GameObject go)
        {
            ShowPanel(MainMenuPrefabPath);
            Hide();
        }

        private void LoadFromCloudClicked(GameObject go)
        {
            GameManager.CloudSaves.LoadGame();
        }
    }
}
