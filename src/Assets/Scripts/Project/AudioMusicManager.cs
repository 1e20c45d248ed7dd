using UnityEngine;

//class is a cheap hack

public class AudioMusicManager : MonoBehaviour 
{
	//Transform object containing music
	public Transform music;
	//AudioClip object in Unity Editor
	public AudioClip audio;
	//Maximum volume
	public float maxVolume = 1f;
	//Normal volume factor, that defines normal volume
	//which is between 0 and 100% of maximum volume
	public float normalVolumeFactor = 0.5f;
	//Defines time that is checked before volume fade
	public float cooldown = 0.5f;
	
	/// <summary>
	/// Set in Start to maxVolume × normalVolumeFactor, e.g. 1 × 0.5 = 0.5; fading out stops at this
	/// level.
	/// </summary>
	private float normalVolume;
	private float fadeInSpeed = 0.8f;
	private float fadeOutSpeed = 0.2f;
	private float cooldownCounter;
	//If loud music is active (True)
	private bool isFadeIn;
	//If loud music is leaving (True)
	private bool isFadeOut;
	
	/// <summary>
	/// Filled once in Start, and only when music is set. Enemies spawned later are never checked,
	/// and destroyed ones read as null. Every object tagged Enemy must carry a CharacterEnemy.
	/// </summary>
	GameObject[] enemies;
	
	//Method to "start" music
	void Start () 
	{	
		//Normal volume is set
		normalVolume = maxVolume*normalVolumeFactor;
		//If music is initialized
		if(music != null) {
			//Create a clone of music object and place that on top of the camera.
			music = (Transform)Instantiate(music, Vector3.zero, music.rotation);
			//If there is audio clip
			if(audio != null) {
				//Set it
				music.audio.clip = audio;
			}
			//Play on awake
			music.audio.playOnAwake = true;	
			//OMG set a loop
			music.audio.loop = true;
			//Normal volume
			music.audio.volume = normalVolume;
			//OMG find all enemies
			enemies = GameObject.FindGameObjectsWithTag("Enemy");
		}
	}
	
	//Method to update at every frame
	void Update () 
	{
		//If cooldown is over
		if(cooldownCounter <= 0)
		{
			//Does any enemy see us
			bool result = false;
			// Runs once per cooldown, 0.5 s by default. One living enemy that sees the player is
			// enough.
			for(int i = 0; enemies != null && i < enemies.Length; i++){
				//Check if there are enemies
				//Enemy is not null
				if(enemies[i] != null){
					//The enemy still lives
					if(!enemies[i].transform.GetComponent<CharacterEnemy>().isDead){
						//And can see you
						if(enemies[i].transform.GetComponent<CharacterEnemy>().SeesEnemy()){
							//Result is true
							result = true;
							break;
						}
					}
				}
			}
			//Cooldown is set again and every
			//fade got false value
			cooldownCounter = cooldown;
			// Both flags are recomputed at each check, so the fade direction changes at most once
			// per cooldown.
			isFadeIn = false;
			isFadeOut = false;
			//If there are enemies fadein will be done
			//Fade in volume to loud and retard the cooldown
			//When there are no visible enemies set fadeout
			if(result){
				isFadeIn = true;
			}
			else
			{
				isFadeOut = true;
			}
		} else
		{
			//Retard cooldown
			cooldownCounter = cooldownCounter - Time.deltaTime;
		}

		
		//If music exists and we want to fade up/down
		if(music != null && (isFadeIn||isFadeOut))
		{	
			//FadeIn makes things loud
			if(isFadeIn){
				//If volume is mot over the maximum volume
				if(music.audio.volume<maxVolume){
					//We can increse volume in given speed
					music.audio.volume += Time.deltaTime*fadeInSpeed;
				}
			}else 
			//FadeOut makes things normal volume	
			if(isFadeOut){
				//If volume is bigger than normal then we retard it
				if(music.audio.volume>normalVolume){
					// At 0.2 per second, a fall from 1.0 to 0.5 takes 2.5 s, while fade-in climbs
					// the same range in about 0.6 s. The else branch also lifts any volume below
					// normal straight to normalVolume.
					music.audio.volume -= Time.deltaTime*fadeOutSpeed;
				}
				//Unless we are handling too small numbers!
				else 
				{
					//Volume is normal and fade out is done
					music.audio.volume = normalVolume;
					isFadeOut = false;
				}
			}
		}
	}
}
