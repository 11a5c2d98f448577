using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Pathfinding
{
    /// <summary>
    /// Moves its object at Speed along the waypoints of an AStarAdHocPathfinder path, turning it
    /// to face each leg. The pathfinder on the same object is used, or added when missing.
    /// </summary>
    public class AStarAdHocSimpleMovement : MonoBehaviour
    {
        public float Speed = 3f;

        private AStarAdHocPathfinder _pathfinder;
        private ArrayList _waypoints;

        private void Awake()
        {
            _pathfinder = GetComponent<AStarAdHocPathfinder>();
            if (_pathfinder == null)
            {
                _pathfinder = gameObject.AddComponent<AStarAdHocPathfinder>();
            }
            _pathfinder.OnPathFound += OnPathFound;
        }

        /// <summary>
        /// Searches a path from the current position to target. With stopWhileSearching the object
        /// stands still until the new path arrives; otherwise it keeps to its old path meanwhile.
        /// </summary>
        public void SetNewTargetPosition(Vector3 target, bool stopWhileSearching)
        {
            if (stopWhileSearching)
            {
                _waypoints = null;
            }

            _pathfinder.Target = target;
            _pathfinder.Start = transform.position;
            _pathfinder.FindPathToTarget();
        }

        /// <summary>
        /// A found path replaces the current one. When no path is found the object stops.
        /// </summary>
        private void OnPathFound(bool found)
        {
            if (found && _pathfinder.FinishedPathfinding && _pathfinder.FirstNode != null)
            {
                _pathfinder.Reset();
                _waypoints = _pathfinder.PostProcessNodeList(_pathfinder.FirstNode);
            }
            else
            {
                _waypoints = null;
                Debug.LogWarning(name + ": no path to " + _pathfinder.Target);
            }
        }

        private void Update()
        {
            if (_waypoints == null || _waypoints.Count == 0)
            {
                return;
            }

            var waypoint = (Vector3)_waypoints[0];
            var direction = waypoint - transform.position;
            direction.y = 0f;
            if (direction.sqrMagnitude > 0.0001f)
            {
                transform.rotation = Quaternion.LookRotation(direction);
            }

            transform.position = Vector3.MoveTowards(transform.position, waypoint, Speed * Time.deltaTime);

            // A waypoint is dropped once reached, so the next one becomes the goal.
            if ((transform.position - waypoint).sqrMagnitude < 0.0001f)
            {
                _waypoints.RemoveAt(0);
            }
        }
    }
}
