/*
 * Builds one chapter's level select page. It sets the chapter title, then for each of the ten
 * slots spawns the star prefab for that level's saved stars under PlaceN. Each spawned star gets
 * its number texture, and its LevelSelectButton gets the slot id.
 */
using UnityEngine;

public class LevelSelectLogic : MonoBehaviour {
	
	public Transform Star0;
	public Transform Star1;
	public Transform Star2;
	public Transform Star3;
	
	// Use this for initialization
	void Start ()
	{
		int chapter = MenuProperties.selectedChapter;

		transform.parent.parent.FindChild("Title").GetComponent<SpriteText>().Text = TextManager.GetText("CHAPTER_" + (chapter + 1));

		// Each chapter consist of 10 missions.
		for (int i = 0; i < 10; i++)
		{
			int level = 10 * chapter + i;
			int stars = MenuProperties.levelStars[level];
			int maxProgress = MenuProperties.levelProgress - 1;
			
			// Slots past the unlocked range show zero stars and have their button hidden. E.g.
			// levelProgress 14 in chapter 1 gives maxProgress 13, so slots 0–3 show and 4–9 are
			// hidden.
			if (i > maxProgress - 10 * chapter)
			{
				stars = 0;
			}

			Transform starType = Star0;
			// Star counts outside 1–3 keep Star0.
			switch (stars)
			{
				case 1:
					starType = Star1;
					break;
				case 2:
					starType = Star2;
					break;
				case 3:
					starType = Star3;
					break;
			}

			Transform star;
			Texture2D levelNumber = (Texture2D)Resources.Load("LevelNumbers/lvl"+(i+1), typeof(Texture2D));
			
			star = (Transform)Instantiate(starType, new Vector3(0,0,0), Quaternion.identity);
			star.parent = transform.parent.FindChild("Place" + i);
			star.localPosition = new Vector3(0,0,0);
			star.FindChild("Number").renderer.material.SetTexture("_MainTex", levelNumber);
			
			if (i > maxProgress - 10 * chapter)
			{
				star.GetComponent<UIActionBtn>().SetControlState(UIButton.CONTROL_STATE.Hidden);
			}
			
			star.GetComponentInChildren<LevelSelectButton>().id = i;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
