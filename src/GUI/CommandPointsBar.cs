/*
 * Draws the command point total as up to eight digit GUITextures over a background GUITexture,
 * using digit textures 0-9 loaded from Resources. Start creates and lays out every element from
 * Screen.height, so it must run before Update, Hide or Show. Update redraws only when
 * CommandPoints.GetCommandPoints() changes. Hide zeroes the digit alpha and disables the
 * background, and Show restores the saved alpha.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommandPointsBar : MonoBehaviour {
	
	public Transform backgroundGUITexture;
	public Transform cpGUITexture;
	public float heightFactorBackground = 0.12f;
	public float numberOverlapFactor = 0.7f;
	public float emptySpaceFactor = 0.3f;
	private Dictionary<string, Texture2D> numberTextures = new Dictionary<string, Texture2D>();
	private float numberWidth = 39;
	private float numberHeight = 56;
	private float backgroundWidth = 295;
	private float backgroundHeight = 84;
	private float heightFactorNumber;
	private Transform[] numbers;
	private int maxNumberCount = 8;
	/// <summary>
	/// Starts at -1 so that a total of zero still triggers the first draw.
	/// </summary>
	private int commandPoints = -1;
	private float offSetFromLeft;
	private float[] numbersAlpha;
	
	// Use this for initialization
	void Start () {
		heightFactorNumber = 0.5f * heightFactorBackground;
		
		numbers = new Transform[maxNumberCount];
		for(int i = 0; i < numbers.Length; i++){
			numbers[i] = (Transform)Instantiate(cpGUITexture, new Vector3(offSetFromLeft, 1, (numbers.Length - i) + GameSettings.zValueForCommandPointsBar), cpGUITexture.rotation);
			numbers[i].guiTexture.enabled = false;
		}
		
		//number textures
		for(int i = 0; i < 10; i++){
			numberTextures.Add(i.ToString(), (Texture2D)Resources.Load("Notifications/numbers/" + i.ToString(), typeof(Texture2D)) );
		}
		
		backgroundGUITexture = (Transform)Instantiate(backgroundGUITexture, new Vector3(offSetFromLeft, 1, 0.5f + GameSettings.zValueForCommandPointsBar), backgroundGUITexture.rotation);
		float imageAspect = backgroundWidth / backgroundHeight;
		float height = Screen.height * heightFactorBackground;
		float width = height * imageAspect;
		
		// For a 1000-pixel-high screen: height 120, width about 421.4, offsetY about 4.3 and
		// offsetX about 8.6, shifting the background the equivalent of 6 source pixels left and 3
		// up.
		float offsetY = height / backgroundHeight * 3;
		float offsetX = width / backgroundWidth * 6;
		
		Rect pixInset = new Rect(0 - offsetX, -height + offsetY, width, height);		
		backgroundGUITexture.guiTexture.pixelInset = pixInset;
		
		for(int i = 0; i < maxNumberCount; i++){
			imageAspect = numberWidth / numberHeight;
			height = Screen.height * heightFactorNumber;
			width = height * imageAspect;
			// With the same 1000-pixel screen each digit is 60 high and about 41.8 wide; x starts
			// near 127.5 and advances 0.7 widths (about 29.3) per digit, so neighbouring digits
			// overlap.
			pixInset = new Rect(i * (width * numberOverlapFactor) + width * 0.25f + width * 2 * 1.4f, -height - (backgroundGUITexture.guiTexture.pixelInset.height * 0.2f), width, height);
			numbers[i].guiTexture.pixelInset = pixInset;
		}
		
		//empty space
		float emptySpaceWidth = 0;
		float pixInsetSpaceWidth = 0;
		int spaceCounter = 0;
		int spaceNumber = 1;
		for(int i = numbers.Length - 1; i >= 0; i--){
			pixInset = numbers[i].guiTexture.pixelInset;
			// Walking from the rightmost digit, the left shift grows by emptySpaceFactor widths
			// after every third digit. Digits 7-5 stay put, 4-2 move 0.3 widths left and 1-0 move
			// 0.6, leaving gaps between groups of three.
			if(spaceCounter > 0 && spaceCounter % 3 == 0){
				emptySpaceWidth = emptySpaceFactor * spaceNumber;
				pixInsetSpaceWidth = pixInset.width * emptySpaceWidth;
				spaceNumber += 1;
			}
			pixInset.x -= pixInsetSpaceWidth;
			numbers[i].guiTexture.pixelInset = pixInset;
			spaceCounter += 1;
		}
		
		numbersAlpha = new float[numbers.Length];
		for(int i = 0; i < numbers.Length; i++){
			numbersAlpha[i] = numbers[i].guiTexture.color.a;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(commandPoints != CommandPoints.GetCommandPoints()){
			commandPoints = CommandPoints.GetCommandPoints();
			
			// Negative totals are handled first because the '-' sign has no key in numberTextures.
			if(commandPoints < 0){
				for(int i = 0; i < numbers.Length; i++){
					numbers[i].guiTexture.enabled = false;
				}
				numbers[numbers.Length - 1].guiTexture.texture = numberTextures["0"];
				numbers[numbers.Length - 1].guiTexture.enabled = true;
				
				return;
			}
			
			if(commandPoints > 99999999){
				for(int i = 0; i < numbers.Length; i++){
					numbers[i].guiTexture.enabled = false;
				}
				Texture2D nineTex = numberTextures["9"];
				for(int i = 0; i < numbers.Length; i++){
					numbers[i].guiTexture.texture = nineTex;
					numbers[i].guiTexture.enabled = true;
				}
				return;
			}
			
			char[] cpText = commandPoints.ToString().ToCharArray();
			
			for(int i = 0; i < numbers.Length; i++){
				numbers[i].guiTexture.enabled = false;
			}
			
			int counter = 1;
			// Digits are assigned right-aligned, starting from the last element.
			for(int i = cpText.Length - 1; i >= 0; i--){
				numbers[numbers.Length - counter].guiTexture.texture = numberTextures[cpText[i].ToString() ];
				numbers[numbers.Length - counter].guiTexture.enabled = true;
				counter++;
			}			
		}
	}
	
	public void Hide(){
		// Alpha is saved only while the background is visible, so a second Hide doesn't overwrite
		// the stored values with zeros.
		if(backgroundGUITexture.guiTexture.enabled){
			numbersAlpha = new float[numbers.Length];
			for(int i = 0; i < numbers.Length; i++){
				numbersAlpha[i] = numbers[i].guiTexture.color.a;
			}
		}
		
		for(int i = 0; i < numbers.Length; i++){
			Color c = numbers[i].guiTexture.color;
			c.a = 0;
			numbers[i].guiTexture.color = c;
		}
		backgroundGUITexture.guiTexture.enabled = false;
	}
	
	public void Show(){
		for(int i = 0; i < numbers.Length; i++){
			Color c = numbers[i].guiTexture.color;
			c.a = numbersAlpha[i];
			numbers[i].guiTexture.color = c;
		}
		backgroundGUITexture.guiTexture.enabled = true;
	}
}
