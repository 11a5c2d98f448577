/*
 * Acts as the in-game pause menu, sending each button to another screen or action. Most handlers
 * load a prefab from Resources, open it through DisplayManager.ShowView, initialise it with the
 * GameManager and then hide this menu. Save and load first ask the multiplayer controller whether
 * saving is allowed; if not, they show a localized notice instead. Exit tears down every view and
 * the HUD, then loads the main menu scene.
 */
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;

namespace Assets.Scripts.UI.Menu {
    public class UiIngameOptionsView : UIView
    {

        public GameObject CloseWindowButton;
        public GameObject SaveButton;
        public GameObject ShopButton;
        public GameObject HelpButton;
        public GameObject RespawnButton;
        public GameObject ExitButton;
        public GameObject AchievementsButton;
        public GameObject RatingsButton;
        public GameObject ErrorLogButton;
        public GameObject LoadButton;

        public override void Init(Controllers.GameManager gameManager)
        {
            base.Init(gameManager);

            // Hideable is left true here, while the save and load views set it to false.
            Hideable = true;

            UIEventListener.Get(SaveButton).onClick += OnSaveClicked;
            UIEventListener.Get(ShopButton).onClick += OnShopClicked;
            UIEventListener.Get(HelpButton).onClick += OnHelpClicked;
            UIEventListener.Get(RespawnButton).onClick += OnRespawnClicked;
            UIEventListener.Get(ExitButton).onClick += OnExitClicked;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
            UIEventListener.Get(AchievementsButton).onClick += OnAchievementsClicked;
            UIEventListener.Get(RatingsButton).onClick += OnRatingsClicked;

            UIEventListener.Get(ErrorLogButton).onClick += OnErrorLogButtonClicked;
            // The lambda drops the clicked GameObject because OnLoadClicked takes no argument.
            UIEventListener.Get(LoadButton).onClick += go => OnLoadClicked();
        }

        private void OnErrorLogButtonClicked(GameObject go)
        {
            // The view returned by ShowView is initialised right away, and the menu hides after
            // the error log opens.
            GameObject prefab = (Resources.Load("Prefabs/UI/ErrorsLogPanel") as GameObject);

            UIView uiView = GameManager.DisplayManager.ShowView(prefab);
            uiView.Init(GameManager);

            Hide();
        }

        private void OnSaveClicked(GameObject go)
        {
            // Load is gated by the same IsCanSaveGame check. Either way the menu hides afterwards.
            if (GameManager.MainMultiplayerController.IsCanSaveGame())
            {
                GameObject saveGameView = Resources.Load("Prefabs/UI/IngameSaveGameView") as GameObject;
                UIView uiView = GameManager.DisplayManager.ShowView(saveGameView);
                uiView.Init(GameManager);
            }
            else
            {
                GameManager.Player.Interface.MainHud.InfoLog.ShowText(Localization.Get("mp_beta_slave_saving_locked"));
            }

            Hide();
        }

        private void OnLoadClicked()
        {
            if (GameManager.MainMultiplayerController.IsCanSaveGame())
            {
                GameObject loadGameView = Resources.Load("Prefabs/UI/IngameLoadGameView") as GameObject;
                UIView uiView = GameManager.DisplayManager.ShowView(loadGameView);
                uiView.Init(GameManager);
            }
            else
            {
                GameManager.Player.Interface.MainHud.InfoLog.ShowText(Localization.Get("mp_beta_slave_saving_locked"));
            }

            Hide();
        }

        private void OnShopClicked(GameObject go)
        {
            GameObject prefab = (Resources.Load("Prefabs/UI/IngameShopPanel") as GameObject);
            // Added directly under the first UIRoot instead of through DisplayManager, and this
            // menu is not hidden afterwards.
            UiIngameShopView view = NGUITools.AddChild(UIRoot.list[0].gameObject, prefab).GetComponent<UiIngameShopView>();
            view.Init(GameManager);
        }

        private void OnHelpClicked(GameObject go)
        {
            GameObject prefab = (Resources.Load("Prefabs/UI/HelperScreenPanel") as GameObject);

            // Unlike most other handlers, this one leaves the options menu open under the help
            // screen.
            UIView uiView = GameManager.DisplayManager.ShowView(prefab);
            uiView.Init(GameManager);
        }

        private void OnRespawnClicked(GameObject go)
        {
            GameManager.Player.Respawn();
            Hide();
        }

        private void OnExitClicked(GameObject go)
        {
            // Passing true includes inactive views, so hidden panels are destroyed too before the
            // scene changes.
            UIView[] views = UIRoot.list[0].GetComponentsInChildren<UIView>(true);

            foreach (UIView v in views)
            {
                Destroy(v.gameObject);
            }

            // The HUD is destroyed separately because it is checked for null rather than found as
            // a UIView.
            if (GameManager.Player.Interface.MainHud != null)
            {
                Destroy(GameManager.Player.Interface.MainHud.gameObject);
            }

            Application.LoadLevel("MainMenuSceneNew");
        }

        public void OnAchievementsClicked(GameObject go)
        {
            GameManager.Achievements.ShowUi();
        }
        private void OnRatingsClicked(GameObject go)
        {
            GameManager.Ratings.ShowUi();
        }

        private void OnCloseClicked(GameObject go)
        {
            Hide();
        }

    }
}
