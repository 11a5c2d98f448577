/*
 * Drives a fish that swims in straight legs while busy and is parked at the world origin
 * otherwise. Each leg heads in a random horizontal direction for 5 to 10 units, shortened by
 * walls. The fish moves by interpolating over range divided by speed seconds. While busy, it also
 * updates its squared distance to the fishing rod's last in-water position. Damage from Hit lowers
 * its hit points; below zero, the fish turns into a one-item SeaBream world item and stops
 * updating.
 */
using System;
using Assets.Scripts.Controllers.CraftResources;
using Assets.Scripts.Models;
using Assets.Scripts.Models.Items;
using Assets.Scripts.Models.Items.Food;
using Assets.Scripts.Models.MultiplayerWorld;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Controllers.World.Underwater
{
    public class FishController : MonoBehaviour
    {
        private PlayerViewController _pvc;
        private Transform _cachedTransform;

        public bool IsDead { get; set; }
        public bool NeedToBeFree { get; set; }
        public float SqrDistToFishingRod { get; set; }
        
        private bool _isBusy;
        private Vector3 _targetPoint;
        private Vector3 _startPoint;
        private Vector3 _travelDirection;
        private float _travelTime;
        private float _travelTimeFull;
        private float _travelSpeed;
        private float _interPoint;
        private float _travelRange;

        private float _fishHp;
        
        public void Initialize(GameManager gameManager)
        {
            _pvc = gameManager.Player;
            _cachedTransform = transform;
            GetComponent<Animation>().Play();
            // Setting _interPoint to 1 makes the first busy frame plan a new leg immediately.
            _interPoint = 1;
            _travelSpeed = 1.5f;
            _fishHp = 8;
        }

        public bool IsFarFromPlayer()
        {
            // 900 is 30 squared, so this is true when the fish is more than 30 units away.
            return (((_pvc.CachedTransform.position) - _cachedTransform.position).sqrMagnitude > 900f);
        }

        public void SetBusy(bool isBusy)
        {
            _isBusy = isBusy;

        }

      

        public void Hit(ItemBase weapon)
        {
            _fishHp -= weapon.DamagePoints;
            // Death needs hit points strictly below zero. From 8, two hits of 4 leave 0 and the
            // fish lives, and a third hit kills it.
            if (_fishHp < 0 && !IsDead )
            {
                OnDeath();
            }
        }
        
        private void Update()
        {
            if (IsDead)
            {
                return;
            }

            if (_fishHp < 0 && !IsDead)
            {
                OnDeath();
                return;
            }
            
            if (_isBusy)
            {
                if (_interPoint >= 1)
                {
                    RecalculateMovement();
                }
                else
                {
                    _travelTime += Time.deltaTime;
                    // A leg of 6 units at 1.5 units per second lasts 4 seconds. Vector3.Lerp
                    // clamps t to 1, so overshoot, or the infinity that a zero-length leg gives,
                    // still lands exactly on the target.
                    _interPoint = _travelTime / _travelTimeFull;
                    _cachedTransform.position = Vector3.Lerp(_startPoint, _targetPoint, _interPoint);
                }
                RecalculateDistToFishingRod();
            }
            else
            {
                // A fish that is not busy is kept at the world origin.
                _cachedTransform.position = Vector3.zero;
            }

        }

        private void RecalculateDistToFishingRod()
        {
            SqrDistToFishingRod = (_pvc.PlayerAttackController.FishingRod.PrevInWaterPos - _cachedTransform.position).sqrMagnitude;
           
        }
                
        private void RecalculateMovement()
        {
            _startPoint = _cachedTransform.position;
            CalculateTargetPoint(Vector3.zero);

            // A collider within 1.5 units below the target makes the depth unacceptable. The
            // direction is then reversed once, and that second target is taken without rechecking.
            if (!IsAcceptableDepth(_targetPoint))
            {
                CalculateTargetPoint(GetNewDirection(_travelDirection));
            }

            _interPoint = 0f;
            _travelTime = 0;
            _travelTimeFull = _travelRange / _travelSpeed;
            // The fish faces its direction of travel for the whole leg.
            _cachedTransform.forward = _travelDirection;

        }

        private void CalculateTargetPoint(Vector3 direction)
        {
            if (direction == Vector3.zero)
            {
                direction = (new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f))).normalized;
            }
            _travelDirection = direction;
            Ray ray = new Ray(_startPoint, direction);
            // The range is a float between 5 and 10. A wall in the way shortens the leg so it
            // stops 0.2 units short of the hit point, or to nothing when the wall is nearer.
            _travelRange = Random.Range(5, 10f);

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, _travelRange))
            {
                _travelRange = Mathf.Max(0f, (hit.point - _startPoint).magnitude - 0.2f);
            }

            _targetPoint = _startPoint + direction * _travelRange;

        }

        private bool IsAcceptableDepth(Vector3 pos)
        {
            Ray ray = new Ray(pos, Vector3.down);
            RaycastHit hit;
            if (Physics.Raycast(ray,out hit, 1.5f))
            {
                return false;
            }
            return true;
        }


        private Vector3 GetNewDirection(Vector3 currDir)
        {
            // Only the horizontal parts are negated. Since y stays 0, the reversed direction keeps
            // unit length.
            currDir.x = -currDir.x;
            currDir.z = -currDir.z;
            return currDir;
        }

        private void OnDeath()
        {
            GetComponent<Animation>().Stop();
            Vector3 rot = _cachedTransform.localEulerAngles;
            rot.z = 90;
            // Rolls the body 90 degrees on z. Because Update returns early once IsDead is set, the
            // fish stays where it died.
            _cachedTransform.localEulerAngles = rot;
            WorldItem wi = gameObject.AddComponent<WorldItem>();
            SeaBream seaBream = new SeaBream();
            wi.ItemType = seaBream.Name;
            wi.Amount = 1;
            wi.LocalizationName = seaBream.LocalizedName;

            WorldObjectsPool.AddWorldItem(wi, -1);
            IsDead = true;
        }
    }
}
