/*
 * Holds a search node's two costs, position, key and Parent link; Weight stays stale until
 * UpdateWeight sums the costs.
 */
using UnityEngine;

namespace Assets.Scripts.Pathfinding
{
    public class AStarAdHocPathfinderNode
    {
        public float OriginCost;
        public float DestinCost;
        public float Weight;
        public AStarAdHocPathfinderNode Parent;

        public Vector3 NodePosition;
        public string HashCode;

        public void UpdateWeight()
        {
            Weight = OriginCost + DestinCost;
        }
    }
}
