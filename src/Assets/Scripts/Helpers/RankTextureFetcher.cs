/*
 * Loads a soldier rank's insignia texture from the Resources folder, either one rank at a time or
 * as a full array ordered from the transparent placeholder up to the highest insignia.
 */
using UnityEngine;

/// <summary>
/// Static class to get proper rank textures.
/// </summary>
public static class RankTextureFetcher 
{
	/// <summary>
    ///  Method to fetch rank texture.
    /// </summary>
	public static Texture2D GetTexture(SoldierStorage.SoldierRanks rank, bool forUI)
	{
		// Private to General map to Ranks/rank1 through Ranks/rank8 in order, while Rookie and any
		// unlisted rank value fall back to the transparent texture.
		switch(rank)
		{
			case SoldierStorage.SoldierRanks.Rookie:
				return Resources.Load("Ranks/transparent", typeof(Texture2D)) as Texture2D;
			case SoldierStorage.SoldierRanks.Private:
				return Resources.Load("Ranks/rank1", typeof(Texture2D)) as Texture2D;
			case SoldierStorage.SoldierRanks.Corporal:
				return Resources.Load("Ranks/rank2", typeof(Texture2D)) as Texture2D;
			case SoldierStorage.SoldierRanks.Sergeant:
				return Resources.Load("Ranks/rank3", typeof(Texture2D)) as Texture2D;
			case SoldierStorage.SoldierRanks.Lieutenant:
				return Resources.Load("Ranks/rank4", typeof(Texture2D)) as Texture2D;
			case SoldierStorage.SoldierRanks.Captain:
				return Resources.Load("Ranks/rank5", typeof(Texture2D)) as Texture2D;
			case SoldierStorage.SoldierRanks.Major:
				return Resources.Load("Ranks/rank6", typeof(Texture2D)) as Texture2D;
			case SoldierStorage.SoldierRanks.Colonel:
				return Resources.Load("Ranks/rank7", typeof(Texture2D)) as Texture2D;
			case SoldierStorage.SoldierRanks.General:
				return Resources.Load("Ranks/rank8", typeof(Texture2D)) as Texture2D;
			default:
				return Resources.Load("Ranks/transparent", typeof(Texture2D)) as Texture2D;
		}
	}
	
	/// <summary>
    ///  Metod to fetch all textures.
    /// </summary>
	public static Texture2D[] GetTextures(bool forUI)
	{
		// There are nine slots: index 0 holds the transparent texture and indices 1 to 8 hold
		// rank1 to rank8, so index 5 holds the same texture GetTexture returns for Captain.
		Texture2D[] ranks = new Texture2D[9];
		
		ranks[0] = Resources.Load("Ranks/transparent", typeof(Texture2D)) as Texture2D;
		
		string id = "Ranks/rank";
		for(int i=1;i<9;i++)
		{
			// The path is built by concatenation, e.g. i = 3 gives Ranks/rank3.
			ranks[i] = Resources.Load(id + i, typeof(Texture2D)) as Texture2D;
		}
		
		return ranks;
	}
}
