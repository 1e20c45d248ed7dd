/*
 * Lists by name the cards that Cards.GetAllCards marks true, below a text area holding the loaded
 * scene's name, with a Back button that pops the menu stack.
 */
using UnityEngine;

public class MenuCards : MonoBehaviour {
	
	private bool[] cards;
	
	// Use this for initialization
	void Start () {
		cards = Cards.GetAllCards();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnGUI () {
		
		GUI.TextArea(new Rect(Screen.width * 0.25f,
		                      0.3f * Screen.height,
		                      0.5f * Screen.width,
		                      0.2f * Screen.height),
            Application.loadedLevelName);
		
		string listOfCards = string.Empty;
		
		int nrOfDrawnCards = 0;
		
		// The list is rebuilt on every OnGUI pass. Each name is followed by a comma and a space,
		// and a line break follows every tenth name, for example after the 10th and 20th.
		for (int i=0; i < cards.Length; i++) {
			
			if (cards[i]) {
				listOfCards += Cards.GetCardName(i) + ", ";
				
				nrOfDrawnCards++;
				
				if (nrOfDrawnCards % 10 == 0)
				{
					listOfCards += "\n";
				}
				
			}
			
		}
		
		GUI.Label(new Rect(Screen.width * 0.3f,
		                   Screen.height * 0.35f,
		                   Screen.width * 0.3f,
		                   Screen.height * 0.1f),
		          listOfCards);
		
		
		if (GUI.Button(new Rect(Screen.width - 0.2f * Screen.width,
		                        Screen.height - 0.2f * Screen.height,
		                        0.1f * Screen.width,
		                        0.1f * Screen.height),
		               "Back")) {
			
			MenuProperties.popMenu();
			
		}
	}
}
