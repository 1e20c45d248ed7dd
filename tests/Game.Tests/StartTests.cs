/*
 * The splash scene shows its movie, is still shown after one second, and has moved to start_2
 * after three.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void SplashPlaysItsMovieThenGoesOnToTheNextScene()
	{
		Play.Start(null);
		Assert.Equal("splash", Play.Scene);
		Assert.Contains("playing", Play.Screen);
		Play.Do("wait 1");
		Assert.Equal("splash", Play.Scene);
		Play.Do("wait 2");
		Assert.Equal("start_2", Play.Scene);
	}
}
