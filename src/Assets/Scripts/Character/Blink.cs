/*
 * Makes a character's meshes flash: a brief red rim tint on hits, and an on-off flicker for death
 * and for drops. Start collects, once, the transforms of the SkinnedMeshRenderers and
 * MeshRenderers under the object, except those named CharacterShooting or BlobShadow. Every other
 * method works on that shared array, so calls made before Start find it empty and do nothing.
 * DeathBlinkObject tints the rim, waits a tag-dependent delay, switches to the static death
 * animation and then flickers; DropBlinkObject flickers at once.
 */
using UnityEngine;
using System.Collections;

public class Blink : MonoBehaviour {
    protected Transform myTransform;
    /// <summary>
    /// Starts as an empty array rather than null, so every loop and Length check works before Start
    /// fills it; it stays empty when no renderer qualifies.
    /// </summary>
    private Transform[] meshRenderers = new Transform[0];

    private int blinkCounter, deathBlinkCounter, dropBlinkCounter;
    [SerializeField]private float deathBlinkSeconds = 0.2f, dropBlinkWaitTime = 0.2f;
    private float hitBlinkTime = 0.15f; 
	/// <summary>
	/// Rim colours written only into materials that have both _RimColor and _RimPower: transparent
	/// black at rest, red during a hit flash.
	/// </summary>
	private Color hitNormalRimColor = new Color(0,0,0,0), hitBlinkRimColor = new Color(1,0,0,0);
	private float hitRimPower = 0.5f; 

    protected virtual void Awake () {
        myTransform = transform;
    }

    protected virtual void Start(){
        // Two passes over the same filtered renderers: the first counts them to size the array,
        // the second fills it, skinned renderers first. The name test must stay identical in all
        // four loops, because the count sizes the array the fill writes into.
        SkinnedMeshRenderer[] skinnedMeshRenderers =  myTransform.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        MeshRenderer[] mRenderers = myTransform.gameObject.GetComponentsInChildren<MeshRenderer>();

        int meshRendererCount = 0;

        if(skinnedMeshRenderers.Length > 0){
            for (int i = 0; i < skinnedMeshRenderers.Length; i++)
            {
                if (skinnedMeshRenderers[i].transform.name != "CharacterShooting" && skinnedMeshRenderers[i].transform.name != "BlobShadow")
                {
                    meshRendererCount++;
                }
            }
        }

        if(mRenderers.Length > 0){
            for (int i = 0; i < mRenderers.Length; i++)
            {
                if (mRenderers[i].transform.name != "CharacterShooting" && mRenderers[i].transform.name != "BlobShadow")
                {
                    meshRendererCount++;
                }
            }
        }

        if(meshRendererCount > 0){
            meshRenderers = new Transform[meshRendererCount];
            meshRendererCount = 0;
            if(skinnedMeshRenderers.Length > 0){           
	            for (int i = 0; i < skinnedMeshRenderers.Length; i++)
	            {
	                if(skinnedMeshRenderers[i].transform.name != "CharacterShooting" && skinnedMeshRenderers[i].transform.name != "BlobShadow"){
	                    meshRenderers[meshRendererCount] = skinnedMeshRenderers[i].transform;
	                    meshRendererCount++;
	                }
	            }
            }
            if(mRenderers.Length > 0){          
                for (int i = 0; i < mRenderers.Length; i++)
                {
                    if(mRenderers[i].transform.name != "CharacterShooting" && mRenderers[i].transform.name != "BlobShadow"){
						meshRenderers[meshRendererCount] = mRenderers[i].transform;
						meshRendererCount++;
                    }
                }
            }
        }
        //renderer hitBlink
        for (int i = 0; i < meshRenderers.Length; i++){
			// Reading renderer.material gives each renderer its own material instance, so the rim
			// is reset per character rather than on a shared asset.
			if(meshRenderers[i].renderer.material.HasProperty("_RimColor") && meshRenderers[i].renderer.material.HasProperty("_RimPower")){
			    meshRenderers[i].renderer.material.SetColor("_RimColor", hitNormalRimColor);
				meshRenderers[i].renderer.material.SetFloat("_RimPower", hitRimPower);
			}
        }
    }

    protected virtual void Update (){

    }

    protected virtual void FixedUpdate() {
    }

    public void DeathBlinkObject(float deathDuration, string tag, bool isWounded){
        if(meshRenderers.Length > 0){
			HitBlink();
            // 14 ticks give 12 visible toggles (see WaitToDeathBlink). Soldiers, wounded
            // characters and all others each scale deathDuration by their own GameSettings factor.
            deathBlinkCounter = 14;
            if (tag== "Soldier"){
                StartCoroutine(WaitToStartDeathBlink(deathDuration * GameSettings.deathBlinkDurationTimeSoldierFactor, deathBlinkSeconds));
            }else{
                if(isWounded){
                    StartCoroutine(WaitToStartDeathBlink(deathDuration * GameSettings.deathBlinkDurationTimeWoundedFactor, deathBlinkSeconds));
                }
                else{
                    StartCoroutine(WaitToStartDeathBlink(deathDuration * GameSettings.deathBlinkDurationFactor, deathBlinkSeconds));
                }
            }
        }
    }

