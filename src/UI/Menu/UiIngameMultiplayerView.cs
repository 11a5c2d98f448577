/*
 * Shows the in-game multiplayer menu, whose buttons depend on whether the game is online.
 * RefreshStatus runs from Init and from every Show, switching between disconnect when online and
 * start-server or connect when offline. The IP label appears only when this game is the host. The
 * connect-to-server panel is made on first use and reused afterwards.
 */
using UnityEngine;

namespace Assets.Scripts.UI.Menu
{


    public class UiIngameMultiplayerView : UIView {
	    public UIGrid ButtonsGrid;
        public GameObject CloseWindowButton;
        public GameObject StartLocalServerButton;
        public GameObject ConnectToServerButton;
        public GameObject DisconnectButton;

        public UILabel MyIpAdressLabel;

        public GameObject ConnectToServerPanelPrefab;
        /// <summary>
        /// Created lazily by ConnectToServerClicked and kept, so later clicks reuse the same panel.
        /// </summary>
        private UiEnterServerIpPanel _connectToServerPanel;

        public override void Init( Controllers.GameManager gameManager) {
            base.Init (gameManager);

            Hideable = true;

            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;

            RefreshStatus();
	    }

        private void RefreshStatus()
        { 
            // Hidden first so it stays off unless the host branch below turns it on.
            MyIpAdressLabel.gameObject.SetActive(false);
            if (GameManager.MainMultiplayerController.IsOnline())
            {
                if (GameManager.MainMultiplayerController.MpState == Assets.Scripts.Controllers.Multiplayer.MultiplayerControllerState.Host)
                {
                    MyIpAdressLabel.gameObject.SetActive(true);
                    MyIpAdressLabel.text = "My IP Adress is: " + GameManager.MainMultiplayerController.GetMyIpAdress();
                }

                DisconnectButton.SetActive(true);
                StartLocalServerButton.SetActive(false);
                ConnectToServerButton.SetActive(false);
                // Removing before adding keeps exactly one handler attached, since RefreshStatus
                // runs on every Show.
                UIEventListener.Get(DisconnectButton).onClick -= Disconnect;
                UIEventListener.Get(DisconnectButton).onClick += Disconnect;
            }
            else
            {
                DisconnectButton.SetActive(false);
                StartLocalServerButton.SetActive(true);
                ConnectToServerButton.SetActive(true);
                UIEventListener.Get(StartLocalServerButton).onClick -= StartLocalServerClicked;
                UIEventListener.Get(StartLocalServerButton).onClick += StartLocalServerClicked;
                UIEventListener.Get(ConnectToServerButton).onClick -= ConnectToServerClicked;
                UIEventListener.Get(ConnectToServerButton).onClick += ConnectToServerClicked;
            }

            ButtonsGrid.Reposition();
        }

        private void Disconnect(GameObject go)
        {
            GameManager.MainMultiplayerController.Disconnect();
            Hide();
        }

        private void OnInviteClicked(GameObject go)
        {
        }

        private void ShowInvitesClicked(GameObject go)
        {
        }

        private void OnCloseClicked( GameObject go ) {
            Hide();
        }

        private void StartLocalServerClicked(GameObject go)
        {
            GameManager.MainMultiplayerController.StartServer();
            Hide();
        }

        private void ConnectToServerClicked(GameObject go)
        {
            // ShowView returns a UIView, which is cast to the panel type; the panel is initialised
            // only on first creation.
            if (_connectToServerPanel == null)
            {
                _connectToServerPanel = GameManager.DisplayManager.ShowView(ConnectToServerPanelPrefab) as UiEnterServerIpPanel;
                _connectToServerPanel.Init(GameManager);
            }

            _connectToServerPanel.Show();
            Hide();
        }

        /// <summary>
        /// Refreshes before showing, so the buttons match the connection state at the moment the
        /// menu opens.
        /// </summary>
        public override bool Show()
        {
            RefreshStatus();
            return base.Show();
        }
    }
}
