/*
 * Shows the game's recorded errors one at a time, reading GameManager.GameErrors on every refresh.
 * Next and previous step a zero-based index with wraparound, and RefreshErrorInfo writes the
 * count, the one-based position, the entry's Condition and its StackTrace into the labels.
 */
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;

namespace Assets.Scripts.UI.Menu
{


    public class UiIngameErrorsView : UIView {

	    public GameObject CloseWindowButton;
        public GameObject NextErrorButton;
        public GameObject PrevErrorButton;
        public UILabel ErrorsCount;
        public UILabel CurrentError;
        public UILabel CurrentErrorType;
        public UILabel CurrentErrorDescription;

        /// <summary>
        /// Zero-based position in GameManager.GameErrors; it is shown to the player as this value
        /// plus one.
        /// </summary>
        private int _currentErrorId;


        public override void Init( Controllers.GameManager gameManager) {
            base.Init (gameManager);

            UIEventListener.Get(NextErrorButton).onClick += OnNextErrorClicked;
            UIEventListener.Get(PrevErrorButton).onClick += OnPrevErrorClicked;
            UIEventListener.Get(CloseWindowButton).onClick += OnCloseClicked;

            _currentErrorId = 0;

            RefreshErrorInfo();
            }

        /// <summary>
        /// Wraps past the end back to 0; with three errors the index runs 0, 1, 2, 0. When the list
        /// is empty the click does nothing.
        /// </summary>
        private void OnNextErrorClicked(GameObject go)
        {
            if (GameManager.GameErrors.Count > 0)
            {
                _currentErrorId++;
                if (_currentErrorId >= GameManager.GameErrors.Count)
                {
                    _currentErrorId = 0;
                }

                RefreshErrorInfo();
            }
        }

        /// <summary>
        /// Wraps below zero to the last entry; with three errors the index runs 0, 2, 1, 0.
        /// </summary>
        private void OnPrevErrorClicked(GameObject go)
        {
            if (GameManager.GameErrors.Count > 0)
            {
                _currentErrorId--;
                if (_currentErrorId < 0)
                {
                    _currentErrorId = GameManager.GameErrors.Count - 1;
                }
                
                RefreshErrorInfo();
            }
        }

        /// <summary>
        /// When the list is empty, every label except the count is cleared and the count shows the
        /// localized no_errors text instead of a number.
        /// </summary>
        private void RefreshErrorInfo()
        {
            if (GameManager.GameErrors.Count > 0)
            {
                ErrorsCount.text = Localization.Get("errors_count") + ": " + GameManager.GameErrors.Count;
                CurrentError.text = Localization.Get("current_error") + ": " + (_currentErrorId + 1);
                CurrentErrorType.text = GameManager.GameErrors[_currentErrorId].Condition;
                CurrentErrorDescription.text = GameManager.GameErrors[_currentErrorId].StackTrace;
            }
            else
            {
                ErrorsCount.text = Localization.Get("no_errors");
                CurrentError.text = string.Empty;
                CurrentErrorType.text = string.Empty;
                CurrentErrorDescription.text = string.Empty;
            }
        }

        private void OnCloseClicked( GameObject go ) {
            Hide();
        }
    }
}
