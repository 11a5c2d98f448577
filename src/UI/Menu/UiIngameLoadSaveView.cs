/*
 * Lets the player pick an occupied save slot and load it. Init labels each slot with its save date
 * and time or "Free", a click highlights the chosen slot, and the load button resets the game's
 * managers and loads the selected slot.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;

namespace Assets.Scripts.UI.Menu {
	public class UiIngameLoadSaveView : UIView {

		/// <summary>
		/// Must hold at least SaveLoadManager.SaveSlotsAmount buttons, because the loops index it
		/// up to that count.
		/// </summary>
		public List< UiMenuButton > SlotButtonsList;
		public UIGrid SlotButtonsGrid;
		
		public UiMenuButton LoadGameButton;
		public UiMenuButton BackButton;
		
		/// <summary>
		/// -1 means nothing is selected; only a slot that has a save sets it to a valid index.
		/// </summary>
		private int _selectedSlot;
	    
		public override void Init( Controllers.GameManager gameManager) {
			base.Init (gameManager);

            Hideable = false;

		    SaveLoadManager slManager = GameManager.SaveLoadManager;
			int buttonsCount = slManager.SaveSlotsAmount;
			
			for (int i = 0; i < buttonsCount; i++) {

				// Assigning with = rather than += replaces any earlier handler, so running Init
				// again does not stack click handlers.
				UIEventListener.Get(SlotButtonsList[i].gameObject).onClick = OnSlotClicked;
				
				if (slManager.IsSaveSlotExists(i)) {
					SlotButtonsList[i].Label.text = slManager.GetSlotDateTime(i).ToString();
				} else {
					SlotButtonsList[i].Label.text = "Free";
				}
			}
			
			_selectedSlot = -1;
			SlotButtonsGrid.Reposition();
			
			UIEventListener.Get(LoadGameButton.gameObject).onClick = LoadGameButtonClicked;
			UIEventListener.Get(BackButton.gameObject).onClick = BackButtonClicked;
		}
		
		/// <summary>
		/// Every label goes back to white first, so at most one slot is green. Clicking a free slot
		/// clears the selection.
		/// </summary>
		private void OnSlotClicked(GameObject go)
        {
            SaveLoadManager slManager = GameManager.SaveLoadManager;
            for (int i = 0; i < slManager.SaveSlotsAmount; i++)
            {
				SlotButtonsList[i].Label.color = Color.white;
				
				if (go == SlotButtonsList[i].gameObject) {
                    if (slManager.IsSaveSlotExists(i))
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
		
		/// <summary>
		/// The managers are cleared and the loader is shown before loading. The current slot is set
		/// before LoadProgress so later saves go to the slot that was loaded.
		/// </summary>
		public void LoadGameButtonClicked(GameObject go)
        {
            if (_selectedSlot >= 0) {
                GameManager.ClearAllSubmanagers();
                GameManager.LoaderScreen.Show();
                GameManager.SaveLoadManager.SetCurrentSaveSlot(_selectedSlot);
                GameManager.SaveLoadManager.LoadProgress(_selectedSlot, string.Empty);
                Hide();
            }
        }
		
		private void BackButtonClicked(GameObject go) {
            Hide();
        }
	}
}
