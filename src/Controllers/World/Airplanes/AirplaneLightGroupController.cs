/*
 * Blinks a list of GameObjects. Each UpdateGroup call counts down SwitchTime, and at zero every
 * item flips its own active state. ActivateGroup forces all items on or off.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.Controllers.World.Airplanes
{
    public class AirplaneLightGroupController : MonoBehaviour
    {
        public List<GameObject> Lights;

        public float SwitchTime;

        /// <summary>
        /// Starts at 0, so the first UpdateGroup call toggles immediately and then restarts the
        /// countdown.
        /// </summary>
        private float _currentTime;

        public void UpdateGroup(float deltaTime)
        {
            _currentTime -= deltaTime;
            if (_currentTime <= 0)
            {
                _currentTime = SwitchTime;
                foreach (GameObject item in Lights)
                {
                    // Each item flips independently, so items that start in opposite states
                    // alternate. A SwitchTime of 0 or less toggles on every call.
                    item.SetActive(!item.activeSelf);
                }
            }
        }

        public void ActivateGroup(bool enable)
        {
            foreach (GameObject item in Lights)
            {
                item.SetActive(enable);
            }
        }
    }
}
