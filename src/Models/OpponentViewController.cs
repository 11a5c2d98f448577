/*
 * Drives a remote player's avatar from network updates. SetPlayerInformation and
 * SetPlayerAnimation only record the latest pose and the wanted animation. Update applies them
 * each frame, setting the transform and playing the clip when the wanted animation differs from
 * the current one. Animation types arrive as integers and are mapped to clip names through a table
 * built in Init, which SetPlayerAnimation calls itself if the table is still missing.
 */
using Assets.Scripts.Controllers;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class OpponentViewController : MonoBehaviour
    {
        public Animation CharacterAnimation;
        private Dictionary<string, PlayerAnimationType> _animationLinks;
        private int _currentAnimation;
        private int _neededAnimation;
        private string _neededAnimationKey;

        private Transform _cachedTransform;
        private Vector3 _currentPosition;
        private Quaternion _currentRotation;

        void Awake()
        {
            _cachedTransform = transform;
            _currentPosition = Vector3.zero;
            _currentRotation = Quaternion.identity;
        }

        public void Init()
        {
            Debug.LogError("Opponent init");
            _animationLinks = new Dictionary<string, PlayerAnimationType>();
            _animationLinks["idle"] = PlayerAnimationType.Idle;
            _animationLinks["walk1"] = PlayerAnimationType.Walk;
            _animationLinks["run"] = PlayerAnimationType.Run;
            _animationLinks["attack1"] = PlayerAnimationType.MeleeAttack;
            _animationLinks["jump"] = PlayerAnimationType.Jump;
            _animationLinks["attack2"] = PlayerAnimationType.BowAttack;
            _currentAnimation = (int)PlayerAnimationType.Idle;
        }

        public void SetPlayerInformation(float posX, float posY, float posZ, float rotX, float rotY, float rotZ)
        {
            _currentPosition = new Vector3(posX, posY, posZ);
            _currentRotation = Quaternion.Euler(rotX, rotY, rotZ); ;
        }

        /// <summary>
        /// Looks up the clip by value in _animationLinks, so the Run type selects "run". A type
        /// with no clip, or one equal to the animation already playing, leaves the pending request
        /// unchanged.
        /// </summary>
        public void SetPlayerAnimation(int animationType)
        {
            if (_currentAnimation == animationType)
            {
                return;
            }
            if (_animationLinks == null)
            {
                Init();
            }
            foreach (var keyValuePair in _animationLinks)
            {
                if (keyValuePair.Value == (PlayerAnimationType)animationType)
                {
                    _neededAnimationKey = keyValuePair.Key;
                    _neededAnimation = animationType;
                    return;
                }
            }
        }

        public void SetPlayerAction(int actionType, int targetObjectId)
        {
           
        }

        private void Update()
        {
            // Position and rotation are set directly every frame, so the avatar jumps to each
            // received pose without smoothing.
            _cachedTransform.position = _currentPosition;
            _cachedTransform.rotation = _currentRotation;
            if (_currentAnimation != _neededAnimation)
            {
                // _currentAnimation changes only here, after Play, so each requested clip is
                // started once rather than every frame.
                CharacterAnimation.Play(_neededAnimationKey);
                _currentAnimation = _neededAnimation;

            }
        }
    }
}
