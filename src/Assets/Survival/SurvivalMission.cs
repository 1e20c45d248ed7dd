/*
 * Runs a survival mode that spawns enemy waves from a fixed table of 20 and loads the Debrief
 * scene once no Soldier-tagged object remains. Update drives two countdowns: one checks for
 * soldiers every cooldown seconds, the other fires TriggerWave, which spreads a wave's enemies
 * over distinct random spawn points and sets the delay before the next wave. After the last table
 * entry, that wave repeats.
 */
using UnityEngine;

public class SurvivalMission : MonoBehaviour {
	
	/// <summary>
	/// Starts at 0.5 in Start, so the first soldier check comes half a second in.
	/// </summary>
	private float cooldownCounter;
	
	public float cooldown = 1;
	private float waveCooldown;
	/// <summary>
	/// Starts at 0, so the first wave spawns on the first Update; later it is reset to the cooldown
	/// of the wave just spawned, e.g. 5 seconds after wave 0.
	/// </summary>
	private float waveCooldownCounter;
	
	public Transform charge;
	public Transform suicide;
	public Transform elite;
	public Transform tank;
	public Transform technical;
	
	private SurvivalEnemyWave[] survivalEnemyWaves;
	private int waveNumber;
	
	/// <summary>
	/// Filled in Start from every EnemySpawnPoint-tagged object; a tagged object without the
	/// component leaves a null entry.
	/// </summary>
	private EnemySpawnPoint[] enemySpawnPoints;
	
	
	void Start () 
	{
		survivalEnemyWaves = new SurvivalEnemyWave[ 20 ];
		
		SetWaves();
		
		
		GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag( "EnemySpawnPoint" );
		
		enemySpawnPoints = new EnemySpawnPoint[ spawnPoints.Length ];
		
		for( int i = 0 ; i < enemySpawnPoints.Length ; i++ )
		{
			enemySpawnPoints[ i ] = spawnPoints[ i ].GetComponent<EnemySpawnPoint>();
		}
		
		
		cooldownCounter = 0.5f;
		waveCooldownCounter = 0;
	}
	
	void Update () 
	{
		if( cooldownCounter <= 0 )
		{
			cooldownCounter = cooldown;
			
			// Watch for living soldiers.
			GameObject[] soldiers = GameObject.FindGameObjectsWithTag( "Soldier" );
			
			if( soldiers.Length == 0 )
			{
				EndLevel();
			}
		}
		else
		{
			cooldownCounter -= Time.deltaTime;
		}
		
		
		if( waveCooldownCounter <= 0 )
		{
			TriggerWave();
			
			waveCooldownCounter = waveCooldown;
		}
		else
		{
			waveCooldownCounter -= Time.deltaTime;
		}	
		
		

	}
	
	
	void SetWaves()
	{
		// Arguments are cooldown, then counts of charge, suicide, elite, tank and technical
		// enemies; wave 0 is four charge enemies followed by a 5-second wait.
		survivalEnemyWaves[ 0 ] = new SurvivalEnemyWave( 5 , 4 , 0 , 0 , 0 , 0 );
		
		survivalEnemyWaves[ 1 ] = new SurvivalEnemyWave( 15 , 3 , 0 , 1 , 1 , 0 );
		survivalEnemyWaves[ 2 ] = new SurvivalEnemyWave( 15 , 2 , 1 , 1 , 0 , 0 );
		
		survivalEnemyWaves[ 3 ] = new SurvivalEnemyWave( 15 , 5 , 0 , 0 , 0 , 0 );
		survivalEnemyWaves[ 4 ] = new SurvivalEnemyWave( 15 , 5 , 1 , 0 , 0 , 0 );
		survivalEnemyWaves[ 5 ] = new SurvivalEnemyWave( 15 , 2 , 1 , 3 , 0 , 0 );
		survivalEnemyWaves[ 6 ] = new SurvivalEnemyWave( 15 , 2 , 2 , 4 , 0 , 0 );
		
		survivalEnemyWaves[ 7 ] = new SurvivalEnemyWave( 15 , 2 , 0 , 0 , 1 , 0 );
		survivalEnemyWaves[ 8 ] = new SurvivalEnemyWave( 15 , 1 , 0 , 1 , 0 , 1 );
		survivalEnemyWaves[ 9 ] = new SurvivalEnemyWave( 15 , 3 , 0 , 1 , 1 , 0 );
		
		survivalEnemyWaves[ 10 ] = new SurvivalEnemyWave( 15 , 0 , 3 , 2 , 0 , 0 );
		survivalEnemyWaves[ 11 ] = new SurvivalEnemyWave( 15 , 0 , 1 , 4 , 0 , 1 );
		
		survivalEnemyWaves[ 12 ] = new SurvivalEnemyWave( 15 , 0 , 0 , 0 , 1 , 1 );
		survivalEnemyWaves[ 13 ] = new SurvivalEnemyWave( 15 , 0 , 4 , 0 , 0 , 0 );
		survivalEnemyWaves[ 14 ] = new SurvivalEnemyWave( 15 , 0 , 1 , 6 , 0 , 0 );
		
		survivalEnemyWaves[ 15 ] = new SurvivalEnemyWave( 15 , 0 , 0 , 3 , 1 , 1 );
		survivalEnemyWaves[ 16 ] = new SurvivalEnemyWave( 15 , 0 , 3 , 0 , 0 , 2 );
		survivalEnemyWaves[ 17 ] = new SurvivalEnemyWave( 15 , 0 , 1 , 3 , 1 , 1 );
		
		survivalEnemyWaves[ 18 ] = new SurvivalEnemyWave( 15 , 0 , 4 , 3 , 0 , 0 );
		survivalEnemyWaves[ 19 ] = new SurvivalEnemyWave( 15 , 2 , 2 , 2 , 2 , 2 );
		
	}
	
