/*
 * Drives a rod the player holds: it shows or hides the rod, draws a line from the rod tip
 * downward, and catches the spawn controller's NearFish on a pull. Initialize must run first,
 * because it caches the animator and builds the line renderer that Activate and LateUpdate use
 * without null checks. Each LateUpdate with the rod shown draws the line to the last water point.
 * It passes NearFish's squared distance to the HUD fishing widget. A 3-unit downward raycast
 * decides whether the widget shows, and the raycast pauses for 2 seconds whenever no water is hit.
 * Pull marks a close fish dead, and a coroutine holds it at the line end for about a second before
 * freeing it and adding one sea bream to the inventory.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Controllers;
using Assets.Scripts.Controllers.World;
using Assets.Scripts.Controllers.World.Underwater;
using Assets.Scripts.UI;
using Assets.Scripts.UI.HUD;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Food;

namespace Assets.Scripts.Models
{
    public class FishingRodController : MonoBehaviour
    {
        public GameObject RootObject;
        public GameObject FishingRodEnd;

        private Animator _animator;
        private GameManager _gameManager;
        private Transform _fishingRodEnd;
        private LineRenderer _rope;
        /// <summary>
        /// Seconds left before the next downward raycast; a cast happens only when this is at or
        /// below zero, and it counts down only while the rod is shown.
        /// </summary>
        private float _refreshTimer;

        /// <summary>
        /// Vector3.zero means unset, and LateUpdate swaps it for a point 3 units below the tip.
        /// ReleaseFish reads it through the player's FishingRod to pin a caught fish.
        /// </summary>
        public Vector3 PrevInWaterPos { get; set; }

        public void Initialize(GameManager gameManager)
        {
            _gameManager = gameManager;
            _animator = GetComponent<Animator>();
            RootObject.SetActive(false);
            _fishingRodEnd = FishingRodEnd.transform;
            PrevInWaterPos = Vector3.zero;
            PrepareLine();
        }

        public void Activate(bool enable)
        {
            if (enable)
            {
                RootObject.SetActive(true);
                SetAnimTrigger("Show");
                _rope.enabled = true;
            }
            else
            {
                RootObject.SetActive(false);
                _rope.enabled = false;
                // Reset to zero so the next activation starts the line under the tip instead of at
                // a stale water point.
                PrevInWaterPos = Vector3.zero;
            }
        }

        public void Pull()
        {
            SetAnimTrigger("Pull");
            
            // The threshold is on squared distance, so 2 means the fish is within about 1.41 units
            // of the rod.
            if (_gameManager.FishSpawnController.NearFish != null &&
                _gameManager.FishSpawnController.NearFish.SqrDistToFishingRod < 2f)
            {
                _gameManager.FishSpawnController.NearFish.IsDead = true;
                StartCoroutine(ReleaseFish(_gameManager.FishSpawnController.NearFish));
                // NearFish is cleared only after StartCoroutine, which runs ReleaseFish up to its
                // first yield at once, so the coroutine's first line still finds the fish here.
                _gameManager.FishSpawnController.NearFish = null;
            }
        }

        private IEnumerator ReleaseFish(FishController fish)
        {
            // Read from NearFish rather than from the parameter, which works because this runs
            // inside StartCoroutine before Pull clears NearFish.
            var fishTransf = _gameManager.FishSpawnController.NearFish.transform;
            fishTransf.localEulerAngles = new Vector3(-90, 0, 0);

            var timerTemp = 1f;
            // Roughly one second of frames: each frame the fish is moved to the current
            // PrevInWaterPos, so it follows the line end while the rod moves.
            while (timerTemp > 0)
            {
                fishTransf.position = _gameManager.Player.PlayerAttackController.FishingRod.PrevInWaterPos;
                timerTemp -= Time.deltaTime;

                yield return new WaitForEndOfFrame();
            }

            // After the hold the fish is flagged for release, unparented, moved to the origin and
            // given a zero rotation.
            fish.IsDead = true;
            fish.NeedToBeFree = true;
            fishTransf.parent = null;
            fishTransf.position = Vector3.zero;
            fishTransf.localEulerAngles = new Vector3(0, 0, 0);

            // Every catch yields one SeaBream, whatever fish was caught.
            _gameManager.Player.Inventory.Add(new ItemHolder(new SeaBream(), 1));
        }

        private void SetAnimTrigger(string triggerName)
        {
            // All three triggers are cleared first so that a trigger set earlier cannot fire after
            // the new one; only triggerName stays set.
            _animator.ResetTrigger("Show");
            _animator.ResetTrigger("Idle");
            _animator.ResetTrigger("Pull");

            _animator.SetTrigger(triggerName);
        }

        private void LateUpdate()
        {
            if (RootObject.activeSelf)
            {
                // On the first shown frame there is no earlier point yet, so the line starts
                // straight down 3 units.
                if (PrevInWaterPos == Vector3.zero)
                {
                    PrevInWaterPos = _fishingRodEnd.position + Vector3.down * 3f;
                }

                _rope.SetPosition(0, _fishingRodEnd.position);
                _rope.SetPosition(1, PrevInWaterPos);
                // The line uses last frame's point, then the point resets to 3 units under the
                // tip. If the raycast below hits water, hit.point replaces it. For example, with
                // the tip at y 5 and no water, the line ends at y 2.
                PrevInWaterPos = _fishingRodEnd.position + Vector3.down * 3f;

                UpdateNearFish();

                if (_refreshTimer <= 0)
                {
                    var ray = new Ray(_fishingRodEnd.position, Vector3.down);
                    
                    RaycastHit hit;
                    // The 3-unit reach matches the length the line hangs when idle.
                    if (Physics.Raycast(ray, out hit, 3f))
                    {
                        // The widget shows only when the hit collider carries a
                        // WaterVolumeController and the player is above water. Any other hit, or
                        // no hit, hides it and waits 2 seconds before casting again.
                        if (hit.collider.GetComponent<WaterVolumeController>() != null &&
                            !_gameManager.Player.IsUnderWater)
                        {
                            _gameManager.Player.Interface.MainHud.FishingWidget.SetWidgetActive(true);
                            PrevInWaterPos = hit.point;
                        }
                        else
                        {
                            _gameManager.Player.Interface.MainHud.FishingWidget.SetWidgetActive(false);
                            _refreshTimer = 2f;
                        }
                    }
                    else
                    {
                        _gameManager.Player.Interface.MainHud.FishingWidget.SetWidgetActive(false);
                        _refreshTimer = 2f;
                    }
                }
                else
                {
                    _refreshTimer -= Time.deltaTime;
                }
            }
        }

        private void UpdateNearFish()
        {
            var fishingWidget = _gameManager.Player.Interface.MainHud.FishingWidget;
            if (_gameManager.FishSpawnController.NearFish != null)
            {
                // Dividing by 9, which is 3 squared, scales by the line length: a fish 1.5 units
                // away gives 2.25 / 9 = 0.25, and one 3 units away gives 1.
                fishingWidget.SetSpritePos(_gameManager.FishSpawnController.NearFish.SqrDistToFishingRod / 9f);
            }
            else
            {
                // -1 lies outside the 0-and-up range the distance branch produces.
                fishingWidget.SetSpritePos(-1f);
            }
        }

        private void PrepareLine()
        {
            // The line lives on its own root GameObject, not under the rod, so it does not follow
            // the rod's hierarchy and is destroyed separately in OnDestroy.
            var myLine = new GameObject();
            myLine.transform.position = Vector3.zero;
            myLine.AddComponent<LineRenderer>();

            _rope = myLine.GetComponent<LineRenderer>();
            _rope.material = new Material(Shader.Find("Particles/Additive"));
            var color = new Color(0.3f, 0.3f, 0.3f, 0.5f);
            _rope.SetColors(color, color);
            _rope.SetWidth(0.025f, 0.025f);
        }

        private void OnDestroy()
        {
            if (_rope != null)
            {
                // Needed because the line's GameObject is not a child and would outlive the rod.
                Destroy(_rope.gameObject);
            }
        }
    }
}
