// Stand-in for the A* Pathfinding Project (Aron Granberg, 3.0.x): AstarPath, the scene's pathfinding object.
// Made on first use when the scene lacks one; paths are straight lines, so there is no graph to update.
using UnityEngine;

public class AstarPath : MonoBehaviour
{
	static AstarPath instance;

	public static AstarPath active
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("A*").AddComponent<AstarPath>();
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	public void UpdateGraphs(Bounds bounds)
	{
	}
}
