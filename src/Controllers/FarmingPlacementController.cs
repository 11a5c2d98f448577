/*
 * Drives a placement preview for farm objects. Every tenth of a second it raycasts from the screen
 * centre and snaps the hit to a grid. It then checks the terrain under the footprint, moves the
 * preview there and tints it red or green. IsReady reports whether the last check passed, and
 * FixCurrentHeight can pin the height to the last good position so later checks keep that level.
 */
using System.Collections.Generic;
using Assets.Scripts.Models;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class FarmingPlacementController : MonoBehaviour
    {
        public float ObjectHeight;
        public List<Renderer> ChangeColorList;

        private PlayerViewController _player;
        private Transform _cachedTransform;

        private bool _isInitialized;
        private bool _lockedColor;
        private BoxCollider _mainCollider;
        private Vector3 _lastCalcPos;

        public bool IsReady { get; set; }
        public bool IsHeightFixed { get; set; }
        public float FixedHeight { get; set; }

        /// <summary>
        /// The first check runs 0.2 seconds after Init, later ones every 0.1 seconds.
        /// </summary>
        private float _raycastTimer = 0.2f;

        public void Init(PlayerViewController player)
        {
            _cachedTransform = transform;
            _player = player;
            _mainCollider = GetComponent<BoxCollider>();
            IsHeightFixed = false;
            _isInitialized = true;
        }

        /// <summary>
        /// Pinning succeeds only if a check passes right now; unpinning always happens.
        /// </summary>
        public void FixCurrentHeight()
        {
            if (!IsHeightFixed)
            {
                if (CanPlace())
                {
                    FixedHeight = _lastCalcPos.y;
                    IsHeightFixed = true;
                }
            }
            else IsHeightFixed = false;
        }

        private void Update()
        {
            if (!_isInitialized) return;

            _raycastTimer -= Time.deltaTime;
            if (_raycastTimer <= 0)
            {
                if (CanPlace())
                {
                    UpdateLockedColor(false);
                }
                else
                {
                    UpdateLockedColor(true);
                }
                _raycastTimer = 0.1f;
            }
        }

        private void UpdateLockedColor(bool locked)
        {
            if (_lockedColor != locked)
            {
                _lockedColor = locked;
                foreach (var ch in ChangeColorList)
                {
                    // The tint goes to the shared material, so every renderer using that material
                    // changes too; alpha is kept.
                    var a = ch.sharedMaterial.color.a;
                    if (_lockedColor)
                    {
                        ch.sharedMaterial.color = new Color(0.8f, 0.1f, 0, a);
                    }
                    else
                    {
                        ch.sharedMaterial.color = new Color(0, 0.8f, 0.1f, a);
                    }
                }
            }
        }

        private bool CanPlace()
        {
            // The preview's own collider is turned off so the ray does not hit the preview itself.
            _mainCollider.enabled = false;
            IsReady = false;
            var ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit, 12f))
            {
                var detailSize = 1f;
                var heightSize = 0.2f;
                var yAddLevel = 0f;

                if (IsHeightFixed) yAddLevel = FixedHeight;
                else yAddLevel = hit.point.y - hit.point.y % heightSize;

                // Subtracting the remainder snaps x and z to whole units and y to 0.2 steps,
                // toward zero: a hit at (5.7, 3.35, -2.4) gives (5, about 3.2, -2).
                var calcPos = new Vector3(hit.point.x - (hit.point.x % detailSize),
                    yAddLevel,
                    hit.point.z - (hit.point.z % detailSize));

                // The four samples are the corners of a 4 by 4 square around the snapped point.
                // Any corner whose terrain height is more than ObjectHeight from the chosen level
                // rejects the spot and leaves the preview where it was.
                var groundHeight = Terrain.activeTerrain.SampleHeight(new Vector3(calcPos.x - 2, calcPos.y, calcPos.z - 2));
                if (Mathf.Abs(groundHeight - yAddLevel) > ObjectHeight) return false;

                groundHeight = Terrain.activeTerrain.SampleHeight(new Vector3(calcPos.x + 2, calcPos.y, calcPos.z - 2));
                if (Mathf.Abs(groundHeight - yAddLevel) > ObjectHeight) return false;

                groundHeight = Terrain.activeTerrain.SampleHeight(new Vector3(calcPos.x + 2, calcPos.y, calcPos.z + 2));
                if (Mathf.Abs(groundHeight - yAddLevel) > ObjectHeight) return false;

                groundHeight = Terrain.activeTerrain.SampleHeight(new Vector3(calcPos.x - 2, calcPos.y, calcPos.z + 2));
                if (Mathf.Abs(groundHeight - yAddLevel) > ObjectHeight) return false;

                _lastCalcPos = calcPos;
                _cachedTransform.position = calcPos;
                _cachedTransform.localRotation = Quaternion.identity;
                _cachedTransform.up = Vector3.up;
                IsReady = true;
                return true;
            }

            IsReady = false;
            return false;
        }
    }
}
