/*
 * Lets the player type a server address with on-screen buttons and connect to it as a client. Each
 * digit button adds a character to a string that the label mirrors, and the clear button removes
 * the last character. Connect passes the string as typed to the multiplayer controller and closes
 * the window.
 */
using System.Collections.Generic;
using Assets.Scripts.Controllers;
using UnityEngine;

namespace Assets.Scripts.UI.Menu
{
    public class UiEnterServerIpPanel : UIView
    {
        public UIGrid ButtonsGrid;
        public GameObject CloseWindowButton;
        public GameObject ClearButton;
        public GameObject ConnectToServerButton;

        public List<GameObject> DigitButtons;
        public UILabel IpAdressLabel;

        private string _currentIpAdress;

        public override void Init(GameManager gameManager)
        {
            base.Init(gameManager);

            Hideable = true;
            
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;
            UIEventListener.Get(ClearButton).onClick += OnClearClicked;
            UIEventListener.Get(ConnectToServerButton).onClick += ConnectToServerClicked;

            foreach (GameObject digitButton in DigitButtons)
            {
                UIEventListener.Get(digitButton).onClick += OnDigitButtonClicked;
            }

            _currentIpAdress = string.Empty;
            IpAdressLabel.text = _currentIpAdress;
            RefreshStatus();
        }

       
        private void RefreshStatus()
        {
            ButtonsGrid.Reposition();
        }

        private void OnDigitButtonClicked(GameObject go)
        {
            // Stops input at 15 characters, the length of the longest dotted address such as
            // 255.255.255.255.
            if (_currentIpAdress.Length == 15)
            {
                return;
            }

            for (int i = 0; i < DigitButtons.Count; i++)
            {
                // A button's position in DigitButtons picks its character: positions 0 to 9 add
                // that digit, position 10 adds a dot, and later positions add nothing. Pressing
                // positions 1, 9, 2 and 10 gives "192.".
                if (DigitButtons[i] == go)
                {
                    if (i < 10)
                    {
                        _currentIpAdress += i;
                    }
                    if (i == 10)
                    {
                        _currentIpAdress += ".";
                    }
                }
            }

            IpAdressLabel.text = _currentIpAdress;
        }

        private void OnClearClicked(GameObject go)
        {
            if (_currentIpAdress.Length > 0)
            {
                // Works as a backspace; an empty address stays unchanged.
                _currentIpAdress = _currentIpAdress.Remove(_currentIpAdress.Length - 1);
            }
            IpAdressLabel.text = _currentIpAdress;
        }

        private void Disconnect(GameObject go)
        {
            GameManager.MainMultiplayerController.Disconnect();
            Hide();
        }

        private void OnCloseClicked(GameObject go)
        {
            Hide();
        }


        private void ConnectToServerClicked(GameObject go)
        {
            GameManager.MainMultiplayerController.StartClient(_currentIpAdress);
            Hide();
        }

        public override bool Show()
        {
            // Lays out the button grid again each time the window is shown.
            RefreshStatus();
            return base.Show();
        }
    }
}
