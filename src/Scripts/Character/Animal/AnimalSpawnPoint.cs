/*
 * Creates a copy of the given animal at this spawn point's position and rotation.
 */
using UnityEngine;

public class AnimalSpawnPoint : MonoBehaviour
{	
	public void Spawn (Transform animal)
	{
		Instantiate(animal,transform.position,transform.rotation);
	}
}
