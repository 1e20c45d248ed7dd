// Scene builders: the game's start, the splash movie (ZalrizoSplashLogic), which goes on to "start_2".
using UnityEngine;

public static partial class Scenes
{
	[Scene("splash", 0)]
	static void Splash()
	{
		Cam();
		GameObject video = Obj("video");
		MovieTexture movie = new MovieTexture();
		movie.name = "splash";
		Material material = new Material();
		material.mainTexture = movie;
		Add<MeshRenderer>(video).material = material;
		Add<AudioSource>(video);
		Add<ZalrizoSplashLogic>(Obj("SplashLogic"), s => s.video = video);
	}
}
