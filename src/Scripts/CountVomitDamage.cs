using UnityEngine;
using System.Collections.Generic;

public class CountVomitDamage : MonoBehaviour
{
	// On a vomiting zombie's vomit effect and on its first child (each with a trigger collider).
	// While the vomit plays, the soldiers inside the area are hit every damageCooldown seconds
	// by the zombie (CharacterEnemyCharge.VomitHitSoldier) with hitForceFactor of its hit force.
	
	public float hitForceFactor = 1f;
	public float damageCooldown = 0.5f;
	
	private CharacterEnemyCharge characterEnemyCharge;
	private List<GameObject> soldiersInArea = new List<GameObject>();
	private float damageCooldownCounter;
	private ParticleSystem vomitParticles;
	
	//=========================================================================================
	
	// Told by the zombie when the vomit is made.
	public void SetCharacterEnemyCharge(CharacterEnemyCharge enemyCharge)
	{
		characterEnemyCharge = enemyCharge;
	}
	
	//-----------------------------------------------------------------------------------------
	
	void Start()
	{
		// The zombie plays the vomit effect's own particles; the child area follows its parent's.
		Transform vomit = transform;
		if (transform.parent != null && transform.parent.GetComponent<CountVomitDamage>() != null)
		{
			vomit = transform.parent;
		}
		vomitParticles = vomit.GetComponent<ParticleSystem>();
	}
	
	//-----------------------------------------------------------------------------------------
	
	void OnTriggerEnter(Collider other)
	{
		if (other.transform.tag == "Soldier" && !soldiersInArea.Contains(other.gameObject))
		{
			soldiersInArea.Add(other.gameObject);
		}
	}
	
	//-----------------------------------------------------------------------------------------
	
	void OnTriggerExit(Collider other)
	{
		soldiersInArea.Remove(other.gameObject);
	}
	
	//-----------------------------------------------------------------------------------------
	
	void Update()
	{
		if (characterEnemyCharge == null || characterEnemyCharge.isDead || !IsVomiting())
		{
			damageCooldownCounter = 0f;
			return;
		}
		
		damageCooldownCounter -= Time.deltaTime;
		if (damageCooldownCounter <= 0f)
		{
			damageCooldownCounter = damageCooldown;
			
			for (int i = soldiersInArea.Count - 1; i >= 0; i--)
			{
				if (soldiersInArea[i] == null || soldiersInArea[i].tag != "Soldier")
				{
					soldiersInArea.RemoveAt(i);
				}
				else
				{
					characterEnemyCharge.VomitHitSoldier(soldiersInArea[i], hitForceFactor);
				}
			}
		}
	}
	
	//-----------------------------------------------------------------------------------------
	
	private bool IsVomiting()
	{
		return vomitParticles == null || vomitParticles.isPlaying;
	}
	
	//-----------------------------------------------------------------------------------------
}
