/*
 * Drives the Intro, SceneIntro, Title, Menu, GameMenu and Shop scenes through GameTest's Play
 * steps. Each test checks the active objects, the loaded level and the changed statics after a
 * given number of frames, taps or drags. The immediate-mode buttons are found again through
 * GUI.Drawn, which holds only the last frame's draws, so a "frames" step must come before reading
 * it.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The intros and the screen menus, played from the start.</summary>
public class MenuTests : GameTest
{
	/// <summary>The rectangle of the GUI button the last frame drew with that text.</summary>
	static Rect Button(string text)
	{
		// Returns the first drawn button with exactly this text, as a rectangle with its origin at
		// the top-left. A missing button throws, so the test fails with its text.
		foreach (KeyValuePair<string, KeyValuePair<Rect, string>> d in GUI.Drawn)
			if (d.Key == "button" && d.Value.Value == text) return d.Value.Key;
		throw new KeyNotFoundException("no button " + text);
	}

	static List<string> Buttons()
	{
		List<string> texts = new List<string>();
		// Collects the text of every drawn item, labels and boxes included, not only buttons.
		foreach (KeyValuePair<string, KeyValuePair<Rect, string>> d in GUI.Drawn) texts.Add(d.Value.Value);
		return texts;
	}

	[Fact]
	public void IntroTapEndsTheIntroAndTheTitleTapLoadsTheGame()
	{
		// After 130 frames a tap skips the intro. 70 frames later the title shows, and the intro
		// music is stopped at volume 0.
		Play("scene Intro", "frames 130", "tap 640 360", "frames 70");
		Assert.True(Find("titleLabel").active);
		Assert.Equal("Intro", Application.loadedLevelName);
		AudioSource music = Find("soundIntro").audio;
		Assert.False(music.isPlaying);
		Assert.Equal(0f, music.volume);
		// Tapping the title shows loading for 90 frames while Intro is still the level; by 40 more
		// frames Game has loaded.
		Play("tap 640 360", "frames 90");
		Assert.True(Find("loadingLabel").active);
		Assert.False(Find("titleLabel").active);
		Assert.Equal("Intro", Application.loadedLevelName);
		Play("frames 40");
		Assert.Equal("Game", Application.loadedLevelName);
	}

	[Fact]
	public void IntroUntappedShowsTheLogoPlaysTheIntroOutAndTheTitleWaitsForATap()
	{
		Play("scene Intro", "frames 30");
		Assert.True(Find("logoSprite").active);
		float alpha = Find("fadeSprite").GetComponent<UISlicedSprite>().color.a;
		Assert.InRange(alpha, 0.3f, 0.7f);
		Play("frames 220");
		Assert.True(Find("introSprite").active);
		Assert.False(Find("logoSprite").active);
		Assert.True(Find("soundIntro").audio.isPlaying);
		Play("frames 150");
		Assert.True(Find("titleLabel").active);
		Assert.False(Find("introSprite").active);
		Assert.False(Find("soundIntro").audio.isPlaying);
		Play("frames 300");
		Assert.Equal("Intro", Application.loadedLevelName);
		Assert.False(Find("loadingLabel").active);
	}

	[Fact]
	public void SceneIntroRunsLogoIntroTitleThenKeepsNowLoadingIntoTheGame()
	{
		Play("scene SceneIntro", "frames 100");
		Assert.True(Find("logo").active);
		Assert.False(Find("intro").active);
		Play("frames 150");
		Assert.True(Find("intro").active);
		Assert.False(Find("logo").active);
		Play("frames 170");
		Assert.True(Find("title").guiTexture.enabled);
		Assert.False(Find("intro").active);
		Assert.False(Find("nowloading").guiTexture.enabled);
		// Steps one frame at a time, for up to 120 frames, until Game loads. nowloading is still
		// enabled on that frame and gone a frame later.
		for (int i = 0; i < 120 && Application.loadedLevelName != "Game"; i++) Play("frames 1");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.True(Find("nowloading").guiTexture.enabled);
		Play("frames 1");
		Assert.Null(GameObject.FindGameObjectWithTag("nowloading"));
	}

	[Fact]
	public void TitleTapLoadsGameMenu()
	{
		Play("scene Title", "frames 10");
		Assert.Equal("Title", Application.loadedLevelName);
		Play("tap 640 360", "frames 2");
		Assert.Equal("GameMenu", Application.loadedLevelName);
	}

	[Fact]
	public void MenuStoreHighScoreAndRuleDoNothingAndStartLoadsGameMenu()
	{
		// Mouse y counts from the bottom, so these taps go from top to bottom through the three
		// buttons above Start, at y 576.
		Play("scene Menu", "frames 2", "tap 960 380", "tap 960 234", "tap 960 90", "frames 2");
		Assert.Equal("Menu", Application.loadedLevelName);
		Play("tap 960 576", "frames 2");
		Assert.Equal("GameMenu", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(0, 640, EStageState.E_TUTORIAL, EStageState.E_CHALLENGE, false)]
	[InlineData(0, 1100, EStageState.E_BEGINNER, EStageState.E_CHALLENGE, true)]
	[InlineData(1, 900, EStageState.E_ADVANCED, EStageState.E_CHALLENGE, false)]
	[InlineData(2, 640, EStageState.E_CHALLENGE, EStageState.E_TUTORIAL, false)]
	public void GameMenuModeSetsTheStageAndLoadsTheGame(int drags, int x, EStageState mode, EStageState before, bool fadesOut)
	{
		Play("scene GameMenu", "frames 10");
		// The starting state differs from the expected mode, so the check below proves the tap set
		// it.
		GlobalStage.SetStageState(before);
		for (int i = 0; i < drags; i++) Play("drag 1200 600 200 600");
		Assert.Equal("GameMenu", Application.loadedLevelName);
		FadeInOut fade = Find("fade").GetComponent<FadeInOut>();
		Play("tap " + x + " 396", "frames 2");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Equal(mode, GlobalStage.GetStageState());
		// m_fade is private, so it is read by reflection and its enum value compared by name.
		object fadeState = typeof(FadeInOut).GetField("m_fade", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fade);
		Assert.Equal(fadesOut, fadeState.ToString() == "E_FADEOUT");
	}

	[Theory]
	[InlineData("GameMenu", "BEGINNER", 640, 396)]
	[InlineData("Shop", "Glasses X 0 (500Stars)", 1000, 540)]
	public void AReleaseEndingADragOverAButtonPressesNothing(string scene, string button, int x, int y)
	{
		Play("scene " + scene, "frames 10");
		GlobalStorage.m_star = 1000;
		Play("drag 1200 " + y + " " + x + " " + y, "frames 2");
		// The mouse's y is flipped (720 - y) into GUI space to show that the release was inside
		// the button, even though neither the scene nor the stars changed.
		Assert.True(Button(button).Contains(new Vector2(x, 720 - y)));
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Equal(1000, GlobalStorage.m_star);
	}

	[Theory]
	[InlineData(200, 1200, 1, 0f)]
	[InlineData(1200, 200, 3, -1920f)]
	public void GameMenuScrollIsHeldBetweenZeroAndOneAndAHalfScreens(int from, int to, int drags, float scroll)
	{
		Play("scene GameMenu", "frames 10");
		for (int i = 0; i < drags; i++) Play("drag " + from + " 600 " + to + " 600");
		// The first TUTORIAL button sits at x 384 with no scroll. Dragging right stays at 0. Three
		// 1000-pixel drags to the left stop at -1920 (1.5 × 1280), so the button ends up at -1536.
		Assert.Equal(384f + scroll, Button("TUTORIAL").x, 1);
	}

	[Fact]
	public void GameMenuBackDoesNothingAndShopLoadsTheShop()
	{
		Play("scene GameMenu", "frames 10", "tap 100 680", "frames 2");
		Assert.Equal("GameMenu", Application.loadedLevelName);
		Play("tap 100 40", "frames 2");
		Assert.Equal("Shop", Application.loadedLevelName);
	}

	[Fact]
	public void ShopShowsTheStarsSpendsThemAndBackLoadsGameMenu()
	{
		Play("scene Shop", "frames 2");
		GlobalStorage.m_star = 1000;
		Play("frames 1");
		Assert.Contains("Stars: 1000", Buttons());
		// The two taps (an X2 upgrade and a pair of glasses) take 800 of the 1000 stars, and the
		// labels show the new level and count.
		Play("tap 400 540", "tap 1000 540", "frames 1");
		Assert.Contains("Stars: 200", Buttons());
		Assert.Contains("X2 Lv(2) Upgrade (4000)", Buttons());
		Assert.Contains("Glasses X 1 (500Stars)", Buttons());
		Play("tap 100 677", "frames 2");
		Assert.Equal("GameMenu", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(540, "m_x2Level", "X2Level")]
	[InlineData(468, "m_flyLevel", "FlyLevel")]
	[InlineData(396, "m_invincibleLevel", "InvincibleLevel")]
	[InlineData(324, "m_fireLevel", "FireLevel")]
	[InlineData(252, "m_minStarLevel", "MinStar")]
	public void ShopUpgradeChargesThePriceOfItsLevelAndRefusesWithoutEnoughStars(int y, string field, string key)
	{
		Play("scene Shop", "frames 2");
		FieldInfo level = typeof(GlobalStorage).GetField(field);
		// At level 2 an upgrade costs 1200 (1300 → 100), which is saved at once. A second tap,
		// with only 100 stars, changes nothing.
		level.SetValue(null, 2);
		GlobalStorage.m_star = 1300;
		Play("tap 400 " + y);
		Assert.Equal(3, level.GetValue(null));
		Assert.Equal(100, GlobalStorage.m_star);
		Assert.Equal(3, PlayerPrefsEx.GetInt(key, 0));
		Assert.Equal(100, PlayerPrefsEx.GetInt("Star", 0));
		Play("tap 400 " + y);
		Assert.Equal(3, level.GetValue(null));
		Assert.Equal(100, GlobalStorage.m_star);
	}

	[Theory]
	[InlineData(540, "m_itemGlasses", "ItemGlasses")]
	[InlineData(468, "m_itemHelmet", "ItemHelmet")]
	[InlineData(396, "m_itemMask", "ItemMask")]
	public void ShopItemIsBoughtForItsPriceAndRefusedWithoutEnoughStars(int y, string field, string key)
	{
		Play("scene Shop", "frames 2");
		FieldInfo count = typeof(GlobalStorage).GetField(field);
		GlobalStorage.m_star = 400;
		// The first purchase takes 300 stars (400 → 100); the second tap, with 100 stars left, is
		// refused.
		Play("tap 1000 " + y);
		Assert.Equal(1, count.GetValue(null));
		Assert.Equal(100, GlobalStorage.m_star);
		Assert.Equal(1, PlayerPrefsEx.GetInt(key, 0));
		Play("tap 1000 " + y);
		Assert.Equal(1, count.GetValue(null));
		Assert.Equal(100, GlobalStorage.m_star);
	}

	/// <summary>Every scene of the start runs and shows without a script error.</summary>
	[Theory]
	[InlineData("Intro")]
	[InlineData("SceneIntro")]
	[InlineData("Title")]
	[InlineData("Menu")]
	[InlineData("GameMenu")]
	[InlineData("Shop")]
	[InlineData("Game")]
	public void EachSceneRunsAndShowsWithoutAScriptError(string scene)
	{
		// "show" returns a text description that starts with the scene's name, and Host.Errors
		// must stay empty through all 300 frames.
		string shown = Play("scene " + scene, "frames 300", "show");
		Assert.StartsWith("scene " + scene, shown);
		Assert.Empty(Host.Errors);
	}
}
