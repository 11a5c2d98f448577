using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    /// <summary>
    /// The preview of a ground-placement item (camp fire, bed...). The player parents it to
    /// DropObjectSpawnPlace, and the real object is created at the preview's position and
    /// rotation, so the preview stays on the spawn place and upright, turned only with the
    /// player's heading.
    /// </summary>
    public class GroundPlacementItemController : MonoBehaviour
    {
        private PlayerViewController _player;
        private Transform _cachedTransform;
        private bool _isInitialized;

        public void Init(PlayerViewController player)
        {
            _cachedTransform = transform;
            _player = player;
            _isInitialized = true;
        }

        /// <summary>
        /// A spawn place that tilts with the camera would tilt a placed object too, so only its
        /// yaw is kept.
        /// </summary>
        private void Update()
        {
            if (!_isInitialized) return;

            var spawnPlace = _player.DropObjectSpawnPlace.transform;
            _cachedTransform.position = spawnPlace.position;
            _cachedTransform.rotation = Quaternion.Euler(0f, spawnPlace.eulerAngles.y, 0f);
        }
    }
}
