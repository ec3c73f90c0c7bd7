/*
 * Drives the Levels scene through Play and checks button labels, textures and stars from seeded
 * preferences, page positions after swipes and taps, and where each button or key leads. Each test
 * starts the scene again with its own preferences, then issues typed commands and reads scene
 * objects, saved preferences or the printed output.
 */
using UnityEngine;
using Xunit;

public class LevelsTests
{
	/// <summary>
	/// The page tests treat a page at x 0 as the one shown.
	/// </summary>
	static float X(string name) { return Play.Find(name).transform.position.x; }

	static string Text(string button)
	{
		return Play.Find(button).GetComponent<LevelButton>().GetText();
	}

	[Fact]
	public void ButtonsShowTheirNumberLockAndStarsAndTheFirstUnfinishedPageOpens()
	{
		// One level completed with two stars gives button 1 completed, button 2 open and button 3
		// locked, with star 2 full and star 3 empty.
		Play.Start("Levels", false, "LevelsCompletedInPack1=1 LevelsCompletedInPack1_1_Stars=2");
		Assert.Equal("1", Text("Button0_1"));
		// Button1_10 shows 20, so the second page goes on from the first: 1 × 10 + 10 = 20.
		Assert.Equal("20", Text("Button1_10"));
		Assert.Equal("LevelCompleted", Play.Texture("Button0_1"));
		Assert.Equal("LevelOpen", Play.Texture("Button0_2"));
		Assert.Equal("LevelLocked", Play.Texture("Button0_3"));
		Transform button = Play.Find("Button0_1").transform;
		Assert.Equal("StarFull", button.Find("Star2").renderer.sharedMaterial.mainTexture.name);
		Assert.Equal("StarEmpty", button.Find("Star3").renderer.sharedMaterial.mainTexture.name);
		Assert.Equal(0, X("LevelPage1"));

		// With 12 levels completed, page 2 is centred and page 1 sits at -18. Button1_3 is level
		// 10 + 3 = 13, the next level to play, so it is open.
		Play.Start("Levels", false, "LevelsCompletedInPack1=12");
		Assert.Equal(0, X("LevelPage2"));
		Assert.Equal(-18, X("LevelPage1"));
		Assert.Equal("LevelOpen", Play.Texture("Button1_3"));
	}

	[Fact]
	public void ASwipeGlidesToTheNearestPageAndATapBringsASidePage()
	{
		Play.Start("Levels");
		// While the drag from 600 to 100 is held, page 1 follows it to -10.
		Play.Do("down 600 240", "move 100 240");
		Assert.Equal(-10, X("LevelPage1"), 3);
		// After release and a one-second wait, the pages settle with page 2 centred.
		Play.Do("up 100 240", "wait 1");
		Assert.InRange(X("LevelPage2"), -0.1f, 0.1f);
		Assert.InRange(X("LevelPage1"), -18.1f, -17.9f);

		// A tap near the left edge brings page 1 back.
		Play.Do("click 5 240", "wait 1");
		Assert.InRange(X("LevelPage1"), -0.1f, 0.1f);
	}

	[Fact]
	public void APlayableLevelLoadsAfterTheLoadingScreen()
	{
		Play.Start("Levels", false, "LevelsCompletedInPack1=1");
		// The click shows the loading screen and stores CurrentLevel and ShowHelp, but GamePlay
		// only loads after the 0.2 second wait.
		string output = Play.Do("click Button0_2");
		Assert.NotNull(Play.Find("LoadingScreen(Clone)"));
		Assert.DoesNotContain("scene GamePlay", output);
		Assert.Equal(2, Play.Pref("CurrentLevel"));
		Assert.Equal(1, Play.Pref("ShowHelp"));

		Assert.Contains("scene GamePlay", Play.Do("wait 0.2"));
		Assert.Equal("Level:2", Play.Find("LevelText").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void ALockedLevelShowsTheNoticeUntilATapOrEscapeClosesIt()
	{
		// The same checks run once for each way of closing.
		foreach (string close in new string[] { "click BackButton", "key Escape" })
		{
			Play.Start("Levels");
			Play.Do("click Button0_2");
			Assert.NotNull(Play.Find("LockedScreen(Clone)"));
			// Pref returns -1 when the key is missing, so no level was chosen.
			Assert.Equal(-1, Play.Pref("CurrentLevel"));

			// Closing the notice changes no scene, and button 1 works again afterwards.
			Assert.DoesNotContain("scene", Play.Do(close));
			Assert.Null(Play.Find("LockedScreen(Clone)"));
			Play.Do("click Button0_1");
			Assert.NotNull(Play.Find("LoadingScreen(Clone)"));
		}
	}

	[Fact]
	public void BackAndEscapeLeaveForTheMenuAndCreateStartsLevelCreation()
	{
		Play.Start("Levels");
		Assert.Contains("scene Menu", Play.Do("click BackButton"));
		Play.Start("Levels");
		Assert.Contains("scene Menu", Play.Do("key Escape"));
		Play.Start("Levels");
		Play.Do("click CreateButton", "wait 0.2");
		Assert.Equal("Level:0", Play.Find("LevelText").GetComponent<TextMesh>().text);
	}

	[Fact]
	public void AButtonPressedAndLeftIsReleased()
	{
		Play.Start("Levels");
		// A press dragged off the button and released elsewhere clears the pressed flag without
		// leaving the scene.
		Play.Do("down BackButton");
		Assert.True(Play.Find("BackButton").GetComponent<ButtonState>().m_bPressed);
		Assert.DoesNotContain("scene", Play.Do("move 400 20", "up 400 20"));
		Assert.False(Play.Find("BackButton").GetComponent<ButtonState>().m_bPressed);
	}
}
