/*
 * Keeps PathPoints in a binary min-heap ordered by fCost, stored in an array where each point
 * records its own slot in heapIndex. Push and UpdatePriority move a point with SiftUp and
 * SiftDown, which keep each parent's fCost no greater than its children's. Pop removes the root
 * and sets its heapIndex to -1. The point can then be pushed again, since Push refuses any point
 * whose heapIndex is 0 or more.
 */
using System;

public class NodeHeap
{
        /// <summary>
        /// points[0] to points[count-1] hold the heap. The array starts at 1024 slots and doubles
        /// when full.
        /// </summary>
        private PathPoint[] points;
        private int count;

        public NodeHeap()
        {
        this.points = new PathPoint[1024];
        this.count = 0;
        }

        public PathPoint Push(PathPoint _pp)
        {
                // A point already holding a slot is refused with a logged error and a null return.
                if (_pp.heapIndex >= 0)
                {
                Log.Error("OW KNOWS!");
                return null;
                }
                if (this.count == this.points.Length)
                {
                PathPoint[] destinationArray = new PathPoint[this.count << 1];
                Array.Copy(this.points, 0, destinationArray, 0, this.count);
                this.points = destinationArray;
                }
                this.points[this.count] = _pp;
                _pp.heapIndex = this.count;
                this.SiftUp(this.count++);
                return _pp;
        }

        /// <summary>
        /// Only resets count; the old slots and the heapIndex values stored in those points are
        /// left as they are.
        /// </summary>
        public void Clear()
        {
                this.count = 0;
        }

        /// <summary>
        /// The caller must check IsEmpty first. The last element fills the root and is sifted down,
        /// and its slot is nulled.
        /// </summary>
        public PathPoint Pop()
        {
                PathPoint result = this.points[0];
                this.points[0] = this.points[--this.count];
                this.points[this.count] = null;
                if (this.count > 0)
                {
                this.SiftDown(0);
                }
                result.heapIndex = -1;
                return result;
        }

        /// <summary>
        /// _pp must be in the heap. A lower cost sifts it up, and an equal or higher cost sifts it
        /// down.
        /// </summary>
        public void UpdatePriority(PathPoint _pp, float _f)
        {
                float oldCost = _pp.fCost;
                _pp.fCost = _f;
                if (_f < oldCost)
                {
                this.SiftUp(_pp.heapIndex);
                return;
                }
                this.SiftDown(_pp.heapIndex);
        }

        /// <summary>
        /// Moves the point toward the root while its cost is below its parent's, at
        /// (index-1)&gt;&gt;1; for example, 5 and 6 both have parent 2. Parents shift down into the
        /// hole, and the point is written once at the end.
        /// </summary>
        private void SiftUp(int index)
        {
                PathPoint point = this.points[index];
                float cost = point.fCost;
                while (index > 0)
                {
                int parentIndex = index - 1 >> 1;
                PathPoint parentPoint = this.points[parentIndex];
                if (cost >= parentPoint.fCost)
                {
                    break;
                }
                this.points[index] = parentPoint;
                parentPoint.heapIndex = index;
                index = parentIndex;
                }
                this.points[index] = point;
                point.heapIndex = index;
        }

        /// <summary>
        /// Children are at 2i+1 and 2i+2. A missing right child counts as infinite cost, and on
        /// equal child costs the right child is taken.
        /// </summary>
        private void SiftDown(int index)
        {
                PathPoint point = this.points[index];
                float cost = point.fCost;
                while (true)
                {
                int leftIndex = 1 + (index << 1);
                int rightIndex = leftIndex + 1;
                if (leftIndex >= this.count)
                {
                    break;
                }
                PathPoint leftPoint = this.points[leftIndex];
                float leftCost = leftPoint.fCost;
                PathPoint rightPoint;
                float rightCost;
                if (rightIndex >= this.count)
                {
                    rightPoint = null;
                    rightCost = float.PositiveInfinity;
                }
                else
                {
                    rightPoint = this.points[rightIndex];
                    rightCost = rightPoint.fCost;
                }
                if (leftCost < rightCost)
                {
                    if (leftCost >= cost)
                    {
                        break;
                    }
                    this.points[index] = leftPoint;
                    leftPoint.heapIndex = index;
                    index = leftIndex;
                }
                else
                {
                    if (rightCost >= cost)
                    {
                        break;
                    }
                    this.points[index] = rightPoint;
                    rightPoint.heapIndex = index;
                    index = rightIndex;
                }
                }
                this.points[index] = point;
                point.heapIndex = index;
        }

        public bool IsEmpty()
        {
                return this.count == 0;
        }
}
