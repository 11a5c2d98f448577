/*
 * Links the player's head to water and vehicle state. The two water calls pass their flag to the
 * player's movement controller and view controller, and the underwater call also switches the
 * underwater effect object. Every frame, Update hides the dummy head while the player is in a car
 * and shows it again afterwards.
 */
using UnityEngine;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Common;
using Assets.Scripts.Models.MultiplayerWorld;
using Assets.Scripts.UI.HUD;

namespace Assets.Scripts.Controllers.World
{
    public class PlayerHeadObject : MonoBehaviour
    {
        public PlayerViewController Player;
        public GameObject UnderWaterEffect;
        public GameObject DummyHeadObj;
        public void UnderWater(bool under)
        {
            UnderWaterEffect.SetActive(under);
            
            Player.MoveController.UnderWaterMode = under;
            Player.SetUnderwaterMode(under);
        }
        public void InWaterMode(bool inWater)
        {
            Player.MoveController.InWaterMode = inWater;
        }

        private void Update()
        {
            // SetActive is only called when the object's state differs from the car state, so
            // frames with no change leave it alone.
            if (Player.InCar && DummyHeadObj.activeSelf)
            {
                DummyHeadObj.SetActive(false);
            }
            if (!Player.InCar && !DummyHeadObj.activeSelf)
            {
                DummyHeadObj.SetActive(true);
            }
        }

    }
}
