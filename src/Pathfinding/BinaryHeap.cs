/*
 * Min-heap of pathfinder nodes ordered by Weight, stored 1-based in a Hashtable keyed by slot
 * number, with a second Hashtable mapping each node's HashCode to its current slot. Add sifts a
 * new node up, Remove takes the root and sifts the last node down from the top, and Update sifts
 * an existing node up after its Weight has dropped. Every swap rewrites both nodes' entries in the
 * second table, so lookups by HashCode stay in step with the slots. _numberOfItems is the next
 * free slot, one more than the node count.
 */
using System.Collections;

namespace Assets.Scripts.Pathfinding
{
    public class BinaryHeap
    {
        private readonly Hashtable _binaryHeap;
        private int _numberOfItems;

        private readonly Hashtable _binaryHeapHashCodeIndex;
        
        public BinaryHeap()
        {
            _binaryHeap = new Hashtable();
            _binaryHeapHashCodeIndex = new Hashtable();
            // Slot 0 is never used, so a node at slot i has children 2i and 2i+1 and parent i/2.
            _numberOfItems = 1;
        }

        public void Add(AStarAdHocPathfinderNode node)
        {
            _binaryHeap[_numberOfItems] = node;
            // A second node with an equal HashCode overwrites this mapping, leaving only the
            // newest one findable by key.
            _binaryHeapHashCodeIndex[node.HashCode] = _numberOfItems;

            var index = _numberOfItems;

            while (index > 1)
            {
                int parentIndex = index/2;
                // Uses <=, so a node whose Weight ties its parent's still moves above it.
                if (((AStarAdHocPathfinderNode) _binaryHeap[index]).Weight <=
                    ((AStarAdHocPathfinderNode) _binaryHeap[parentIndex]).Weight)
                {
                    var temporaryHolder = _binaryHeap[parentIndex] as AStarAdHocPathfinderNode;
                    _binaryHeap[parentIndex] = _binaryHeap[index];
                    _binaryHeap[index] = temporaryHolder;

                    _binaryHeapHashCodeIndex[((AStarAdHocPathfinderNode) _binaryHeap[parentIndex]).HashCode] = parentIndex;
                    _binaryHeapHashCodeIndex[((AStarAdHocPathfinderNode) _binaryHeap[index]).HashCode] = index;

                    index = parentIndex;
                }
                else break;
            }

            _numberOfItems++;
        }

        public AStarAdHocPathfinderNode Remove()
        {
            // On an empty heap slot 1 is empty, removeCandidate is null and reading its HashCode
            // throws, so Count() must exceed 1 before calling.
            _numberOfItems--;

            var removeCandidate = _binaryHeap[1] as AStarAdHocPathfinderNode;
            _binaryHeapHashCodeIndex.Remove(removeCandidate.HashCode);

            // Reaching 1 here means the root was the only node, so nothing is left to reorder.
            if (_numberOfItems <= 1)
            {
                _binaryHeap.Remove(1);
                return removeCandidate;
            }

            _binaryHeap[1] = _binaryHeap[_numberOfItems];
            _binaryHeap.Remove(_numberOfItems);
            _binaryHeapHashCodeIndex[((AStarAdHocPathfinderNode) _binaryHeap[1]).HashCode] = 1;
            
            int index = 1;
            int newIndex = 1;

            do
            {
                index = newIndex;

                // Slots 1 through _numberOfItems-1 hold nodes, so both children exist only when
                // 2i+1 is below _numberOfItems; with 4 nodes (_numberOfItems 5), index 2 has only
                // child 4.
                if ((2*index + 1) < _numberOfItems)
                {
                    if (((AStarAdHocPathfinderNode) _binaryHeap[index]).Weight >=
                        ((AStarAdHocPathfinderNode) _binaryHeap[2*index]).Weight)
                    {
                        newIndex = 2*index;
                    }
                    // Compares against whichever of the node and its left child is smaller so far;
                    // on ties the right child is chosen.
                    if (((AStarAdHocPathfinderNode) _binaryHeap[newIndex]).Weight >=
                        ((AStarAdHocPathfinderNode) _binaryHeap[(2*index + 1)]).Weight)
                    {
                        newIndex = 2*index + 1;
                    }
                }
                else if ((2*index) < _numberOfItems)
                {
                    if (((AStarAdHocPathfinderNode) _binaryHeap[index]).Weight >=((AStarAdHocPathfinderNode)_binaryHeap[2 * index]).Weight)
                    {
                        newIndex = 2*index;
                    }
                }

                // No swap means the node is no heavier than its children, which also ends the
                // loop.
                if (index != newIndex)
                {
                    var temporaryHolder = _binaryHeap[index] as AStarAdHocPathfinderNode;
                    _binaryHeap[index] = _binaryHeap[newIndex];
                    _binaryHeap[newIndex] = temporaryHolder;

                    _binaryHeapHashCodeIndex[((AStarAdHocPathfinderNode) _binaryHeap[index]).HashCode] = index;
                    _binaryHeapHashCodeIndex[((AStarAdHocPathfinderNode) _binaryHeap[newIndex]).HashCode] = newIndex;
                }

            } while (index != newIndex);

            return removeCandidate;
        }

        public void Update(AStarAdHocPathfinderNode node)
        {
            // Only moves the node toward the root, so it suits a lowered Weight; the node must
            // already be in the heap.
            int index = IndexOfNodeWithHashCode(node.HashCode);

            while (index != 1)
            {
                int parentIndex = index/2;
                if (((AStarAdHocPathfinderNode) _binaryHeap[index]).Weight <=
                    ((AStarAdHocPathfinderNode) _binaryHeap[parentIndex]).Weight)
                {
                    var temporaryHolder = _binaryHeap[parentIndex] as AStarAdHocPathfinderNode;
                    _binaryHeap[parentIndex] = _binaryHeap[index];
                    _binaryHeap[index] = temporaryHolder;

                    _binaryHeapHashCodeIndex[((AStarAdHocPathfinderNode)_binaryHeap[parentIndex]).HashCode] = parentIndex;
                    _binaryHeapHashCodeIndex[((AStarAdHocPathfinderNode)_binaryHeap[index]).HashCode] = index;

                    index = parentIndex;
                }
                else break;
            }
        }

        public int IndexOfNodeWithHashCode(string nodeHashCode)
        {
            // Hashtable yields null for a missing key, which the nullable cast turns into -1.
            return (int?)_binaryHeapHashCodeIndex[nodeHashCode] ?? -1;
        }

        public AStarAdHocPathfinderNode NodeWithHashCode(string nodeHashCode)
        {
            var index = IndexOfNodeWithHashCode(nodeHashCode);
            return index != -1 ? _binaryHeap[index] as AStarAdHocPathfinderNode : null;
        }

        public int Count()
        {
            // An empty heap returns 1.
            return _numberOfItems;
        }

        public virtual IDictionaryEnumerator GetEnumerator()
        {
            // Enumeration follows Hashtable order, not Weight order.
            return (IDictionaryEnumerator)_binaryHeap.Values.GetEnumerator();
        }
    }
}
