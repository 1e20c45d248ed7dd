/*
 * Pulses a highlight by fading the alpha of its _TintColor up and down while the button is
 * playing; buy buttons start and stop the pulse from their UIActionBtn state each frame.
 * StartAnimation launches a pair of coroutines that call each other, switching animationFlag
 * between the fade-in and fade-out phases and resetting the shared timer that Update advances.
 * Outside the boot_camp scene the highlight object is destroyed.
 */
using UnityEngine;
using System.Collections;

public class AnimateButton : MonoBehaviour {

	
	private Transform myTransform;
	public GameObject button;
	
	private AnimateScale animateScale;
	private Vector3 originalScale;
	
	public bool isBuyButton;
	private Vector3 downScale;
	
	private float downScaleFactor = 0.7f;
	
	private UIActionBtn uiActionBtn;
	
	private bool isPlay;
	
	public float animationOutDuration = 1.0f;
	public float animationInDuration = 0.8f;
	
	private float animationHighlightTimer;
	
	private bool animationFlag = true;
	
	public Transform highlightTransform;
	
	void Awake()
	{
		myTransform = transform;
		
		if( button == null)
		{
			button = transform.gameObject;
		}
		
		// After Destroy the highlightTransform reference compares equal to null, so Update then
		// skips the highlight.
		if( Application.loadedLevelName != "boot_camp" )
		{
			if( highlightTransform != null )
			{
				Destroy( highlightTransform.gameObject );
				
			}
		}
	}

	// Use this for initialization
	void Start () {
	
		originalScale = transform.localScale;
		
		if( isBuyButton )
		{
			downScale = originalScale * downScaleFactor;
		}
		
		
		
		if( isBuyButton )
		{
			uiActionBtn = transform.GetComponent<UIActionBtn>();
		}
		
		

	}
	
	
	
	// Update is called once per frame
	void Update () {
		
		if( isBuyButton )
		{
			// uiActionBtn is only fetched for buy buttons; any state other than NORMAL or DISABLED
			// leaves the pulse as it is.
			if( uiActionBtn.controlState == UIButton.CONTROL_STATE.NORMAL )
			{
				StartAnimation();
			}
			else if( uiActionBtn.controlState == UIButton.CONTROL_STATE.DISABLED )
			{
				StopAnimation();	
			}
		}
			
		
		if( highlightTransform != null && isPlay )
		{
			
			// On a button whose name contains Grenade, the highlight is hidden while no grenades
			// are available.
			if( myTransform.name.Contains( "Grenade" ) )
			{
				if( !LevelStatics.IsGrenades() )
				{
					highlightTransform.renderer.enabled = false;
				}
				else
				{
					highlightTransform.renderer.enabled = true;
				}
			}
			
			
			if( animationFlag )
			{
			
				Color highLightColor = highlightTransform.renderer.material.GetColor( "_TintColor" );
				
				animationHighlightTimer += Time.deltaTime;
				
				if( animationHighlightTimer < animationOutDuration )
				{
					// Alpha climbs as timer over 0.4 × animationOutDuration: with 1 second it
					// reaches 1 at 0.4 s and goes on toward 2.5 until the timer passes the
					// duration, after which it stays.
					highLightColor.a = animationHighlightTimer / ( animationOutDuration * 0.4f );
				}
				
				highlightTransform.renderer.material.SetColor( "_TintColor" , highLightColor );
				
			}
			else
			{
				
				Color highLightColor = highlightTransform.renderer.material.GetColor( "_TintColor" );
				
				animationHighlightTimer += Time.deltaTime;
				
				if( animationHighlightTimer < animationInDuration )
				{
					// Mirror of the fade-in: with animationInDuration 0.8, alpha hits 0 at 0.32 s
					// and keeps falling toward -1.5 until the timer reaches 0.8 s.
					highLightColor.a = 1 - ( animationHighlightTimer / ( animationInDuration * 0.4f ) );
				}
				
				highlightTransform.renderer.material.SetColor( "_TintColor" , highLightColor );
			}
		}
	}
	
	public void StartAnimation()
	{
		if( !isPlay )
		{
			isPlay = true;
			
			animationFlag = true;
			animationHighlightTimer = 0;
			
			// Starts the loop: fade-in phase for animationOutDuration seconds, then fade-out for
			// animationInDuration seconds, repeating until StopAnimation stops all coroutines.
			StartCoroutine( WaitToAnimateOut( 0f ) );
		}
	}
	
	IEnumerator WaitToAnimateOut( float seconds )
	{	
		yield return new WaitForSeconds( seconds );

		if( isPlay )
		{
			animationFlag = true;
			animationHighlightTimer = 0;
		}
		
		StartCoroutine( WaitToAnimateIn( animationOutDuration ) );
	}
	
	IEnumerator WaitToAnimateIn( float seconds )
	{	
		yield return new WaitForSeconds( seconds );

		if( isPlay )
		{
			animationFlag = false;
			animationHighlightTimer = 0;
		}
		
		StartCoroutine( WaitToAnimateOut( animationInDuration ) );
	}
	
	public void StopAnimation()
	{
		if( isPlay )
		{
			isPlay = false;
			StopAllCoroutines();
			
			if( highlightTransform != null )
			{
				Color highLightColor = highlightTransform.renderer.material.GetColor( "_TintColor" );
				
				highLightColor.a = 0;
				
				highlightTransform.renderer.material.SetColor( "_TintColor" , highLightColor );
				
			}
		}
	}
	
	public bool IsAnimating()
	{
		return isPlay;
	}
}
