/*
 * Asks SoldierStorage for the top 100 soldiers on every OnGUI call and draws one row each, with a
 * rank icon and a stats line. Rank textures are loaded once in Start.
 */
using UnityEngine;
public class MenuTopSoldiers : MonoBehaviour
{	
	Texture2D[] rankTextures;
	
	void Start () {
		rankTextures = RankTextureFetcher.GetTextures(true);
	}
	
	void Update () {
	
	}
	 void OnGUI()
	{
		float ypos = 0.05f;
		SoldierStorage.SoldierData[] sds = SoldierStorage.GetTopSoldiers(100);
		
		for (int i =0; i<sds.Length; i++)
		{
			// ypos grows before each row is drawn, so the first row sits at 0.1 of screen height
			// and each later row is 0.05 lower.
			ypos +=0.05f;
			
			GUI.Box(new Rect(Screen.width * 0.15f, Screen.height * ypos,
				Screen.width * 0.05f, Screen.height* 0.05f),
					rankTextures[(int)SoldierStorage.GetRank(sds[i].xp)]
			);
			GUI.Label(new Rect(Screen.width*0.2f, Screen.height * ypos, 
					Screen.width, Screen.height),
					  sds[i].name + ": " + sds[i].xp + " xp, Rank:"+  SoldierStorage.GetRank(sds[i].xp) + ", Kills: " + sds[i].killCount + ", ID: " + sds[i].id + ", isDead: " + sds[i].isDead
			);
		}
		
		if(GUI.Button(new Rect(Screen.width - (0.2f * Screen.width), Screen.height - (0.2f * Screen.height), 
			0.1f * Screen.width, 0.1f* Screen.height ), "Back"))
		{
			MenuProperties.popMenu();
		}
	
	}
	
}
