using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.Menu
{
    /// <summary>
    /// Opened by using a bed. Sleeping saves the game as made in a bed, which doubles the energy
    /// that the time away restores at the next load, and then leaves for the main menu.
    /// </summary>
    public class SleepInBedPanel : UIView
    {
        public GameObject SleepButton;
        public GameObject CloseWindowButton;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            UIEventListener.Get(SleepButton).onClick += OnSleepClicked;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
        }

        /// <summary>
        /// InBed is set after the save view's Init, which resets it.
        /// </summary>
        private void OnSleepClicked(GameObject go)
        {
            var saveGameView = GameManager.DisplayManager.ShowView(Resources.Load<GameObject>("Prefabs/UI/IngameSaveGameView")) as UiIngameSaveGameView;
            saveGameView.Init(GameManager);
            saveGameView.InBed = true;
            saveGameView.OnSaveAction += GameManager.ExitToMainMenu;
            Hide();
        }

        private void OnCloseClicked(GameObject go)
        {
            Hide();
        }
    }
}
