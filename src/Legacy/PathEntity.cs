namespace Legacy
{
	/// <summary>
	/// A path: its points from start to end, the index of the point being walked to and how many of
	/// the points count. It holds a reference on each point until Destruct.
	/// </summary>
	public class PathEntity
	{
		public PathEntity(PathPoint[] _points)
		{
			this.points = _points;
			this.pathLength = _points.Length;
			for (int i = 0; i < _points.Length; i++)
			{
				_points[i].Reference();
			}
		}

		public void Destruct()
		{
			for (int i = 0; i < this.points.Length; i++)
			{
				this.points[i].Release();
			}
			this.points = new PathPoint[0];
			this.pathLength = 0;
			this.currentPathIndex = 0;
		}

		public PathPoint getFinalPathPoint()
		{
			return (this.pathLength > 0) ? this.points[this.pathLength - 1] : null;
		}

		public bool isFinished()
		{
			return this.currentPathIndex >= this.pathLength;
		}

		public int getCurrentPathIndex()
		{
			return this.currentPathIndex;
		}

		public void setCurrentPathIndex(int _index)
		{
			this.currentPathIndex = _index;
		}

		public int getCurrentPathLength()
		{
			return this.pathLength;
		}

		public void setCurrentPathLength(int _length)
		{
			this.pathLength = _length;
		}

		public PathPoint getPathPointFromIndex(int _index)
		{
			return this.points[_index];
		}

		public PathPoint currentNode
		{
			get
			{
				return this.points[this.currentPathIndex];
			}
		}

		/// <summary>
		/// Paths are equal when they run over the same points.
		/// </summary>
		public override bool Equals(object _obj)
		{
			PathEntity other = _obj as PathEntity;
			if (other == null || other.pathLength != this.pathLength)
			{
				return false;
			}
			for (int i = 0; i < this.pathLength; i++)
			{
				if (!this.points[i].Equals(other.points[i]))
				{
					return false;
				}
			}
			return true;
		}

		private PathPoint[] points;

		private int pathLength;

		private int currentPathIndex;
	}
}
