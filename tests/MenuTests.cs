/*
 * Checks the Menu scene: Play leads to Levels, and Help opens a screen that blocks the menu until
 * Close is released on it or Escape is pressed. Quitting from GamePlay must print the end of the
 * analytics session.
 */
using Xunit;

public class MenuTests
{
	[Fact]
	public void PlayButtonLeadsToTheLevelsScreen()
	{
		Play.Start("Menu");
		Assert.Contains("scene Levels", Play.Do("click PlayButton"));
	}

	[Fact]
	public void HelpButtonPausesTheMenuUnderTheHelpUntilCloseButtonIsReleased()
	{
		Play.Start("Menu");
		Play.Do("click HelpButton");
		Assert.NotNull(Play.Find("HelpScreen(Clone)"));
		// While help is open, a click on Play leaves the scene as it is.
		Assert.DoesNotContain("scene", Play.Do("click PlayButton"));

		Play.Do("down CloseButton");
		Assert.Equal("CloseButtonPressed", Play.Texture("CloseButton"));
		Play.Do("up CloseButton", "wait 0.1");
		Assert.Null(Play.Find("HelpScreen(Clone)"));
		Assert.Contains("scene Levels", Play.Do("click PlayButton"));
	}

	[Fact]
	public void HelpClosesAtOnceOnEscapeAndAReleaseElsewhereOnlyReleases()
	{
		Play.Start("Menu");
		// Releasing at 5,5 after pressing Close keeps help open and restores the normal texture.
		Play.Do("click HelpButton", "down CloseButton", "up 5 5");
		Assert.NotNull(Play.Find("HelpScreen(Clone)"));
		Assert.Equal("CloseButton", Play.Texture("CloseButton"));

		Play.Do("key Escape");
		Assert.Null(Play.Find("HelpScreen(Clone)"));
		Assert.Contains("scene Levels", Play.Do("click PlayButton"));
	}

	[Fact]
	public void QuittingTheGameEndsTheAnalyticsSession()
	{
		Play.Start("GamePlay");
		Assert.Contains("analytics session ended", Play.Do("quit"));
	}
}
