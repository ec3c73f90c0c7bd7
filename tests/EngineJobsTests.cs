using PreviewLabs;
using UnityEngine;
using Xunit;

public class EngineJobsTests
{
	[Fact]
	public void BackWorkParsesTheAtlasAndSpriteSheetShowsOneFrame()
	{
		Play.Start("GamePlay");
		GameObject background = Play.Find("Background");
		Material material = background.renderer.sharedMaterial;
		// The background shows one frame: the lower half of the texture, full width.
		Assert.Equal(0.5f, material.GetTextureOffset("_MainTex").y);
		Assert.Equal(new Vector2(1, 0.5f), material.GetTextureScale("_MainTex"));
		// The quad keeps the frame's 2:1 shape, 102.4 by 51.2.
		Assert.Equal(102.4f, background.transform.localScale.x, 3);
		Assert.Equal(51.2f, background.transform.localScale.y, 3);

		BackWork back = Play.Find("BackWork").GetComponent<BackWork>();
		Assert.Equal(new Rect(150, 512, 150, 150), back.GetRectFor("Villain2.png", "GameAtlas"));
		// An unknown name gives an empty rect and zero metadata rather than throwing.
		Assert.Equal(new Rect(0, 0, 0, 0), back.GetRectFor("Missing.png", "GameAtlas"));
		Assert.Equal(Vector2.zero, back.GetMetaDataFor("Missing"));
	}

	[Fact]
	public void SpriteSheetAnimationFollowsTimeAndChangesToAnIndex()
	{
		Play.Start("GamePlay");
		Play.Do("wait 0.1");
		GameObject villain = Play.Find("Villain(Clone)");
		Material material = villain.renderer.sharedMaterial;
		for (int i = 0; i < 3; i++)
		{
			// The frame is taken before the short wait. It runs at 8 frames a second and cycles
			// through 4, so at Time.time 0.3 the frame is (int)2.4 % 4 = 2.
			int frame = (int) (Time.time * 8) % 4;
			Play.Do("wait 0.02");
			// Frames are 150 px apart in a 1024-wide texture, so frame 2 sits at 300/1024 ≈
			// 0.2930.
			Assert.Equal(150f * frame / 1024, material.GetTextureOffset("_MainTex").x, 4);
			// Texture offsets count up from the bottom, so the pixel row 662 becomes 1 - 662/1024
			// ≈ 0.3535.
			Assert.Equal(1 - 662f / 1024, material.GetTextureOffset("_MainTex").y, 4);
			Play.Do("wait 0.1");
		}
		Assert.Equal(150f / 1024, material.GetTextureScale("_MainTex").x, 4);
		Assert.Equal(1.5f, villain.transform.localScale.x, 4);

		villain.GetComponent<SpriteSheetAnimation>().ChangeToImageIndex(3);
		// Index 3 is 3 × 150 = 450 px.
		Assert.Equal(450f / 1024, material.GetTextureOffset("_MainTex").x, 4);
	}

	[Fact]
	public void ButtonStatePressReleaseToggleAndState()
	{
		Play.Start("Menu");
		Play.Do("down PlayButton");
		Assert.True(Play.Find("PlayButton").GetComponent<ButtonState>().m_bPressed);
		Assert.Equal("PlayButtonPressed", Play.Texture("PlayButton"));
		// Releasing away from the button clears the press and restores the normal texture.
		Play.Do("up 5 5");
		Assert.False(Play.Find("PlayButton").GetComponent<ButtonState>().m_bPressed);
		Assert.Equal("PlayButton", Play.Texture("PlayButton"));

		Play.Start("GamePlay");
		Play.Do("wait 2", "click PauseButton", "down SoundButton");
		ButtonState sound = Play.Find("SoundButton").GetComponent<ButtonState>();
		Assert.True(sound.m_bPressed);
		Assert.Equal("SoundOn", Play.Texture("SoundButton"));
		sound.SetState(ButtonState.STATE.STATIC);
		Assert.Equal("SoundOff", Play.Texture("SoundButton"));
		// The enum state shows SoundOff, and the integer overload with 3 brings SoundOn back.
		sound.SetState(3);
		Assert.Equal("SoundOn", Play.Texture("SoundButton"));
	}

	[Fact]
	public void SoundSettingIsKeptAcrossANewReadOfThePreferences()
	{
		Play.Start("Menu");
		SoundManager.SetSoundEnabled(false);
		// The setting is stored as the int 1 and also reads back as a bool.
		Assert.Equal(1, Play.Pref("SoundDisabled"));
		Assert.True(PlayerPrefs.GetBool("SoundDisabled"));
		Assert.False(SoundManager.IsSoundEnabled());
		SoundManager.SetSoundEnabled(true);
		Assert.Equal(0, Play.Pref("SoundDisabled"));
	}

	[Fact]
	public void RandomNumberStaysWithinMinAndMaxBothIncluded()
	{
		bool sawMin = false, sawMax = false;
		for (int i = 0; i < 500; i++)
		{
			int n = TGUnityUtilities.RandomNumber(3, 5);
			Assert.InRange(n, 3, 5);
			sawMin |= n == 3;
			sawMax |= n == 5;
		}
		// Both bounds are included. Missing an end in 500 draws has a chance of (2/3)^500.
		Assert.True(sawMin && sawMax);
	}
}
