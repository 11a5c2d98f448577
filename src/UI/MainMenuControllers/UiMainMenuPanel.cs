/*
 * Runs the main menu. On start it wires each button to a handler and shows or hides the Facebook
 * buttons by login state. The handlers open other menu panels, the intro scene, the in-game shop,
 * achievements or ratings. Panels pass the shared GameManager to each other in a parameter
 * dictionary that UiMenuPanel.Init reads, but this panel finds its own by object name. Moving to
 * another menu panel creates the new panel first and then destroys this one with Hide. The
 * Facebook buttons switch as a set: a login shows friends, feed and logout and hides login, and a
 * logout does the reverse.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using Assets.Scripts.UI.Menu;
using UnityEngine;


namespace Assets.Scripts.UI.MainMenuControllers
{
    public class UiMainMenuPanel : UiMenuPanel
    {

        public GameObject NewGameButton;
        public GameObject ContinueGameButton;
        public GameObject OptionsButton;
        public GameObject EarnMoneyButton;
        public GameObject AchievementsButton;
        public GameObject RatingsButton;
        public GameObject ExitButton;
        public GameObject FacebookButton;
        public GameObject AddFriendsButton;
        public GameObject FeedButton;
        public GameObject FacebookLogoutButton;
        public UILabel FacebookLabel;
        public UIGrid ButtonGrid;

        /// <summary>
        /// Found by name in Init; the handlers that use the loader screen, save manager, analytics,
        /// achievements or ratings need a scene object named GameManager that has this component.
        /// </summary>
        private GameManager _gameManager;

        void Start () 
        {
            // Calls Init without parameters, so the inherited GameManager field stays unset and
            // this panel uses _gameManager instead.
            Init();
        }

        public override void Init (Dictionary<string, object> param = null)
        {
            base.Init(param);

            _gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

            UIEventListener.Get(NewGameButton).onClick = NewGameClicked;
            UIEventListener.Get(ContinueGameButton).onClick = ContinueGameClicked;
            UIEventListener.Get(OptionsButton).onClick = OptionsClicked;
            UIEventListener.Get(EarnMoneyButton).onClick = OnShopClicked;
            UIEventListener.Get(ExitButton).onClick = ExitClicked;

            UIEventListener.Get(FeedButton).onClick += ShareProgressClicked;
            UIEventListener.Get(AddFriendsButton).onClick = AddFriendsClicked;
            UIEventListener.Get(FacebookButton).onClick = FacebookClicked;
            UIEventListener.Get(FacebookLogoutButton).onClick = OnFacebookLogoutClick;

            UIEventListener.Get(AchievementsButton).onClick = AchievementsClicked;
            UIEventListener.Get(RatingsButton).onClick = RatingsClicked;

            // Only one of the two groups is visible: the login button when logged out, or the
            // friends, feed and logout buttons when logged in.
            FacebookButton.SetActive(!FB.IsLoggedIn);
            AddFriendsButton.SetActive(FB.IsLoggedIn);
            FeedButton.SetActive(FB.IsLoggedIn);                        
            FacebookLogoutButton.SetActive(FB.IsLoggedIn);

        }


        private void OnFacebookLogoutClick(GameObject go)
        {
            // The buttons return to the logged-out layout only when a session was open.
            if (FB.IsLoggedIn)
            {
                FB.Logout();
                FacebookButton.SetActive(true);
                AddFriendsButton.SetActive(false);
                FeedButton.SetActive(false);
                FacebookLogoutButton.SetActive(false);
            }
        }

        void Update () 
        {
        
        }



        protected void NewGameClicked( GameObject go)
        {
            ShowIntroScene();
        }

        protected void ContinueGameClicked( GameObject go)
        {
            // Gives the GameManager to the save-slot panel under the key that UiMenuPanel.Init
            // looks for.
            Dictionary<string, object> param = new Dictionary<string, object>()
            {
                {"GameManager", _gameManager}
            };
            UiMenuPanel panel = ShowPanel(LoadSavedGameMainPanelPrefabPath);
            panel.Init(param);

            Hide();
        }


        private void ShowIntroScene()
        {
            // Shows the loader before the scene load starts; LoadLevel finds the scene by name
            // only if it is in the build settings.
            _gameManager.LoaderScreen.Show();
            Hide();
            Application.LoadLevel("GameIntroScene");
        }

        private void StartNewGame()
        {
            _gameManager.LoaderScreen.Show();
            _gameManager.SaveLoadManager.SetCurrentSaveSlot(-1);
            _gameManager.SaveLoadManager.LoadProgress(-1, string.Empty);

            Hide();
        }

        protected void OptionsClicked( GameObject go)
        {
            UiMenuPanel panel = ShowPanel(OptionsPanelPrefabPath);
            Dictionary<string, object> param = new Dictionary<string, object>()
            {
                {"GameManager", _gameManager}
            };

            panel.Init(param);
            Hide();
        }

        protected void EarnMoneyClicked (GameObject go)
        {
            ShowPanel(EarnMoneyPanelPrefabPath);
            Hide();
        }

        protected void OnShopClicked(GameObject go)
        {
            GameObject ingameShopView = Resources.Load<GameObject>("Prefabs/UI/IngameShopPanel");
            // Adds the shop under the first UI root; nothing here hides the main menu, so it stays
            // open behind the shop.
            UiIngameShopView shopView = NGUITools.AddChild(UIRoot.list[0].gameObject, ingameShopView).GetComponent<UiIngameShopView>();
            shopView.OnlyPurchase = true;
            shopView.Init(_gameManager);
        }

        protected void ExitClicked( GameObject go)
        {
            Application.Quit();
        }

        protected void FacebookClicked (GameObject go)
        {
            // Asks for profile, publishing and friends permissions; LoginCallback handles the
            // result.
            FB.Login("public_profile,publish_actions,user_friends", LoginCallback);
        }

        void LoginCallback(FBResult result)
        {
            // An error or a cancelled login is only logged; the buttons change only after a
            // successful login.
            if (result.Error != null)
            {
                Debug.Log("Error Response:\n" + result.Error);
            }
            else if (!FB.IsLoggedIn)
            {
                Debug.Log("Login cancelled by Player");
            }
            else
            {
                FacebookButton.SetActive(false);
                AddFriendsButton.SetActive(true);
                FeedButton.SetActive(true);
                FacebookLogoutButton.SetActive(true);

                // Lays out the grid again so the buttons just shown and hidden leave no gaps.
                ButtonGrid.Reposition();

                // Logs the connection with the player's Facebook user id as the label.
                _gameManager.Analytics.LogEvent("Connect to facebook", "Connect to facebook", FB.UserId, 1);
            }
        }

        protected void AddFriendsClicked( GameObject go)
        {   
            FB.AppRequest("I'm playing in Ocean Is Home: Island Survival, check this out!", null, null, null, null, 50, string.Empty, "Play Ocean Is Home: Island Survival with me", AddFriendsCallback);
        }

        protected void AddFriendsCallback(FBResult result)
        {
            string txt = null;
            Texture2D tex = null;

            // Checks the error first, then the text, then the texture; the add-friends event is
            // logged only when the result carries text or a texture.
            if (!string.IsNullOrEmpty(result.Error))
            {
                txt = "Error Response:\n" + result.Error;
            }
            else if (!string.IsNullOrEmpty(result.Text))
            {
                txt = "Success Response:\n" + result.Text;
                _gameManager.Analytics.LogEvent("Add friends", "Add friends", "Add friends", 1);
            }
            else if (result.Texture != null)
            {
                tex = result.Texture;
                txt = ("Success Response: texture\n");
                _gameManager.Analytics.LogEvent("Add friends", "Add friends", "Add friends", 1);
            }
            else
            {
                txt = ("Empty Response\n");
            }
        }

        void ShareProgressClicked( GameObject go)
        {
            // Posts only while a session is open; the post text comes from localization.
            if (FB.IsLoggedIn)
            {
                FB.Feed(FB.UserId, "https://play.google.com/store/apps/details?id=com.renvidex.oceanishome", Localization.Get("I_survive_on_island"));
                _gameManager.Analytics.LogEvent("Feed", "Feed", "Feed", 1);
            }
        }


        private void AchievementsClicked(GameObject go)
        {
            _gameManager.Achievements.ShowUi();
        }

        private void RatingsClicked(GameObject go)
        {
            _gameManager.Ratings.ShowUi();
        }
    }
}
