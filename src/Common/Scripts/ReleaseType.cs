/// <summary>
/// Fixes the release channel to STAND_ALONE_PC, and getReleaseType always returns that constant.
/// </summary>
public static class ReleaseType {
    public enum RELEASE_TYPE 
	{
		STEAM,
		STAND_ALONE_PC,
		MAC_APP_STORE,
		GOG,
		STEAM_WIN
	};
	private static readonly RELEASE_TYPE releaseType = RELEASE_TYPE.STAND_ALONE_PC;
	
	public static RELEASE_TYPE getReleaseType()
	{
		return releaseType;
	}
}
