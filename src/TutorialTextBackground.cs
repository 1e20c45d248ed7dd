using UnityEngine;

public class TutorialTextBackground : MonoBehaviour
{
	//The transform of the textobject to know where the
	//background should be scaled and relocated to
	public Transform textTransform;
	
	//Text object
	private SpriteText spriteText;
	
	//Text's normal position
	private float normalPositionY;
	
	//Background's normal position
	private float normalPositionBGY;
	
	//Is the text object started yet
	private bool isStarted;
	
	private bool doneOnce;
	
	//Keep track of line breaks
	private int lastLineBreaksCount = -1;
	
	//Text "widget size / windows height" ratios with different size texts
	private float sizeHeightRatio0LineBreak = 7.5f;
	private float sizeHeightRatio1LineBreak = 12.0f;
	private float sizeHeightRatio2LineBreak = 17.0f;
	
	void Start()
	{
		if(textTransform != null)
		{
			spriteText = textTransform.GetComponent<SpriteText>();
		}
		
		normalPositionBGY = transform.localPosition.y;
	}
	
	void Update()
	{
		if(textTransform != null)
		{
			//Wait for the text object to be started by its script
			//Due to screen alignment
			if(!textTransform.GetComponent<EZScreenPlacement>().IsStarted())
			{
				return;
			}
			else if(!isStarted)
			{
				isStarted = true;
				normalPositionBGY = transform.localPosition.y;
				normalPositionY = textTransform.localPosition.y;
				// Positions are read only after placement has run, as it moves the objects.
				return;
			}
			
			//Very dirty workaround to fix the problem with the text's position
			if(normalPositionBGY != transform.localPosition.y && !doneOnce)
			{
				normalPositionBGY = transform.localPosition.y;
				normalPositionY = textTransform.localPosition.y;
				doneOnce = true;
			}
			
			//Check the line breaks
			if(spriteText.GetLineBreaksCount() != lastLineBreaksCount)
			{
				lastLineBreaksCount = spriteText.GetLineBreaksCount();
				
				//Align differently with the different size of lines
				switch(lastLineBreaksCount)
				{
					//One text line
					case 0:
						//Reposition the text
						textTransform.localPosition = new Vector3 (textTransform.localPosition.x, normalPositionY + spriteText.characterSize * 0.9f, textTransform.localPosition.z);
						// Second argument moves the background up from its base Y: 0, 3.5 or 7.5
						// for one, two or three lines.
						CountNewLocalScale(sizeHeightRatio0LineBreak, 0.0f);
						break;
					//Two text lines
					case 1:
						//Reposition the text
						textTransform.localPosition = new Vector3 (textTransform.localPosition.x, normalPositionY + spriteText.characterSize * 0.9f, textTransform.localPosition.z);
						CountNewLocalScale(sizeHeightRatio1LineBreak, 3.5f);
						break;
					//Three text lines 
					case 2:
						//Reposition the text
						textTransform.localPosition = new Vector3 (textTransform.localPosition.x, normalPositionY + spriteText.characterSize * 0.9f, textTransform.localPosition.z);
						CountNewLocalScale(sizeHeightRatio2LineBreak, 7.5f);
						break;
					// Three or more breaks use the three-line size, with the text left at its base
					// position.
					default:
						//Reposition the text
						textTransform.localPosition = new Vector3 (textTransform.localPosition.x, normalPositionY + spriteText.characterSize * 0.0f, textTransform.localPosition.z);
						CountNewLocalScale(sizeHeightRatio2LineBreak, 7.5f);
						break;
				};
			}
		}
	}
	
	//Counts the new scale
	private void CountNewLocalScale(float sizeHeightRatio, float line)
	{
		if(sizeHeightRatio > 0.0f && transform.collider != null)
		{
			Vector3 temp = transform.localPosition;
			
			float localScaleX = transform.localScale.x;
			float localScaleY = transform.localScale.y;
			
			//Makes the "bounds" return the real value
			transform.localScale = new Vector3(1,1,1);
			
			float spriteHeight = Mathf.Abs(spriteText.renderCamera.ScreenToWorldPoint(new Vector3(0.0f, 0, 0)).y - spriteText.renderCamera.ScreenToWorldPoint(new Vector3(0, Screen.height, 0)).y);
			// Gives the background sizeHeightRatio percent of the camera's view height. Example:
			// view height 10, collider height 2, ratio 12 gives 10 / 2 * 12 * 0.01 = 0.6.
			float scaleY = spriteHeight / transform.collider.bounds.size.y * sizeHeightRatio * 0.01f;
			
			//Reposition the bg background
			temp.y = normalPositionBGY + line;
			transform.localPosition = temp;
			
			transform.localScale = new Vector3(localScaleX, localScaleY, scaleY);
		}
	}
}
