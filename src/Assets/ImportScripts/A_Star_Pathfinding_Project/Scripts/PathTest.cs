/*
 * Moves a CharacterController along a path that is requested once, at start. Start asks the Seeker
 * for a route from the current position to targetPosition. MyCompleteFunction keeps the route only
 * if it has no error, and it resets the waypoint index. FixedUpdate then steers toward the current
 * waypoint and moves to the next one once it is closer than nextWaypointDistance.
 */
using UnityEngine;
using Pathfinding;

[RequireComponent(typeof (CharacterController))]
public class PathTest : MonoBehaviour 
{
	public Vector3 targetPosition;

	private Seeker seeker;
	private CharacterController controller;

	public Path path;
	
	public float speed = 100;
	public float nextWaypointDistance = 3;
	/// <summary>
	/// Index into path.vectorPath of the waypoint being steered toward; reaching Length means the
	/// end of the path.
	/// </summary>
	private int currentWaypoint = 0;
	
	public void Start () 
	{
		seeker = GetComponent<Seeker>();
		controller = GetComponent<CharacterController>();

		seeker.StartPath (transform.position, targetPosition, MyCompleteFunction, -1);
	}

	public void MyCompleteFunction (Path p) 
	{
		Debug.Log ("Yey, we got a path back. Did it have an error? " + p.error);
		if (!p.error) 
		{
			path = p;
			// Reset the waypoint counter
			currentWaypoint = 0;
		}
	}
	
	public void FixedUpdate () 
	{
		if (path == null) 
		{
			// We have no path to move after yet
			return;
		}
		if (currentWaypoint >= path.vectorPath.Length) 
		{
			Debug.Log ("End Of Path Reached");
			return;
		}
		
		// Direction to the next waypoint
		Vector3 dir = (path.vectorPath[currentWaypoint]-transform.position).normalized;
		// SimpleMove takes a velocity in units per second, so this scales it down further; with a
		// fixed step of 0.02 s, speed 100 gives a velocity of 2.
		dir *= speed * Time.fixedDeltaTime;
		controller.SimpleMove (dir);
		
		if (Vector3.Distance (transform.position, path.vectorPath[currentWaypoint]) < nextWaypointDistance) 
		{
			currentWaypoint++;
			return;
		}
	}
}
