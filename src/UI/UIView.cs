using Assets.Scripts.Controllers;
using Assets.Scripts.UI.MainMenuControllers;
using UnityEngine;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// Base of the in-game NGUI views. A view made by DisplayManager.ShowView is showing once
    /// Init runs. Show refuses while another showing view holds the same single side slot. Hide
    /// deactivates Root for a hideable view and destroys any other view.
    /// </summary>
    public class UIView : MonoBehaviour
    {
        /// <summary>
        /// The visual content, switched off while the view is hidden.
        /// </summary>
        public GameObject Root;
        /// <summary>
        /// While such a view is open the player cannot move.
        /// </summary>
        public bool LockMovement;

        public bool Hideable { get; set; }
        public bool LeftSideSingle { get; set; }
        public bool RightSideSingle { get; set; }
        public bool CenterSideSingle { get; set; }
        public bool IsShowing { get; protected set; }

        protected GameManager GameManager { get; private set; }

        protected static string WarningDialogPanelPrefabPath
        {
            get { return UiMenuPanel.WarningDialogPanelPrefabPath; }
        }

        public virtual void Init(GameManager gameManager)
        {
            GameManager = gameManager;
            IsShowing = true;
        }

        public virtual bool Show()
        {
            if (!GameManager.DisplayManager.CanShow(this))
            {
                return false;
            }
            Root.SetActive(true);
            IsShowing = true;
            return true;
        }

        public virtual void Hide()
        {
            IsShowing = false;
            if (Hideable)
            {
                Root.SetActive(false);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
