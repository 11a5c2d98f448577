/*
 * Forwards the reload-finished animation event from this object to its player controller.
 */
using UnityEngine;

namespace Assets.Scripts.Models
{
    public class AnimationEventResender : MonoBehaviour
    {
        public PlayerViewController Pvc;

        public void OnReloadFinished()
        {
            Pvc.ReloadActionFinished();
        }
    }
}