	void TriggerWave()
	{	
		// Draws one spawn point per enemy, redrawing until the index differs from all earlier
		// picks, so a wave needs at least as many distinct indices as enemies, e.g. 10 for wave
		// 19.
		int[] spawnPointInts = new int[ survivalEnemyWaves[ waveNumber ].GetEnemyCount() ];
		
		
		for( int i = 0 ; i < spawnPointInts.Length ; i++ )
		{
			bool fail = true;
			
			while( fail == true )
			{
				int randomIndex = Functions.GetRandomIndexFromArray( enemySpawnPoints.Length );
				
				fail = false;
				if ( i != 0)
				{	
					for ( int j = 0 ; j < i; j++ )
					{
						if( spawnPointInts[ j ] == randomIndex )
						{
							fail = true;
							break;
						}
					}
				}
				
				if( ! fail )
				{
					spawnPointInts[ i ] = randomIndex;
				}
			}
			
		}
		
		// counter walks the picked indices in type order, so in wave 1 the three charge enemies
		// use picks 0 to 2, the elite pick 3 and the tank pick 4.
		int counter = 0;
		
		for( int i = 0 ; i < survivalEnemyWaves[ waveNumber ].chargeCount ; i++ )
		{
			enemySpawnPoints[ spawnPointInts[ counter ] ].SpawnEnemy( charge );
			
			counter++;
		}
		
		for( int i = 0 ; i < survivalEnemyWaves[ waveNumber ].suicideCount ; i++ )
		{
			enemySpawnPoints[ spawnPointInts[ counter ] ].SpawnEnemy( suicide );
			
			counter++;
		}
		
		for( int i = 0 ; i < survivalEnemyWaves[ waveNumber ].eliteCount ; i++ )
		{
			enemySpawnPoints[ spawnPointInts[ counter ] ].SpawnEnemy( elite );
			
			counter++;
		}
		
		for( int i = 0 ; i < survivalEnemyWaves[ waveNumber ].tankCount ; i++ )
		{
			enemySpawnPoints[ spawnPointInts[ counter ] ].SpawnEnemy( tank );
			
			counter++;
		}
		
		for( int i = 0 ; i < survivalEnemyWaves[ waveNumber ].technicalCount ; i++ )
		{
			enemySpawnPoints[ spawnPointInts[ counter ] ].SpawnEnemy( technical );
			
			counter++;
		}
		
		
		waveCooldown = survivalEnemyWaves[ waveNumber ].waveCooldown;
		
		// waveNumber stops at 19, so the last wave repeats every 15 seconds.
		if( waveNumber < survivalEnemyWaves.Length - 1 )
		{
			waveNumber++;
		}
	}
	
	
	
	void EndLevel()
	{
		Application.LoadLevel( "Debrief" );
	}
	
	
	

	
	
	/// <summary>
	/// One table row: a delay before the next wave and a count per enemy type; GetEnemyCount sums
	/// the counts.
	/// </summary>
	struct SurvivalEnemyWave
	{
		public int waveCooldown;
		public int chargeCount;
		public int suicideCount;
		public int eliteCount;
		public int tankCount;
		public int technicalCount;
		
		
		public SurvivalEnemyWave( int cooldown , int charge , int suicide , int elite , int tank , int technical )
		{
			waveCooldown = cooldown;
			chargeCount = charge;
			suicideCount = suicide;
			eliteCount = elite;
			tankCount = tank;
			technicalCount = technical;
		}
		
		public int GetEnemyCount()
		{
			return chargeCount + suicideCount + eliteCount + tankCount + technicalCount;
		}
	}
}
