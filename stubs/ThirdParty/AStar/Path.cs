// Stand-in for the A* Pathfinding Project (Aron Granberg, 3.0.x): Path (waypoints as an array, as 3.0.x has them) and its callback.
using UnityEngine;

namespace Pathfinding
{
	public delegate void OnPathDelegate(Path p);

	public class Path
	{
		public Vector3[] vectorPath;
		public bool error;

		public Path(Vector3 start, Vector3 end)
		{
			vectorPath = new Vector3[] { start, end };
		}
	}
}
