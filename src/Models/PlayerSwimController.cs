/*
 * Each frame, casts a ray 8 units straight down from the player camera and puts the move
 * controller into water mode when the collider it hits carries a WaterVolumeController, or takes
 * it out of water mode when it does not.
 */
using Assets.Scripts.Controllers.World;
using UnityEngine;


namespace Assets.Scripts.Models
{
    public class PlayerSwimController : MonoBehaviour
    {
        PlayerViewController _pvc;
        bool _initialized;

        public PlayerSwimController()
        {
        }

        public void Initialize(PlayerViewController pvc)
        {
            _pvc = pvc;
            _initialized = true;
        }

        void Update()
        {
            // Update does nothing until Initialize has supplied the view controller.
            if (!_initialized) return;

            Ray ray = new Ray(_pvc.PlayerCamera.transform.position, Vector3.down);


            Debug.DrawRay(_pvc.PlayerCamera.transform.position, Vector3.down, Color.magenta, 0.5f);

            RaycastHit hit;
            // When the ray hits nothing, InWaterMode keeps its last value.
            if (Physics.Raycast(ray, out hit, 8f))
            {
                Debug.LogWarning(hit.collider.gameObject.name);
                WaterVolumeController waterVolumeController = hit.collider.gameObject.GetComponent<WaterVolumeController>();
                if (waterVolumeController != null)
                {
                    _pvc.MoveController.InWaterMode = true;
                }
                else
                {
                    _pvc.MoveController.InWaterMode = false;
                }
            }
        }
    }
}
