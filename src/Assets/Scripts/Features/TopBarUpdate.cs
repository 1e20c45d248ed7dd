/*
 * Mirrors the player's command points and dog tags into text labels on every top bar. It polls
 * each frame and rewrites the labels only when the polled total differs from the last shown value,
 * which is clamped to 0..99999999 for points and 0..99 for tags.
 */
using UnityEngine;


public class TopBarUpdate : MonoBehaviour
{
	public Transform[] topBars;
	/// <summary>
	/// Both start at -1 so the first poll writes the labels for any non-negative total.
	/// </summary>
	int cpAmount = -1;
	int dtAmount = -1;

	void UpdateCommandPointsIfNeeded ()
	{
		if (cpAmount != CommandPoints.GetCommandPoints ()) {
			cpAmount = CommandPoints.GetCommandPoints ();
			if (cpAmount < 0)
				cpAmount = 0;
			else if (cpAmount > 99999999)
				cpAmount = 99999999;

			for(int i = 0; i < topBars.Length; ++i)
				topBars[i].FindChild("PointsBarPos").FindChild("CPAmountText").GetComponent<SpriteText>().Text = Functions.GetSpaceToCPAmount(cpAmount.ToString());
		}
	}

	void UpdateDogTagsIfNeeded ()
	{
		if (dtAmount != DogTags.GetDogTags()) {
			dtAmount = DogTags.GetDogTags();
			if (dtAmount < 0)
				dtAmount = 0;
			else if (dtAmount > 99)
				dtAmount = 99;
            
			for(int i = 0; i < topBars.Length; ++i)
				topBars[i].FindChild("PointsBarPos").FindChild("DTAmountText").GetComponent<SpriteText>().Text = dtAmount.ToString();
			
		}
	}
	void Start ()
	{
		// Bars under a BuyCommandPoints parent get their labels filled at once instead of waiting
		// for the first Update.
		if(transform.parent != null && transform.parent.name.Contains("BuyCommandPoints"))
	    {
			UpdateCommandPointsIfNeeded ();
			UpdateDogTagsIfNeeded ();
		}
	}
	void Update ()
	{
			UpdateCommandPointsIfNeeded ();
			UpdateDogTagsIfNeeded ();
	}

    public void LoadRealMoneyMenu()
    {
    }
}
