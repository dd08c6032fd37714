using System.Collections.Generic;
using UnityEngine;

namespace Legacy
{
	/// <summary>
	/// The path requests of the entities: a request waits until its entity's next tick, which finds the
	/// path over the world's blocks and sets it on the entity's navigator. The searches run on the
	/// game's thread, as the world's blocks are only read there.
	/// </summary>
	public class PathFinderThread
	{
		public static PathFinderThread Instance = new PathFinderThread();

		/// <summary>
		/// Asks for a path for the entity to the position; a newer request of the entity replaces one
		/// that waits.
		/// </summary>
		public void FindPath(EntityAlive _entity, Vector3 _targetPos, float _speed, EntityAiTask _task)
		{
			PathFinderThread.Request request = new PathFinderThread.Request();
			request.targetPos = _targetPos;
			request.speed = _speed;
			lock (this.waiting)
			{
				this.waiting[_entity.entityId] = request;
			}
		}

		public int GetWaitQueueCount()
		{
			lock (this.waiting)
			{
				return this.waiting.Count;
			}
		}

		// Paths found since the start.
		public int GetFinishedPathsCount()
		{
			return this.finishedPaths;
		}

		public bool IsCalculatingPath(int _entityId)
		{
			lock (this.waiting)
			{
				return this.waiting.ContainsKey(_entityId);
			}
		}

		/// <summary>
		/// Finds the path the entity asked for, if it asked, and sets it on its navigator.
		/// </summary>
		public void CalculatePath(EntityAlive _entity)
		{
			PathFinderThread.Request request;
			lock (this.waiting)
			{
				if (!this.waiting.TryGetValue(_entity.entityId, out request))
				{
					return;
				}
				this.waiting.Remove(_entity.entityId);
			}
			PathNavigate navigator = _entity.getNavigator();
			navigator.SetPath(navigator.GetPathToXYZ(request.targetPos, _entity.IsAlert), request.speed);
			this.finishedPaths++;
		}

		private Dictionary<int, PathFinderThread.Request> waiting = new Dictionary<int, PathFinderThread.Request>();

		private int finishedPaths;

		private class Request
		{
			public Vector3 targetPos;

			public float speed;
		}
	}
}
