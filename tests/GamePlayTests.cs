using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GamePlayTests
{
	// Pulls the live ball back to the screen point and lets it go.
	static string Throw(string to)
	{
		// Releasing where the drag ended makes that point the throw.
		return Play.Do("down SlingBall(Clone)", "move " + to, "up " + to);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void PullingTheBallBackKnocksOutTheVillainsAndCompletesTheLevel(bool android)
	{
		Play.Start("GamePlay", android);
		Play.Do("wait 2");
		string output = Throw("51 240") + Play.Do("wait 2");
		// Both villains fall to the one throw, but the completed screen waits for the later pause.
		Assert.Equal(2, Regex.Matches(output, "element killed : Villain").Count);
		Assert.Null(Play.Find("LevelCompleted(Clone)"));

		Play.Do("wait 5");
		Assert.NotNull(Play.Find("LevelCompleted(Clone)"));
		Assert.Equal(1, Play.Pref("LevelsCompletedInPack1"));
		Assert.Equal(3, Play.Pref("LevelsCompletedInPack1_1_Stars"));
		Assert.Equal(3, Play.Pref("CurrentStars"));
	}

	[Fact]
	public void ThrowingEveryBallWithoutAHitShowsTheLevelFailed()
	{
		Play.Start("GamePlay");
		Play.Do("wait 2");
		for (int i = 0; i < 3; i++)
		{
			Assert.Null(Play.Find("LevelFailed(Clone)"));
			Throw("140 240");
			Play.Do("wait 5");
		}
		Play.Do("wait 2");
		Assert.NotNull(Play.Find("LevelFailed(Clone)"));
		Assert.Null(Play.Find("LevelCompleted(Clone)"));
		// -1 is Pref's default for a key never written, so no completion was stored.
		Assert.Equal(-1, Play.Pref("LevelsCompletedInPack1"));
	}
}
