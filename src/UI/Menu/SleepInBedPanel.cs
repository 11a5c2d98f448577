using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.Menu
{
    /// <summary>
    /// Opened by using a bed. Sleeping saves the game as made in a bed, which doubles the energy
    /// that the time away restores at the next load, and then leaves for the main menu. A new
    /// panel is made on every use, so closing destroys it.
    /// </summary>
    public class SleepInBedPanel : UIView
    {
        public GameObject SleepButton;
        public GameObject CloseWindowButton;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            Hideable = false;
            UIEventListener.Get(SleepButton).onClick += OnSleepClicked;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
        }

        /// <summary>
        /// Opens the save slot picker with InBed set after its Init, as that view requires. Its
        /// OnSaveAction runs only after a save, so backing out of the picker keeps the game going.
        /// </summary>
        private void OnSleepClicked(GameObject go)
        {
            var saveGameView = GameManager.DisplayManager.ShowView(Resources.Load<GameObject>("Prefabs/UI/IngameSaveGameView")) as UiIngameSaveGameView;
            saveGameView.Init(GameManager);
            saveGameView.InBed = true;
            saveGameView.OnSaveAction += GameManager.ExitToMainMenu;

            OnCloseClicked(null);
        }

        /// <summary>
        /// The bed stays the player's current usable object after Use, and a second use click
        /// would open another panel, so it is cleared here.
        /// </summary>
        private void OnCloseClicked(GameObject go)
        {
            GameManager.Player.CurrentUsableObject = null;
            Hide();
        }
    }
}
