/*
 * Enables colliders only on objects within maxDistanceToSetColliderOn of the object tagged
 * Soldier. Start lowers some lighting and reflection settings for the current quality level.
 * StartColliderOptimization waits one second, then gathers every GameObject and keeps those that
 * have a collider and are not excluded by tag or by checkpoints. From then on, Update checks a few
 * of them per frame in round-robin order, toggling each collider and the observing or active flag
 * of enemies and animals.
 */
using UnityEngine;
using System.Collections;

public class ColliderOptimization : MonoBehaviour {
	private GameObject[] gameObjects;
	public int distanceCalculationInFrame = 5;
	public float maxDistanceToSetColliderOn = 130;
	private int distanceCalculationCounter;
	private GameObject soldier;
	private bool isStarted;

	// Use this for initialization
	void Start () {
		// Below the highest quality level street lights cast no shadows. At level 0, each
		// Water-tagged PlanarReflection gets a reflectionMask of 0.
		if(QualitySettings.names.Length - 1 != QualitySettings.GetQualityLevel()){
			GameObject[] streetLights = GameObject.FindGameObjectsWithTag("Streetlight");
			for (int i = 0; i < streetLights.Length; i++)
			{
				streetLights[i].light.shadows = LightShadows.None;
			}
		}
		if(QualitySettings.GetQualityLevel() == 0){
			GameObject[] waterBodies = GameObject.FindGameObjectsWithTag("Water");
			for (int i = 0; i < waterBodies.Length; i++)
			{
				waterBodies[i].transform.GetComponent<PlanarReflection>().reflectionMask = 0;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Nothing happens until WaitToGetColliders has filled gameObjects; while the soldier is
		// missing, it is looked up again every frame.
		if(isStarted){
			if(soldier == null){
				soldier = GameObject.FindGameObjectWithTag("Soldier");
				if(soldier == null){
					return;
				}
			}
			// Checks distanceCalculationInFrame entries per frame and wraps the shared counter, so
			// with 200 entries and the default 5, each object is revisited every 40 frames.
			for (int i = 0; i < distanceCalculationInFrame; i++)
			{
				if(distanceCalculationCounter >= gameObjects.Length){
					distanceCalculationCounter = 0;
				}
				if(gameObjects[distanceCalculationCounter] != null && gameObjects[distanceCalculationCounter].collider != null){
					if(Vector3.Distance(soldier.transform.position, gameObjects[distanceCalculationCounter].transform.position) < maxDistanceToSetColliderOn){
						gameObjects[distanceCalculationCounter].collider.enabled = true;
						CharacterEnemy charEn = gameObjects[distanceCalculationCounter].transform.GetComponent<CharacterEnemy>();
						// Enemies with isLongShortObserve set keep their isObserving value and
						// fall through to the AnimalBase check.
						if(charEn != null && !charEn.isLongShortObserve){
							charEn.isObserving = true;
						}
						else {
							AnimalBase animalBase = gameObjects[distanceCalculationCounter].transform.GetComponent<AnimalBase>();
							if(animalBase != null){
								animalBase.isActive = true;
							}
						}
					}
					else{
						gameObjects[distanceCalculationCounter].collider.enabled = false;
						CharacterEnemy charEn = gameObjects[distanceCalculationCounter].transform.GetComponent<CharacterEnemy>();
						if(charEn != null && !charEn.isLongShortObserve){
							charEn.isObserving = false;
						}
						else{
							AnimalBase animalBase = gameObjects[distanceCalculationCounter].transform.GetComponent<AnimalBase>();
							if(animalBase != null){
								animalBase.isActive = false;
							}
						}
					}
				}
				distanceCalculationCounter++;
			}
		}
	}
	
	/// <summary>
	/// The soldier is found before filtering so that GetGameObjectsWithCollider can switch off far
	/// colliders immediately; isStarted is set last, once gameObjects holds the filtered array.
	/// </summary>
	private IEnumerator WaitToGetColliders(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		soldier = GameObject.FindGameObjectWithTag("Soldier");
		gameObjects = UnityEngine.Object.FindObjectsOfType(typeof(GameObject)) as GameObject[];
		GetGameObjectsWithCollider();
		this.isStarted = true;
	}
	
	public void StartColliderOptimization(){
		StartCoroutine(WaitToGetColliders(1.0f));
	}
	
	/// <summary>
	/// Counts, then fills, the objects that have a collider, carry none of the listed tags, and are
	/// not enemies or civilians with checkpoints. Both filters must stay identical, because the
	/// count sizes the array. Objects at or beyond maxDistanceToSetColliderOn start with their
	/// collider off, and so does every object when no soldier exists.
	/// </summary>
	private void GetGameObjectsWithCollider(){
		//calculate how many object there is with colliders
		int colCount = 0;
		foreach(GameObject obj in gameObjects){
			if(obj.collider != null && 
				obj.transform.tag != "Soldier" &&
				obj.transform.tag != "Terrain" && 
				obj.transform.tag != "CivilianSoldier" && 
				obj.transform.tag != "WoundedCollider" && 
				obj.transform.tag != "NoEntry" && 
				obj.transform.tag != "Water" && 
				obj.transform.tag != "GuiButton" && 
				obj.transform.tag != "MenuBackground" && 
				obj.transform.tag != "BlockBullet" && 
				obj.transform.tag != "Features" && 
				obj.transform.tag != "Bazooka" && 
				obj.transform.tag != "Grenade" && 
				obj.transform.tag != "ArtilleryAmmo" &&
				obj.transform.tag != "TargetBoardCollider")
			{
				bool addToList = true;
				if(obj.transform.GetComponent<CharacterEnemy>() != null && obj.transform.GetComponent<CharacterEnemy>().checkPoints.Length > 0){
					addToList = false;
				}else if(obj.transform.GetComponent<CharacterCivilian>() != null && obj.transform.GetComponent<CharacterCivilian>().checkPoints.Length > 0){
					addToList = false;
				}
				if(addToList){
					colCount++;
				}
			}
		}

		GameObject[] objArray = new GameObject[colCount];
		colCount = 0;

		//add objects with colliders to array
		foreach(GameObject obj in gameObjects){
			if(obj.collider != null && 
				obj.transform.tag != "Soldier" &&
				obj.transform.tag != "Terrain" && 
				obj.transform.tag != "CivilianSoldier" && 
				obj.transform.tag != "WoundedCollider" && 
				obj.transform.tag != "NoEntry" && 
				obj.transform.tag != "Water" && 
				obj.transform.tag != "GuiButton" && 
				obj.transform.tag != "MenuBackground" && 
				obj.transform.tag != "BlockBullet" && 
				obj.transform.tag != "Features" && 
				obj.transform.tag != "Bazooka" && 
				obj.transform.tag != "Grenade" && 
				obj.transform.tag != "ArtilleryAmmo" &&
				obj.transform.tag != "TargetBoardCollider")
			{
				bool addToList = true;
				if(obj.transform.GetComponent<CharacterEnemy>() != null && obj.transform.GetComponent<CharacterEnemy>().checkPoints.Length > 0){
					addToList = false;
				}else if(obj.transform.GetComponent<CharacterCivilian>() != null && obj.transform.GetComponent<CharacterCivilian>().checkPoints.Length > 0){
					addToList = false;
				}
				if(addToList){
					objArray[colCount] = obj;
					if(soldier == null || Vector3.Distance(soldier.transform.position, obj.transform.position) >= maxDistanceToSetColliderOn){
						objArray[colCount].collider.enabled = false;
					}
					colCount++;
				}
			}
		}

		//assign array to game objects
		this.gameObjects = objArray;
	}
	
}
