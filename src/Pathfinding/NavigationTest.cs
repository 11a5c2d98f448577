using UnityEngine;

namespace Assets.Scripts.Pathfinding
{
    /// <summary>
    /// Sends this object to a fixed world point once at start.
    /// </summary>
    public class NavigationTest : MonoBehaviour
    {
        private AStarAdHocSimpleMovement navMover;

        // Use this for initialization
        void Start()
        {
            // Needs an AStarAdHocSimpleMovement on the same GameObject, or the next line throws.
            navMover = GetComponent<AStarAdHocSimpleMovement>();
            navMover.SetNewTargetPosition(new Vector3(-615.3448f,39f, 125f),true);
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
