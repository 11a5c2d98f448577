using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.Menu
{
    /// <summary>
    /// Shown when the player collapses with no energy left. The sleep ends in a save: the save
    /// view's OnSaveAction leaves for the main menu, and at the next load RefreshPlayerEnergy turns
    /// the time away into energy.
    /// </summary>
    public class FellAsleepPanel : UIView
    {
        public GameObject SaveButton;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            UIEventListener.Get(SaveButton).onClick += OnSaveClicked;
        }

        private void OnSaveClicked(GameObject go)
        {
            var saveGameView = GameManager.DisplayManager.ShowView(Resources.Load<GameObject>("Prefabs/UI/IngameSaveGameView")) as UiIngameSaveGameView;
            saveGameView.Init(GameManager);
            saveGameView.OnSaveAction += GameManager.ExitToMainMenu;
        }
    }
}
