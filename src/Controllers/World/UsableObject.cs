/*
 * Generic interactive object that the player can use unless Locked is set. MainGameObject is set
 * to its own game object in Awake.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using Assets.Scripts.Models.Items;
using UnityEngine;

namespace Assets.Scripts.Controllers.World
{
    public class UsableObject : MonoBehaviour, IBaseInteractive
    {
        public bool OneTimeUse
        {
            get;
            set;
        }

        public GameObject MainGameObject
        {
            get;
            set;
        }

        public int GlobalId
        {
            get;
            set;
        }

        public bool Locked;

        private void Awake()
        {
            MainGameObject = gameObject;
        }

        private void StartAction()
        {

        }

        public bool Use(PlayerViewController pvc = null )
        {
            // A locked object refuses use by returning false. Otherwise it runs StartAction and
            // reports success.
            if (!Locked)
            {
                StartAction();
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool IsUsing()
        {
            // Reports the object as in use at all times, whatever its state.
            return true;
        }
    }

}
