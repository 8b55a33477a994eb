using UnityEngine;
using Xunit;

/// <summary>The intros and the screen menus, played from the start.</summary>
public class MenuTests : GameTest
{
	[Fact]
	public void IntroTapEndsTheIntroAndTheTitleTapLoadsTheGame()
	{
		Play("scene Intro", "frames 130", "tap 640 360", "frames 70");
		Assert.True(Find("titleLabel").active);
		Assert.Equal("Intro", Application.loadedLevelName);
		Play("tap 640 360", "frames 130");
		Assert.Equal("Game", Application.loadedLevelName);
	}
}
