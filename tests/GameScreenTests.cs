using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class GameScreenTests
{
	static Vector3 CameraPosition { get { return Camera.main.transform.position; } }

	static readonly string[] PullTheBall = { "down SlingBall(Clone)", "move 51 240", "up 51 240" };

	static void WriteLevel(int number, string text)
	{
		// Writes over the built Resources. The tests write only levels 91 to 93, so the levels
		// other tests load stay as built.
		File.WriteAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Pack1", "Level" + number + ".txt"), text);
	}

	// The level as the host's level command prints it, after the game's own log lines.
	static string Level()
	{
		// Keeps only the last printed line, which follows the game's log output.
		return Play.Do("level").Trim().Split('\n')[^1];
	}

	[Fact]
	public void PauseStopsTheGameUntilContinueAndMenuButtonLeaves()
	{
		Play.Start("GamePlay");
		Play.Do("wait 2", "click PauseButton");
		Assert.NotNull(Play.Find("PauseScreen(Clone)"));
		// While paused, a pull launches nothing and a drag leaves the camera in place.
		Assert.DoesNotContain("MinionLaunch", Play.Do(PullTheBall));
		Play.Do("down 600 300", "move 400 300", "up 400 300");
		Assert.Equal(0, CameraPosition.x);

		Play.Do("click ContinueButton", "wait 0.2");
		Assert.Null(Play.Find("PauseScreen(Clone)"));
		Play.Do("down 600 300", "move 400 300", "up 400 300");
		// A 200 px drag to the left moves the camera 12 units, at 0.06 per pixel.
		Assert.Equal(12, CameraPosition.x, 3);
		Assert.Contains("MinionLaunch", Play.Do(PullTheBall));

		Play.Do("click PauseButton");
		Assert.Contains("scene Menu", Play.Do("click MenuButton"));
	}

	[Fact]
	public void SoundButtonSwitchesTheMusicAndStoresTheSetting()
	{
		Play.Start("GamePlay");
		Play.Do("wait 2", "click PauseButton");
		Assert.Equal("SoundOn", Play.Texture("SoundButton"));
		Play.Do("click SoundButton");
		Assert.Equal("SoundOff", Play.Texture("SoundButton"));
		Assert.False(Play.Find("GameController").audio.isPlaying);
		Assert.Equal(1, Play.Pref("SoundDisabled"));

		Play.Do("click SoundButton");
		Assert.Equal("SoundOn", Play.Texture("SoundButton"));
		Assert.True(Play.Find("GameController").audio.isPlaying);
		Assert.Equal(0, Play.Pref("SoundDisabled"));
	}

	[Fact]
	public void WithSoundOffNoClipPlays()
	{
		Play.Start("GamePlay");
		SoundManager.SetSoundEnabled(false);
		string output = Play.Do("wait 2", "down SlingBall(Clone)", "move 51 240", "up 51 240", "wait 7");
		Assert.Contains("element killed", output);
		// No output starting with "sound " may appear while sound is off.
		Assert.DoesNotContain("sound ", output);
	}

	[Fact]
	public void BackAndMenuKeysShowTheRatingScreenWithAdsOnlyWhenAppsAreListed()
	{
		Play.Start("GamePlay");
		Play.Do("key Escape");
		Assert.NotNull(Play.Find("RatingScreenWithoutAds(Clone)"));
		Play.Do("down 600 300", "move 400 300", "up 400 300");
		Assert.Null(Play.Find("PauseScreen(Clone)"));

		// The app list is shared state. It is cleared in finally so later tests get the screen
		// without ads.
		SeldeZo.SharedSeldeZo().m_apps.Add("an app");
		try
		{
			Play.Start("GamePlay");
			Play.Do("key Menu");
			Assert.NotNull(Play.Find("RatingScreen(Clone)"));
			Assert.Null(Play.Find("RatingScreenWithoutAds(Clone)"));
		}
		finally
		{
			SeldeZo.SharedSeldeZo().m_apps.Clear();
		}
	}

	[Fact]
	public void DraggingPansTheCameraAgainstTheFingerUpToTheEndPoints()
	{
		Play.Start("GamePlay");
		Play.Do("wait 2", "down 700 300", "move 400 300");
		// 300 px of drag moves the camera 18 units against the finger, at 0.06 per pixel.
		Assert.Equal(18, CameraPosition.x, 3);
		Play.Do("move 100 300");
		Assert.Equal(36, CameraPosition.x, 3);
		Play.Do("move 50 300");
		// Camera x is held between -6 and 36. Further drag past an end changes nothing.
		Assert.Equal(36, CameraPosition.x, 3);
		Play.Do("move 750 300", "move 790 300");
		Assert.Equal(-6, CameraPosition.x, 3);
		Play.Do("move 795 300", "up 795 300");
		Assert.Equal(-6, CameraPosition.x, 3);
	}

	[Fact]
	public void PinchZoomsWithinTheZoomBounds()
	{
		Play.Start("GamePlay");
		Play.Do("wait 2", "pinch 50");
		// Zoom keeps z between -35 and -15 however far the pinch goes.
		Assert.Equal(-21, CameraPosition.z, 3);
		Play.Do("pinch 200");
		Assert.Equal(-15, CameraPosition.z, 3);
		Play.Do("pinch -500");
		Assert.Equal(-35, CameraPosition.z, 3);
	}

	// Level 1's two villains fall to one throw; its score is the percent of points won plus 10
	// a ball left. Stars and the completed mark are only ever raised.
	[Theory]
	[InlineData(3, 1, "", 3, 3, 91)]
	[InlineData(2, 1, "", 2, 2, 91)]
	[InlineData(1, 3, "LevelsCompletedInPack1_91_Stars=2 LevelsCompletedInPack1=95", 1, 2, 95)]
	[InlineData(1, 4, "", 0, -1, 91)]
	public void StarsFollowTheScoreAndOnlyRise(int balls, int woods, string prefs, int stars, int storedStars, int completed)
	{
		// Every case shares the villains; the cases show stars falling as woods are added. Woods
		// are placed 2 units apart starting at x 20.
		string level = balls + "::4::Villain%-6%-4.25%0%0::Villain%-6%-2.75%0%0";
		for (int i = 0; i < woods; i++)
			level += "::Wood%" + (20 + 2 * i) + "%-3.5%0%0";
		WriteLevel(91, level);
		// Stored stars of 2 and a completed mark of 95 stay when this run earns less.
		Play.Start("GamePlay", false, "CurrentLevel=91 " + prefs);
		Play.Do("wait 2", "down SlingBall(Clone)", "move 51 240", "up 51 240", "wait 7");
		Assert.NotNull(Play.Find("LevelCompleted(Clone)"));
		Assert.Equal(stars, Play.Pref("CurrentStars"));
		Assert.Equal(storedStars, Play.Pref("LevelsCompletedInPack1_91_Stars"));
		Assert.Equal(completed, Play.Pref("LevelsCompletedInPack1"));
	}

	[Fact]
	public void LevelZeroStartsCreationAndALevelIsWrittenAsItIsRead()
	{
		Play.Start("GamePlay", false, "CurrentLevel=0");
		Assert.Contains("Level:0", Play.Find("LevelText").GetComponent<TextMesh>().text);
		Assert.Equal(4, Camera.main.transform.childCount - 2);
		// An empty level writes back as just the first two fields.
		Assert.Equal("3::4", Level());

		Play.Start("GamePlay");
		string level1 = Level();
		Assert.Equal("3::4::Villain%-6%-4.25%0%0::Villain%-6%-2.75%0%0::Wood%0%-3.5%0%0", level1);
		WriteLevel(92, "3::4.5::Rock%2%-4%0%0.5");
		Play.Start("GamePlay", false, "CurrentLevel=92");
		Assert.Equal("3::4.5::Rock%2%-4%0%0.5", Level());

		// On a device whose locale writes a decimal comma, level 1 is read and written the same.
		Play.Start("Levels");
		// The culture is switched before the level loads, so parsing runs under a decimal comma.
		// The finally restores it for later tests.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Play.Do("click Button0_1", "wait 1");
			Assert.Equal(level1, Level());
		}
		finally
		{
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		}
	}

	[Fact]
	public void TheLastBallStillKnocksOutAVillainAfterItsTimeHasRunOut()
	{
		WriteLevel(93, "1::1::Villain%-10%-4.25%0%0");
		Play.Start("GamePlay", false, "CurrentLevel=93");
		// The only ball has not hit after one second, and the kill still counts later.
		Assert.DoesNotContain("element killed", Play.Do("wait 2", "down SlingBall(Clone)", "move 101 190", "up 101 190", "wait 1"));
		Assert.Contains("element killed : Villain", Play.Do("wait 1"));
		Play.Do("wait 5");
		Assert.NotNull(Play.Find("LevelCompleted(Clone)"));
		Assert.Null(Play.Find("LevelFailed(Clone)"));
	}

	[Fact]
	public void HelpShowsOnceOverThePausedGameAndCloseOrEscapeResumes()
	{
		foreach (string close in new string[] { "click CloseButton", "key Escape" })
		{
			Play.Start("GamePlay", false, "ShowHelp=1");
			Play.Do("wait 2");
			Assert.NotNull(Play.Find("HelpScreen(Clone)"));
			// The flag is cleared once help has shown, so the screen does not show again.
			Assert.Equal(0, Play.Pref("ShowHelp"));
			Assert.DoesNotContain("MinionLaunch", Play.Do(PullTheBall));
			Play.Do("down 600 300", "move 400 300", "up 400 300");
			Assert.Equal(0, CameraPosition.x);

			Play.Do(close, "wait 0.2");
			Assert.Null(Play.Find("HelpScreen(Clone)"));
			Play.Do("down 600 300", "move 400 300", "up 400 300");
			Assert.Equal(12, CameraPosition.x, 3);
			Assert.Contains("MinionLaunch", Play.Do(PullTheBall));
		}
	}
}
