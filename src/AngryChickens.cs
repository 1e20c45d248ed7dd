using UnityEngine;

/// <summary>
/// Runs the wave sequence against the soldier and, once the soldier is gone, fills the debrief and
/// loads it.
/// </summary>
public class AngryChickens : MonoBehaviour
{
	//Struct for holding data on waves
	private struct AngryChickenWave
	{
		public int waveCooldown;
		public int chargeCount;
		public int bomberCount;
		
		/// <summary>
		/// Cooldown is in seconds and is the wait after this wave before the next one.
		/// </summary>
		public AngryChickenWave(int cooldown, int charge, int bomber)
		{
			waveCooldown = cooldown;
			chargeCount = charge;
			bomberCount = bomber;
		}
		
		//Returns the total chicken number
		public int GetChickenCount()
		{
			return chargeCount + bomberCount;
		}
	};
	
	//Initialized by the IndependentAIManager.
	public Transform soldier;
	
	//Flag to indicate if the level is ended for the Update function
	//of this script.
	private bool isLevelEnded;
	
	//The chickens
	public Transform normalChicken;
	public Transform bomberChicken;
	
	//The delay until a new wave starts
	private float waveCooldownCounter = 5.0f;
	
	//The delay between waves
	private float waveCooldown;
	
	//The wave events
	private AngryChickenWave[] angryChickenWaves;
	
	//Current wave number
	private int waveNumber;
	
	//The spawn points
	private AnimalSpawnPoint[] animalSpawnPoints;
	
	//The chickens spawned so far, for the debrief
	private int chargeSpawned;
	private int bomberSpawned;
	
	void Start()
	{
		// Size must match the number of entries SetWaves fills; TriggerWave stops advancing at the
		// last index.
		angryChickenWaves = new AngryChickenWave[40];
		SetWaves();
		
		GameObject[] spawns = GameObject.FindGameObjectsWithTag("AnimalSpawnPoint");
		
		animalSpawnPoints = new AnimalSpawnPoint[spawns.Length];
		
		//Fire spawnpoints
		for(int i = 0; i < animalSpawnPoints.Length; i++)
		{
			animalSpawnPoints[i] = spawns[i].GetComponent<AnimalSpawnPoint>();
		}
		
		// A soldier assigned in the inspector or by the manager wins; the tag lookup is only a
		// fallback.
		if(soldier == null && GameObject.FindGameObjectWithTag("Soldier") != null)
			soldier = GameObject.FindGameObjectWithTag("Soldier").transform;
		
		//Start the turmoil
		waveCooldownCounter = 2.0f;
	}
	
	void Update()
	{
		if(soldier == null)
		{
			// Runs every frame once the soldier is gone; EndLevel's flag keeps the debrief from
			// being filled twice.
			EndLevel();
		}
		else
		{
			//Start the next wave
			if(waveCooldownCounter <= 0.0f)
			{
				TriggerWave();
				// waveCooldown was just set by TriggerWave from the wave that fired, so the gap
				// after wave n is wave n's own cooldown.
				waveCooldownCounter = waveCooldown;
			}
			else
			{
				waveCooldownCounter -= Time.deltaTime;
			}
		}
	}
	
	//Sets the waved events
	private void SetWaves()
	{
		angryChickenWaves[0] = new AngryChickenWave (10, 3, 0);
		angryChickenWaves[1] = new AngryChickenWave (10, 4, 0);
		angryChickenWaves[2] = new AngryChickenWave (10, 5, 1);
		angryChickenWaves[3] = new AngryChickenWave (10, 6, 1);
		angryChickenWaves[4] = new AngryChickenWave (10, 5, 2);
		angryChickenWaves[5] = new AngryChickenWave (10, 6, 1);
		angryChickenWaves[6] = new AngryChickenWave (10, 6, 2);
		angryChickenWaves[7] = new AngryChickenWave (10, 6, 3);
		angryChickenWaves[8] = new AngryChickenWave (10, 7, 2);
		angryChickenWaves[9] = new AngryChickenWave (10, 8, 1);
		angryChickenWaves[10] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[11] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[12] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[13] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[14] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[15] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[16] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[17] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[18] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[19] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[20] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[21] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[22] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[23] = new AngryChickenWave (10, 9, 1);
		angryChickenWaves[24] = new AngryChickenWave (10, 9, 2);
		angryChickenWaves[25] = new AngryChickenWave (10, 9, 1);
		angryChickenWaves[26] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[27] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[28] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[29] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[30] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[31] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[32] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[33] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[34] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[35] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[36] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[37] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[38] = new AngryChickenWave (10, 9, 0);
		angryChickenWaves[39] = new AngryChickenWave (10, 9, 0);
	}
	
