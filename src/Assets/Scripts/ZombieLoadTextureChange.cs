/*
 * Swaps this renderer's texture to zombieTexture when the next mission is a zombie one.
 */
using UnityEngine;

public class ZombieLoadTextureChange : MonoBehaviour {

	public Texture2D zombieTexture;
	
	void Start()
	{
		if( MenuProperties.nextMissionIsZombie ) 
		{
			renderer.material.mainTexture = zombieTexture;
		}
	}
}
