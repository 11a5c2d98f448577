using UnityEngine;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// Holds the parts of an NGUI button that code changes: the hold-progress fill, the
    /// background and icon sprites, the caption, and a message string that tells list buttons
    /// made from one prefab apart. Clicks reach the button's UIEventListener, not this class.
    /// </summary>
    public class ButtonController : MonoBehaviour
    {
        /// <summary>
        /// Filled by the hold time of the use button.
        /// </summary>
        public UISprite FillSprite;

        /// <summary>
        /// Tinted to show a mode, e.g. auto-aim on or off.
        /// </summary>
        public UISprite BackgroundSprite;

        /// <summary>
        /// Sprite name and colour set per state, e.g. the item to pick up or the headlights.
        /// </summary>
        public UISprite IconSprite;

        public UILabel Label;

        /// <summary>
        /// Key that a shared click handler reads to know which button was clicked.
        /// </summary>
        public string ButtonMessage;
    }
}
