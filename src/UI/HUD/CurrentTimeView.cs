/*
 * Shows the world clock's hours and minutes every frame as a zero-padded "HH : MM" label.
 */
using Assets.Scripts.Controllers.World;
using UnityEngine;

namespace Assets.Scripts.UI.HUD
{
    public class CurrentTimeView : MonoBehaviour
    {
        public UILabel TimeLabel;

        private WorldController _worldController;

        void Start()
        {
            // Looks up the WorldController once at start, on the GameObject named "GameManager".
            _worldController = GameObject.Find("GameManager").GetComponent<WorldController>();
        }

        void Update()
        {

            if (_worldController)
            {
                // Hours 7 and minutes 5 give "07 : 05".
                TimeLabel.text = (_worldController.Hours > 9 ? _worldController.Hours.ToString() : "0" + _worldController.Hours.ToString()) + " : " + (_worldController.Minutes > 9 ? _worldController.Minutes.ToString() : "0" + _worldController.Minutes.ToString());
            }
        }
    }
}
