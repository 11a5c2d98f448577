using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.Menu
{
    public class UiDeadView : UIView 
    {
        public GameObject LoadLastSaveButton;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);
            UIEventListener.Get(LoadLastSaveButton).onClick += OnLoadClicked;
        }

        /// <summary>
        /// Clears submanagers, destroys every UI view including this one and the HUD, shows the
        /// loader, then loads the current save slot, or starts a new game when there is none yet.
        /// </summary>
        void OnLoadClicked( GameObject go)
        {
            GameManager.ClearAllSubmanagers();
            // Destroy is deferred to the end of the frame, so the rest of this method still runs
            // although this view is in the list.
            var views = UIRoot.list[0].GetComponentsInChildren<UIView>();
            foreach (var view in views)
            {
                Destroy(view.gameObject);
            }

            if (GameManager.Player.Interface.MainHud != null)
            {
                Destroy(GameManager.Player.Interface.MainHud.gameObject);
            }

            GameManager.LoaderScreen.Show();

            var slot = GameManager.SaveLoadManager.GetCurrentSaveSlot();
            GameManager.SaveLoadManager.LoadProgress(slot, string.Empty);

            CloseWindow(null);
        }
        
        private void CloseWindow(GameObject go)
        {
            Destroy(gameObject);
        }
    }
}
