// Stand-in for the A* Pathfinding Project (Aron Granberg, 3.0.x): Seeker, which asks for a path and hands it to a callback.
// There is no navigation graph: a path runs straight from the start to the end.
using Pathfinding;
using UnityEngine;

public class Seeker : MonoBehaviour
{
	public Path path;

	public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback, int graphMask = -1)
	{
		Path p = new Path(start, end);
		path = p;
		if (callback != null)
		{
			callback(p);
		}
		return p;
	}
}
