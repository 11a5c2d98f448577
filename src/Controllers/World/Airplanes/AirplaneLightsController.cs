/*
 * Drives up to three light groups on an airplane, any of which may be null. SetMode switches the
 * day group on and the night groups on or off. Each frame Update advances the blinking of the day
 * group, plus the night groups only in night mode.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Airplanes
{
    public class AirplaneLightsController : MonoBehaviour
    {
        public AirplaneLightGroupController DayLights;

        public AirplaneLightGroupController NightLights;

        public AirplaneLightGroupController NightLights2;

        private bool _nightMode = false;

        /// <summary>
        /// The day lights are switched on in both modes. The night groups follow the flag, so in
        /// day mode they are turned off and then left alone by Update.
        /// </summary>
        public void SetMode(bool night)
        {
            _nightMode = night;

            if (DayLights != null)
                DayLights.ActivateGroup(true);
            if (NightLights != null)
                NightLights.ActivateGroup(_nightMode);
            if (NightLights2 != null)
                NightLights2.ActivateGroup(_nightMode);
        }

        void Update()
        {
            float deltaTime = Time.deltaTime;
            if (_nightMode)
            {
                if (DayLights != null)
                    DayLights.UpdateGroup(deltaTime);
                if (NightLights != null)
                    NightLights.UpdateGroup(deltaTime);
                if (NightLights2 != null)
                    NightLights2.UpdateGroup(deltaTime);
            }
            else
            {
                if (DayLights != null)
                    DayLights.UpdateGroup(deltaTime);
            }
        }
    }
}