	//Fires animals in different spawn points
	private void TriggerWave()
	{
		//Temporary store for the used spawn points
		int[] usedSpawnPoints = new int[angryChickenWaves[waveNumber].GetChickenCount()];
		
		// Each chicken gets a different spawn point, so there must be at least as many spawn
		// points as chickens in a wave (wave 2 needs 5 + 1 = 6), or this retry loop never ends.
		for(int i = 0; i < usedSpawnPoints.Length; i++)
		{
			bool spawnPointUsed = true;
			
			while(spawnPointUsed)
			{
				//Get a possible new spawn point index
				int usedSpawnPointIndex = Functions.GetRandomIndexFromArray(animalSpawnPoints.Length);
				spawnPointUsed = false;
				
				//No need to compare if it's the first round
				if(i != 0)
				{
					//Compare the new index to the old ones
					for(int j = 0; j < i; j++)
					{
						if(usedSpawnPoints[j] == usedSpawnPointIndex)
						{
							spawnPointUsed = true;
							break;
						}
					}
				}
				
				if(!spawnPointUsed)
				{
					usedSpawnPoints[i] = usedSpawnPointIndex;
				}
			}
		}
		
		//Used to move the index
		int usedCounter = 0;
		
		//Create the stupid chickens first
		for(int i = 0; i < angryChickenWaves[waveNumber].chargeCount; i++)
		{
			// Charge chickens take the first chargeCount picked points and bombers continue from
			// there, so the two never share a point.
			animalSpawnPoints[usedSpawnPoints[usedCounter]].Spawn(normalChicken);
			usedCounter++;
		}
		
		//Then the bombers
		for(int i = 0; i < angryChickenWaves[waveNumber].bomberCount; i++)
		{
			animalSpawnPoints[usedSpawnPoints[usedCounter]].Spawn(bomberChicken);
			usedCounter++;
		}
		chargeSpawned += angryChickenWaves[waveNumber].chargeCount;
		bomberSpawned += angryChickenWaves[waveNumber].bomberCount;
		waveCooldown = angryChickenWaves[waveNumber].waveCooldown;
		
		//Move to the next wave
		if(waveNumber < angryChickenWaves.Length-1)
		{
			waveNumber++;
		}
	}
	
	public void EndLevel()
	{
		if(!isLevelEnded)
		{
			isLevelEnded = true;
			//The debrief shows the time survived and the chickens killed: those spawned that are not alive
			MenuAngryChickensDebrief.surviveTime = Time.timeSinceLevelLoad;
			// Starts from all spawned and subtracts the living ones below; any living chicken that
			// is not Charge is taken off the special count.
			MenuAngryChickensDebrief.killedChickens = chargeSpawned;
			MenuAngryChickensDebrief.killedSpecialChickens = bomberSpawned;
			foreach(AngryChicken chicken in FindObjectsOfType(typeof(AngryChicken)))
			{
				if(!chicken.isDead && chicken.angryChickenType == AngryChicken.AngryChickenType.Charge)
					MenuAngryChickensDebrief.killedChickens--;
				else if(!chicken.isDead)
					MenuAngryChickensDebrief.killedSpecialChickens--;
			}
			Application.LoadLevel("MenuAngryChickensDebrief");
		}
	}
}
