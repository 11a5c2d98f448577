/*
 * Opens and closes a door by playing the Door_Open or Door_Close animation in turn, tracked by
 * _isOpened. It reports itself as single use, and IsUsing is always false.
 */
using UnityEngine;

namespace Assets.Scripts.Controllers.Mechanics
{
    public class RotatedDoor : MonoBehaviour, Models.Interactive.IBaseInteractive
    {
        public GameObject MainGameObject{ get; set; }

        public int GlobalId { get; set; }

        public bool OneTimeUse { get; set; }

        private Animation _animation;

        private bool _isOpened;

        void Awake()
        {
            MainGameObject = gameObject;
            OneTimeUse = true;
        }

        public bool Use(Models.PlayerViewController pvc = null)
        {
            // The Animation component is looked up on first use and then cached.
            if (_animation == null)
            {
                _animation = GetComponent<Animation>();
            }
            if (!_isOpened)
            {
                _animation.Play("Door_Open");
                _isOpened = true;
            }
            else
            {
                _animation.Play("Door_Close");
                _isOpened = false;
            }
            return true;
        }

        public bool IsUsing()
        {
            return false;
        }
    }
}
