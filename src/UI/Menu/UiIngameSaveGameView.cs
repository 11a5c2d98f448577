/*
 * Lets the player pick any save slot and write the current game to it, asking for confirmation
 * before overwriting an occupied slot. Init labels slots and shows the cloud save button only when
 * the Google Play Services controller is initialised. A slot click records the selection. The
 * button held in LoadGameButton starts SaveGameButtonClicked, which either saves at once or opens
 * a confirm dialog whose OnConfirm calls SaveGame. SaveGame stores the slot, passing InBed along,
 * runs the optional OnSaveAction callback and hides the view.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Assets.Scripts.UI.Menu {
    public class UiIngameSaveGameView : UIView {

        public List<UiMenuButton> SlotButtonsList;
        public UIGrid SlotButtonsGrid;

        public UiMenuButton LoadGameButton;
        public UiMenuButton BackButton;
        public UiMenuButton SaveToCloudButton;

        private int _selectedSlot;

        /// <summary>
        /// Optional callback run after a successful save; it is skipped when nothing is selected.
        /// </summary>
        public Action OnSaveAction;

        /// <summary>
        /// Passed to SaveProgress. Init resets it to false, so a caller must set it after Init.
        /// </summary>
        public bool InBed { get; set; }

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);

            Hideable = false;

            InBed = false;
            SaveLoadManager slManager = GameManager.SaveLoadManager;
            int buttonsCount = slManager.SaveSlotsAmount;
			
			for (int i = 0; i < buttonsCount; i++) {

				UIEventListener.Get(SlotButtonsList[i].gameObject).onClick = OnSlotClicked;
				
				if (slManager.IsSaveSlotExists(i)) {

				    SlotButtonsList[i].Label.text = slManager.GetSlotDateTime(i).ToString();

				    
				} else {
					SlotButtonsList[i].Label.text = "Free";
				}
			}
			
			_selectedSlot = -1;
			SlotButtonsGrid.Reposition();
			
			UIEventListener.Get(LoadGameButton.gameObject).onClick = SaveGameButtonClicked;
			UIEventListener.Get(BackButton.gameObject).onClick = BackButtonClicked;
            UIEventListener.Get(SaveToCloudButton.gameObject).onClick = SaveToCloudClicked;

            SaveToCloudButton.gameObject.SetActive(GameManager.SocialManager.GooglePlayServicesController.IsInitialized);
        }

        /// <summary>
        /// Unlike the load view, a free slot can be selected too: occupied slots turn cyan and free
        /// ones green, and all the others turn white.
        /// </summary>
        private void OnSlotClicked(GameObject go)
        {
            SaveLoadManager slManager = GameManager.SaveLoadManager;
            for (int i = 0; i < slManager.SaveSlotsAmount; i++)
            {
				SlotButtonsList[i].Label.color = Color.white;
				
				if (go == SlotButtonsList[i].gameObject) {
                    _selectedSlot = i;
				    SlotButtonsList[i].Label.color = slManager.IsSaveSlotExists( i) ? Color.cyan : Color.green;
                }
            }
        }

        /// <summary>
        /// Nothing happens until a slot is chosen. An occupied slot saves only once the dialog is
        /// confirmed, while a free slot saves immediately.
        /// </summary>
        public void SaveGameButtonClicked(GameObject go)
        {
            if (_selectedSlot >= 0)
            {
                SaveLoadManager slManager = GameManager.SaveLoadManager;
                if (slManager.IsSaveSlotExists(_selectedSlot))
                {
                    UiConfirmDialogPanel confirmPanel =
                    UiMenuPanel.ShowPanel(UiMenuPanel.ConfirmDialogPanelPrefabPath) as UiConfirmDialogPanel;
                    confirmPanel.Init(new Dictionary<string, object>()
                    {
                        {"text", "ui-overwrite_saved_game"}
                    });
                    confirmPanel.TitleLabel.text = Localization.Get("ui-warning");
                    confirmPanel.OnConfirm += SaveGame;
                }
                else
                {
                    SaveGame();    
                }
            }
        }

        private void SaveGame()
        {
            // If nothing is selected the view still hides without saving.
            if (_selectedSlot >= 0)
            {
                SaveLoadManager slManager = GameManager.SaveLoadManager;
                slManager.SaveProgress(_selectedSlot, InBed);
                if (OnSaveAction != null)
                {
                    OnSaveAction.Invoke();
                }
            }
            Hide();
        }

        /// <summary>
        /// Cloud saving goes through CloudSaves and is separate from the selected slot.
        /// </summary>
        private void SaveToCloudClicked(GameObject go)
        {
            GameManager.CloudSaves.Save();
        }

        private void BackButtonClicked(GameObject go) {
            Hide();
        }
    }
}