    private IEnumerator WaitToStartDeathBlink(float waitTime, float seconds){
        yield return new WaitForSeconds(waitTime);
        CharacterBase characterBase = myTransform.GetComponent<CharacterBase>();
        if(characterBase != null){
            characterBase.SetDieStaticAnimationOn();
        }
        StartCoroutine(WaitToDeathBlink(seconds));
    }
    /// <summary>
    /// Each call waits, counts down, sets every renderer's visibility from the counter's parity,
    /// then schedules itself again. From 14, counters 13 to 2 alternate between shown (odd) and
    /// hidden (even), so with 0.2 s ticks the flicker lasts 2.4 s and ends hidden. At 1 and below,
    /// visibility is no longer changed and later ticks only decrement the counter.
    /// </summary>
    private IEnumerator WaitToDeathBlink(float seconds) {
        yield return new WaitForSeconds(seconds);
        deathBlinkCounter--;

        for (int i = 0; i < meshRenderers.Length; i++){
            if (deathBlinkCounter > 1)
            {
                if (deathBlinkCounter % 2 == 0)
                {
                    meshRenderers[i].renderer.enabled = false;
                }
                else
                {
                    meshRenderers[i].renderer.enabled = true;
                }
            }
        }

        StartCoroutine(WaitToDeathBlink(seconds));
    }

    public void DropBlinkObject(){
        if(meshRenderers.Length > 0){
            // The same 14-tick countdown as the death flicker, but started with no delay and no
            // rim tint.
            dropBlinkCounter = 14;
            StartCoroutine(WaitToDropBlink(dropBlinkWaitTime));
        }
    }

    private IEnumerator WaitToDropBlink(float seconds) {
        yield return new WaitForSeconds(seconds);
        dropBlinkCounter--;
        
        for (int i = 0; i < meshRenderers.Length; i++){
            if (dropBlinkCounter > 1)
            {
                if (dropBlinkCounter % 2 == 0)
                {
                    meshRenderers[i].renderer.enabled = false;
                }
                else
                {
                    meshRenderers[i].renderer.enabled = true;
                }
            }
        }

        StartCoroutine(WaitToDropBlink(seconds));
    }
	
	/// <summary>
	/// Stores the power so that Start applies it if Start has not run yet, and pushes it now to
	/// materials that support rim lighting.
	/// </summary>
	public void SetHitBlinkRimPower(float hitRimPower){
		this.hitRimPower = hitRimPower;
		for (int i = 0; i < meshRenderers.Length; i++){
			if(meshRenderers[i].renderer.material.HasProperty("_RimColor") && meshRenderers[i].renderer.material.HasProperty("_RimPower")){
				meshRenderers[i].renderer.material.SetFloat("_RimPower", this.hitRimPower);
			}
		}
	}
	
	/// <summary>
	/// Turns the rim red and restores the resting colour after hitBlinkTime (0.15 s); each call
	/// starts its own restore coroutine.
	/// </summary>
	public void HitBlink() {
		if(meshRenderers != null && meshRenderers.Length > 0){
	        for (int i = 0; i < meshRenderers.Length; i++){
				if(meshRenderers[i].renderer.material.HasProperty("_RimColor") && meshRenderers[i].renderer.material.HasProperty("_RimPower")){
					meshRenderers[i].renderer.material.SetColor("_RimColor", hitBlinkRimColor);
				}
	        }
	        StartCoroutine(WaitToEndHitBlink(hitBlinkTime));
		}
    }

	private IEnumerator WaitToEndHitBlink(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		for (int i = 0; i < meshRenderers.Length; i++){
			if(meshRenderers[i].renderer.material.HasProperty("_RimColor") && meshRenderers[i].renderer.material.HasProperty("_RimPower")){
            	meshRenderers[i].renderer.material.SetColor("_RimColor", hitNormalRimColor);
			}
		}
	}
	
    /// <summary>
    /// Destroys the per-renderer material instances created by reading renderer.material, which are
    /// not freed along with the renderer.
    /// </summary>
    public virtual void OnDestroy(){
        if(meshRenderers != null && meshRenderers.Length > 0){
            //destroy materials
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                if(meshRenderers[i] != null && meshRenderers[i].renderer != null && meshRenderers[i].renderer.material != null){
                    Destroy(meshRenderers[i].renderer.material);
                }
            }   
        }
    }

}
