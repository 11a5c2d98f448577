/*
 * Lets one object act for another interactive object: Use and IsUsing fetch the IBaseInteractive
 * component from MainInteractiveObject on every call and return its result, while MainGameObject
 * reads and writes that same field.
 */
using Assets.Scripts.Models;
using Assets.Scripts.Models.Interactive;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
    public class BaseInteractiveReference : MonoBehaviour, IBaseInteractive
    {
        public GameObject MainInteractiveObject;

        public GameObject MainGameObject
        {
            get { return MainInteractiveObject; }
            set { MainInteractiveObject = value; }
        }
        public bool OneTimeUse { get; set; }
        public int GlobalId { get; set; }

        public bool Use(PlayerViewController pvc)
        {
            var interactiveObject = MainInteractiveObject.GetComponent<IBaseInteractive>();
            if (interactiveObject != null)
            {
                // The player controller is not passed on; the target's Use receives null.
                return interactiveObject.Use(null);
            }
            // When the target has no IBaseInteractive component, both methods log an error and
            // return false.
            Debug.LogError("Main interactive object not found");
            return false;
        }

        public bool IsUsing()
        {
            var interactiveObject = MainInteractiveObject.GetComponent<IBaseInteractive>();
            if (interactiveObject != null)
            {
                return interactiveObject.IsUsing();
            }
            Debug.LogError("Main interactive object not found");
            return false;
        }
    }
}
