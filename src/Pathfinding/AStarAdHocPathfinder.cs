using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Pathfinding
{
    /// <summary>
    /// A* search from Start to Target over a square grid whose nodes are made only when the
    /// search reaches them. Nodes lie on the terrain when there is one, otherwise at the height of
    /// Start. A step is refused when it is steeper than 45 degrees or a collider lies across it;
    /// the last step, onto Target itself, only needs to be free of colliders. The search runs as
    /// a coroutine, a slice of nodes per frame, and ends with OnPathFound.
    /// </summary>
    public class AStarAdHocPathfinder : MonoBehaviour
    {
        private const float GridStep = 2f;
        /// <summary>
        /// Height a step may climb per unit of horizontal distance (45 degrees).
        /// </summary>
        private const float MaxSlope = 1f;
        /// <summary>
        /// Steps are checked for colliders this high above the ground.
        /// </summary>
        private const float ObstacleCheckHeight = 0.5f;
        private const int MaxIterations = 4000;
        private const int IterationsPerFrame = 500;

        /// <summary>
        /// Raised on the main thread when a search ends: true with FirstNode set, or false when the
        /// target was not reached within the iteration cap.
        /// </summary>
        public Action<bool> OnPathFound;

        public Vector3 Target;
        public Vector3 Start;

        /// <summary>
        /// True once a search has found a path, until Reset or the next search.
        /// </summary>
        public bool FinishedPathfinding;

        /// <summary>
        /// The node at the target. Its Parent chain leads back to the node at Start. Reset keeps it.
        /// </summary>
        public AStarAdHocPathfinderNode FirstNode;

        private BinaryHeap _openNodes = new BinaryHeap();
        private HashSet<string> _closedNodes = new HashSet<string>();
        private Coroutine _searchCoroutine;
        private Vector3 _searchStart;
        private Vector3 _searchTarget;
        private Terrain _terrain;

        /// <summary>
        /// Starts a new search from Start to Target, dropping the previous path and any search
        /// still running.
        /// </summary>
        public void FindPathToTarget()
        {
            Reset();
            FirstNode = null;
            _searchStart = Start;
            _searchTarget = Target;
            _terrain = Terrain.activeTerrain;
            _searchCoroutine = StartCoroutine(Search());
        }

        /// <summary>
        /// Stops a running search and frees the search sets. FirstNode and its chain are kept, so a
        /// found path can still be read afterwards.
        /// </summary>
        public void Reset()
        {
            if (_searchCoroutine != null)
            {
                StopCoroutine(_searchCoroutine);
                _searchCoroutine = null;
            }

            _openNodes = new BinaryHeap();
            _closedNodes.Clear();
            FinishedPathfinding = false;
        }

        /// <summary>
        /// The positions of the chain ending at lastNode, ordered from the first step after the start
        /// to the target. Nodes in the middle of a straight run are left out. A chain of one node
        /// gives that node's position.
        /// </summary>
        public ArrayList PostProcessNodeList(AStarAdHocPathfinderNode lastNode)
        {
            var positions = new List<Vector3>();
            for (var node = lastNode; node != null; node = node.Parent)
            {
                positions.Add(node.NodePosition);
            }
            positions.Reverse();

            var waypoints = new ArrayList();
            if (positions.Count == 1)
            {
                waypoints.Add(positions[0]);
                return waypoints;
            }

            // positions[0] is the start, where the walker already stands.
            for (int i = 1; i < positions.Count; i++)
            {
                if (i < positions.Count - 1)
                {
                    var directionIn = (positions[i] - positions[i - 1]).normalized;
                    var directionOut = (positions[i + 1] - positions[i]).normalized;
                    if (Vector3.Dot(directionIn, directionOut) > 0.999f)
                    {
                        continue;
                    }
                }
                waypoints.Add(positions[i]);
            }
            return waypoints;
        }

        /// <summary>
        /// Waits one frame first, so the caller finishes its own work before the result arrives.
        /// </summary>
        private IEnumerator Search()
        {
            yield return null;

            var startNode = new AStarAdHocPathfinderNode
            {
                NodePosition = _searchStart,
                HashCode = GetCellHashCode(0, 0),
                OriginCost = 0f,
                DestinCost = Vector3.Distance(_searchStart, _searchTarget)
            };
            startNode.UpdateWeight();
            _openNodes.Add(startNode);

            var iterations = 0;

            // The heap is empty when Count() is 1.
            while (_openNodes.Count() > 1 && iterations < MaxIterations)
            {
                var node = _openNodes.Remove();
                _closedNodes.Add(node.HashCode);

                if (CanReachTarget(node))
                {
                    var targetNode = new AStarAdHocPathfinderNode
                    {
                        NodePosition = _searchTarget,
                        HashCode = "target",
                        OriginCost = node.OriginCost + Vector3.Distance(node.NodePosition, _searchTarget),
                        DestinCost = 0f,
                        Parent = node
                    };
                    targetNode.UpdateWeight();
                    FinishSearch(targetNode);
                    yield break;
                }

                AddNeighbours(node);

                iterations++;
                if (iterations % IterationsPerFrame == 0)
                {
                    yield return null;
                }
            }

            FinishSearch(null);
        }

        private void FinishSearch(AStarAdHocPathfinderNode targetNode)
        {
            _searchCoroutine = null;
            FirstNode = targetNode;
            FinishedPathfinding = targetNode != null;

            if (OnPathFound != null)
            {
                OnPathFound(FinishedPathfinding);
            }
        }

        private bool CanReachTarget(AStarAdHocPathfinderNode node)
        {
            var offset = _searchTarget - node.NodePosition;
            offset.y = 0f;
            return offset.magnitude <= GridStep && !IsBlocked(node.NodePosition, _searchTarget);
        }

        /// <summary>
        /// Opens the eight grid neighbours of a node, or lowers the cost of an open one when the way
        /// through this node is cheaper.
        /// </summary>
        private void AddNeighbours(AStarAdHocPathfinderNode node)
        {
            var cellX = Mathf.RoundToInt((node.NodePosition.x - _searchStart.x) / GridStep);
            var cellZ = Mathf.RoundToInt((node.NodePosition.z - _searchStart.z) / GridStep);

            for (int dx = -1; dx <= 1; dx++)
            {
                for (int dz = -1; dz <= 1; dz++)
                {
                    if (dx == 0 && dz == 0)
                    {
                        continue;
                    }

                    var hashCode = GetCellHashCode(cellX + dx, cellZ + dz);
                    if (_closedNodes.Contains(hashCode))
                    {
                        continue;
                    }

                    var position = GetCellPosition(cellX + dx, cellZ + dz);
                    if (!IsPassable(node.NodePosition, position))
                    {
                        continue;
                    }

                    var originCost = node.OriginCost + Vector3.Distance(node.NodePosition, position);
                    var openNode = _openNodes.NodeWithHashCode(hashCode);

                    if (openNode == null)
                    {
                        var newNode = new AStarAdHocPathfinderNode
                        {
                            NodePosition = position,
                            HashCode = hashCode,
                            OriginCost = originCost,
                            DestinCost = Vector3.Distance(position, _searchTarget),
                            Parent = node
                        };
                        newNode.UpdateWeight();
                        _openNodes.Add(newNode);
                    }
                    else if (originCost < openNode.OriginCost)
                    {
                        openNode.OriginCost = originCost;
                        openNode.Parent = node;
                        openNode.UpdateWeight();
                        _openNodes.Update(openNode);
                    }
                }
            }
        }

        private Vector3 GetCellPosition(int cellX, int cellZ)
        {
            var position = new Vector3(_searchStart.x + cellX * GridStep, _searchStart.y, _searchStart.z + cellZ * GridStep);

            // SampleHeight is relative to the terrain's position.
            if (_terrain != null)
            {
                position.y = _terrain.SampleHeight(position) + _terrain.transform.position.y;
            }
            return position;
        }

        /// <summary>
        /// A step between grid nodes must be no steeper than MaxSlope and free of colliders.
        /// </summary>
        private bool IsPassable(Vector3 from, Vector3 to)
        {
            var offset = to - from;
            var climb = Mathf.Abs(offset.y);
            offset.y = 0f;
            return climb <= offset.magnitude * MaxSlope && !IsBlocked(from, to);
        }

        private bool IsBlocked(Vector3 from, Vector3 to)
        {
            var rayStart = from + Vector3.up * ObstacleCheckHeight;
            var rayEnd = to + Vector3.up * ObstacleCheckHeight;
            var distance = Vector3.Distance(rayStart, rayEnd);
            return distance > 0f && Physics.Raycast(rayStart, (rayEnd - rayStart) / distance, distance);
        }

        private static string GetCellHashCode(int cellX, int cellZ)
        {
            return cellX + "_" + cellZ;
        }
    }
}
