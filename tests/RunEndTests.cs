/*
 * Plays through the tutorial, the end of a run, the start boosters and pause, checking screens,
 * stored counters and PlayerPrefsEx records. StartRun and the tests set GlobalStorage fields
 * before the start button is clicked, because the run reads them as it loads. Hit puts a block in
 * the player's path, and HitUntilDead repeats it until no lives are left, which opens the revival
 * screen many tests build on. Steps are counted in frames, so the frame counts between clicks
 * decide which screen is open when a check runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The tutorial, the end of a run (revive, records, result screens), the start boosters and pause.</summary>
public class RunEndTests : GameTest
{
	// ---- helpers ----

	/// <summary>The main menu's start button: the tutorial when it is on, else a challenge run; the 3 s loading passes.</summary>
	void StartRun(bool tutorial, int control = 1)
	{
		StartGame();
		// Both fields are set before the click so the run starts in the mode and with the controls
		// being tested.
		GlobalStorage.m_tutorialON = tutorial ? 1 : 0;
		GlobalStorage.m_optionControl = control;
		Play("click buttonLoadGame", "frames 91");
		Assert.True(GlobalData.m_isPlaying);
	}

	/// <summary>Runs frames until the condition holds (at most max frames).</summary>
	void Until(Func<bool> condition, int max)
	{
		Assert.True(PlayUntil(condition, max));
	}

	/// <summary>Runs into a block put on the road just ahead, then waits out the 2 s of blinking after a hit.</summary>
	void Hit()
	{
		// Takes the spawner's block prefab at index 1 from the pool and puts it 1.5 ahead of the
		// player, so the following frames run into it.
		Transform block = PoolManager.Spawn(GlobalData.m_objectSpawner.objectPrefab[1].gameObject).transform;
		block.position = GlobalData.m_player.transform.position + new Vector3(0, 0, 1.5f);
		Play("frames 5");
		// The blinking time is waited out only while lives remain, because a last hit leads to
		// death instead.
		if (GlobalData.m_lives > 0) Play("frames 58");
	}

	void HitUntilDead()
	{
		// At most six hits. The assert fails if the hits did not bring the lives to zero.
		for (int i = 0; i < 6 && GlobalData.m_lives > 0; i++) Hit();
		Assert.Equal(0, GlobalData.m_lives);
	}

	static bool MusicPlaying()
	{
		// Music counts as playing if any of the five soundGamePlay sources is playing.
		for (int i = 0; i < 5; i++) if (Find("soundGamePlay" + i).GetComponent<AudioSource>().isPlaying) return true;
		return false;
	}

	[Fact]
	public void TutorialShowsItsTipsThenTheBossAndEndsCompleted()
	{
		StartGame();
		GlobalStorage.m_optionControl = 1;
		Play("click buttonLoadGame");
		Assert.True(Find("loading").active);
		// The loading screen shows one of the UI manager's tips.
		Assert.Contains(Text("loadingTip"), GlobalData.m_player.m_uiManager.m_tips);
		Play("frames 92");
		Assert.False(Find("loading").active);
		Assert.Equal("TUTORIAL\nSTART !", Text("tutorialText"));

		// The tips come in order, each with its control hint.
		string[] tips = Find("tutCollision").GetComponent<TutorialTrigger>().m_msgButton;
		// The obstacles as they appear (a lone enemy is EnemySpawner's; the tutorial's enemy row fills all lanes).
		List<string> obstacles = new List<string>();
		HashSet<Actor> active = new HashSet<Actor>();
		// Tracks actors by activation: an actor that is deactivated and later reused is new again.
		// Coins and spelling items are ignored, a frame whose only new actor is an enemy is
		// skipped, and only the first new actor of a frame is recorded.
		Action watch = () =>
		{
			List<Actor> fresh = new List<Actor>();
			foreach (Actor a in UnityEngine.Object.FindSceneObjectsOfType(typeof(Actor)) as Actor[])
				if (!a.gameObject.active) active.Remove(a);
				else if (active.Add(a) && a.tag != "coin" && a.tag != "coin2" && a.tag != "spelling") fresh.Add(a);
			if (fresh.Count > 0 && !(fresh.Count == 1 && fresh[0].tag == "enemy")) obstacles.Add(fresh[0].name);
		};
		Until(() => { watch(); return Text("gameMessage") == tips[0]; }, 600);
		Assert.True(Find("tutLeft").active);
		List<string> seen = new List<string>();
		Until(() =>
		{
			watch();
			string m = Text("gameMessage");
			// A message is added only when it differs from the last one recorded, so a message
			// held for many frames counts once.
			if (m != "" && (seen.Count == 0 || seen[seen.Count - 1] != m)) seen.Add(m);
			return m == "Here comes the boss!";
		}, 2400);
		// Drops the boss message so that only the tips are compared.
		seen.RemoveAt(seen.Count - 1);
		Assert.Equal(tips, seen.ToArray());
		// EnemySpawner's enemies pass the trigger too and move the tips on, so the boss may come
		// before the tutorial's last obstacles: those seen come in the tutorial's order.
		string[] order = { "Block1(Clone)", "SliderLow(Clone)", "SliderHigh(Clone)", "Block2(Clone)", "BigBlock(Clone)", "Enemy(Clone)",
			"Bomb(Clone)", "Block2(Clone)" };
		Assert.InRange(obstacles.Count, 3, order.Length);
		// The recorded obstacles must match the start of the tutorial's order, for as many as were
		// seen.
		Assert.Equal(order[..obstacles.Count], obstacles.ToArray());

		// The boss comes with its messages; knocked items beat it; the ready-go messages end the tutorial.
		Until(() => GameObject.FindWithTag("boss") != null, 300);
		GameObject boss = GameObject.FindWithTag("boss");
		while (!GlobalData.m_gameClear) boss.SendMessage("Attacked");
		Until(() => Text("gameMessage") == "Ready", 30);
		Until(() => Text("gameMessage") == "Go!", 90);
		Until(() => GlobalStorage.m_tutorialON == 0, 90);
		Assert.Equal("TUTORIAL\nCOMPLETED !", Text("tutorialText"));
		Assert.True(GlobalAchievement.IsArchieved(0));
		// The stored Tutorial flag is 0, so the next start skips the tutorial.
		Assert.Equal(0, PlayerPrefsEx.GetInt("Tutorial", 1));
		Play("frames 80");
		Assert.True(Find("tutorialEndPopup").active);

		// Its OK leads to the main menu, whose start button now begins a normal run.
		Play("click buttonTutorialEndOk", "frames 2");
		Assert.False(Find("tutorialEndPopup").active);
		Assert.True(Find("mainmenu").active);
		Assert.True(Find("buttonLoadGame").active);
		Assert.False(Find("startButtonLabel").active);
		Play("click buttonLoadGame", "frames 92");
		Assert.True(GlobalData.m_isPlaying);
		Assert.Equal(EStageState.E_CHALLENGE, GlobalStage.m_stageState);
	}

	[Fact]
	public void ZeroLivesOffersARevivalThenTheRunEndsOnTheGameOverScreen()
	{
		StartRun(false);
		// Exactly the first revival's price, so paying leaves no eggs.
		GlobalStorage.m_egg = 5;
		GlobalStorage.m_highScore = 10000000;
		HitUntilDead();
		Assert.NotNull(GameObject.Find("ghostEx(Clone)"));
		Play("frames 62");
		Assert.True(Find("rebirth").active);
		Assert.Equal("Revive for 5", Text("rebirthEgg"));

		Play("click buttonRebirthOK", "frames 1");
		Assert.False(Find("rebirth").active);
		Assert.Equal(2, GlobalData.m_lives);
		Assert.Equal(0, GlobalStorage.m_egg);
		Assert.True(GlobalData.m_isPlaying);

		// A long run (1000 m, an achievement worth 5 eggs), then the second revival is let run out.
		GlobalData.m_distance = 1000;
		Play("frames 70");
		HitUntilDead();
		Play("frames 62");
		// The second revival in the same run costs more: 15.
		Assert.Equal("Revive for 15", Text("rebirthEgg"));
		int stars = GlobalData.m_starCount, starsBefore = GlobalStorage.m_star;
		// Letting the offer run out ends the run, and the run's stars are added to the stored
		// total.
		Play("frames 151");
		Assert.False(Find("rebirth").active);
		Assert.Equal(starsBefore + stars, GlobalStorage.m_star);
		Assert.Equal(1, PlayerPrefsEx.GetInt("TotalPlay", 0));
		Assert.Equal((int)GlobalData.m_distance, PlayerPrefsEx.GetInt("MaxDistance", 0));
		Assert.Equal(5, GlobalStorage.m_egg);
		Assert.Equal(1, PlayerPrefsEx.GetInt("A1", 0));

		Play("frames 46");
		Assert.True(Find("gameOver").active);
		Assert.Equal(((int)GlobalData.m_totalScore).ToString(), Text("gameOver_score"));
		Assert.Equal(((int)GlobalData.m_distance).ToString(), Text("gameOver_distance"));
		Assert.Equal(stars.ToString(), Text("gameOver_star"));
		// The saved high score is kept because the run did not beat it.
		Assert.Equal("10000000", Text("gameOver_hiScore"));
		Assert.Equal(((int)GlobalData.m_distance).ToString(), Text("gameOver_maxDistance"));
		Assert.True(Find("tagLongDistance0").active);
		Assert.False(Find("tagHighScore0").active);
		Assert.Equal("Run 1,000 Meters\n", Text("newAchievement0"));
		Assert.True(Find("newAchievementTag0").active);
	}

	[Fact]
	public void WarpBoughtWithEggsRestartsTheRunFromTheCheckpoint()
	{
		StartGame();
		GlobalStorage.m_warpDistance = 1200;
		GlobalStorage.m_itemWarp = 0;
		GlobalStorage.m_egg = 40;
		GlobalStorage.m_tutorialON = 0;
		Play("click buttonLoadGame", "frames 91");
		Assert.True(Find("boosterItems").active);
		// The booster panel shows the warp price and the checkpoint distance.
		Assert.Equal("%30", Text("warpCount"));
		Assert.Equal("1200m", Text("warpDist"));

		Play("click warpButton", "frames 1");
		Assert.False(Find("boosterItems").active);
		// 40 eggs less the price of 30 leaves 10, and no warp item is stored.
		Assert.Equal(10, GlobalStorage.m_egg);
		Assert.Equal(0, GlobalStorage.m_itemWarp);
		Play("frames 31");
		// The run goes on from the checkpoint, within 10 m of 1200.
		Assert.True(GlobalData.m_distance >= 1200 && GlobalData.m_distance < 1210, "distance " + GlobalData.m_distance);
		Assert.True(GlobalData.m_isPlaying);
	}

	[Fact]
	public void EscapePausesTheRunAndResumeGoesOn()
	{
		StartRun(false);
		Assert.True(MusicPlaying());
		Play("key escape down", "key escape up");
		Assert.True(Find("pause").active);
		// The time scale is 0 while paused, so the frames played do not move the distance.
		Assert.Equal(0f, Time.timeScale);
		Assert.False(MusicPlaying());
		float distance = GlobalData.m_distance;
		Play("frames 30");
		Assert.Equal(distance, GlobalData.m_distance);

		Play("click buttonPauseResume", "frames 30");
		Assert.False(Find("pause").active);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(MusicPlaying());
		Assert.True(GlobalData.m_distance > distance);
	}

	[Theory]
	[InlineData(1, "tutLeft")]
	[InlineData(2, "tutTilt")]
	[InlineData(3, "tutSwipeLeft")]
	public void TheFirstTipAndItsHintFollowTheControlOption(int control, string hint)
	{
		StartRun(true, control);
		TutorialTrigger trigger = Find("tutCollision").GetComponent<TutorialTrigger>();
		// Control 1 uses the button tips, 2 the tilt tips and any other value the swipe tips. The
		// first tip of the matching list is awaited.
		string tip = (control == 1 ? trigger.m_msgButton : control == 2 ? trigger.m_msgTilt : trigger.m_msgSwipe)[0];
		Until(() => Text("gameMessage") == tip, 600);
		Assert.True(Find(hint).active);
	}

	[Fact]
	public void TipsShowInATutorialTurnedBackOnAfterARun()
	{
		StartRun(false);
		// Pauses, goes to the menu, opens the options, turns the tutorial on, closes the options
		// and starts again.
		Play("frames 30", "click buttonPause", "click buttonPauseMenu", "click buttonOpenOptionMenu", "click TutorialOn",
			"click buttonCloseOptionMenu", "click buttonLoadGame", "frames 91");
		Assert.True(GlobalData.m_isTutorial);
		string tip = Find("tutCollision").GetComponent<TutorialTrigger>().m_msgButton[0];
		Until(() => Text("gameMessage") == tip, 600);
	}

	[Theory]
	[InlineData(1, 4)]
	[InlineData(0, 3)]
	public void TheExtraLifeBoosterNeedsOneOwned(int owned, int lives)
	{
		StartGame();
		GlobalStorage.m_itemExtraLife = owned;
		GlobalStorage.m_tutorialON = 0;
		// Owning one extra life gives 4 lives. With none owned, the click gives nothing, the
		// button stays shown and the run keeps 3.
		Play("click buttonLoadGame", "frames 91", "click extraLife", "frames 1");
		Assert.Equal(lives, GlobalData.m_lives);
		Assert.Equal(0, GlobalStorage.m_itemExtraLife);
		Assert.Equal(0, PlayerPrefsEx.GetInt("ItemExtraLife", 0));
		Assert.Equal(owned == 0, Find("extraLife").active);
	}

	[Theory]
	[InlineData("head500", 1, 0, 520)]
	[InlineData("head1000", 0, 600, 1020)]
	public void AHeadStartFliesToItsDistance(string button, int owned, int stars, int end)
	{
		StartGame();
		// Sets the same owned count for both boosters. When none are owned, 600 stars pay for
		// head1000 and 100 are left.
		GlobalStorage.m_itemHead500 = GlobalStorage.m_itemHead1000 = owned;
		GlobalStorage.m_star = stars;
		GlobalStorage.m_tutorialON = 0;
		Play("click buttonLoadGame", "frames 91", "click " + button, "frames 1");
		Assert.False(Find("boosterItems").active);
		Assert.Equal(ItemState.E_FLY, GlobalData.m_itemState);
		Assert.Equal(0, stars == 0 ? GlobalStorage.m_itemHead500 : GlobalStorage.m_itemHead1000);
		Assert.Equal(stars == 0 ? 0 : 100, GlobalStorage.m_star);
		Until(() => GlobalData.m_itemState == ItemState.E_NONE, 600);
		// The flight ends between the row's end distance and 3 m past it.
		Assert.InRange(GlobalData.m_distance, end, end + 3);
	}

	[Theory]
	[InlineData("head500", "directStarBuy", "buttonCloseDirectStarBuy")]
	[InlineData("warpButton", "directEggBuy", "buttonCloseDirectEggBuy")]
	public void TheDirectBuyScreensStopTheRunUntilClosed(string booster, string screen, string close)
	{
		StartGame();
		// Nothing to pay with, so the booster opens its buy screen.
		GlobalStorage.m_star = GlobalStorage.m_egg = 0;
		GlobalStorage.m_itemHead500 = GlobalStorage.m_itemWarp = 0;
		GlobalStorage.m_warpDistance = 1500;
		GlobalStorage.m_tutorialON = 0;
		Play("click buttonLoadGame", "frames 91", "click " + booster, "frames 1");
		Assert.True(Find(screen).active);
		Assert.False(Find("boosterItems").active);
		float distance = GlobalData.m_distance;
		Play("frames 30");
		// The distance does not move while the buy screen is open.
		Assert.Equal(distance, GlobalData.m_distance);

		Play("click " + close, "frames 30");
		Assert.False(Find(screen).active);
		// After closing, 30 frames carry the run more than 10 m.
		Assert.True(GlobalData.m_distance > distance + 10);
	}

	[Fact]
	public void WarpBelow1000mIsRefusedAndThePanelClosesAfter3s()
	{
		StartGame();
		GlobalStorage.m_warpDistance = 900;
		GlobalStorage.m_egg = 40;
		GlobalStorage.m_tutorialON = 0;
		Play("click buttonLoadGame", "frames 91");
		// A checkpoint under 1000 m is shown as too short.
		Assert.Equal("< 1000m", Text("warpDist"));
		Play("click warpButton", "frames 40");
		// The refused warp leaves the eggs alone, and the run keeps going.
		Assert.Equal(40, GlobalStorage.m_egg);
		Assert.True(GlobalData.m_distance > 10);
		Assert.True(Find("boosterItems").active);
		Play("frames 50");
		Assert.False(Find("boosterItems").active);
	}

	[Fact]
	public void WithoutEnoughEggsReviveOpensTheEggBuyAndClosingItOffersTheRevivalAgain()
	{
		StartRun(false);
		GlobalStorage.m_egg = 0;
		HitUntilDead();
		// Waits for the revival screen, then for part of its countdown, then clicks OK with no
		// eggs.
		Play("frames 62", "frames 60", "click buttonRebirthOK", "frames 1");
		Assert.True(Find("directEggBuy").active);
		Assert.False(Find("rebirth").active);
		Play("frames 200");
		// No end screen appears while the egg shop is open.
		Assert.False(Find("gameOver").active || Find("gameClear").active);

		Play("click buttonCloseDirectEggBuy", "frames 1");
		Assert.True(Find("rebirth").active);
		// The offer comes back with its timer full and the player still at zero lives.
		Assert.Equal(1f, Find("rebirthTimer").GetComponent<UISlider>().sliderValue, 1);
		Assert.Equal(0, GlobalData.m_lives);
	}

	[Fact]
	public void ARevivalDuringASandWatchEndsItAndTheRunGoesOnAtFullSpeed()
	{
		StartRun(false);
		GlobalStorage.m_egg = 5;
		// Puts the special item prefab at index 2 ahead of the player. Picking it up halves the
		// time scale.
		Transform watch = PoolManager.Spawn(GlobalData.m_objectSpawner.m_specialItemPrefab[2].gameObject).transform;
		watch.position = GlobalData.m_player.transform.position + new Vector3(0, 0, 1.5f);
		Play("frames 5");
		Assert.Equal(0.5f, Time.timeScale);
		// One life, so the next hit kills.
		GlobalData.m_lives = 1;
		Hit();
		Until(() => Find("rebirth").active, 150);
		Play("click buttonRebirthOK", "frames 1");
		Assert.Equal(1f, Time.timeScale);
		Play("frames 200");
		Assert.True(GlobalData.m_isPlaying);
		Assert.Equal(1f, Time.timeScale);
	}

	[Theory]
	[InlineData("buttonGameOverRetry")]
	[InlineData("buttonGameOverShop")]
	[InlineData("buttonGameOverMenu")]
	public void TheGameOverButtonsDoWhatTheySay(string button)
	{
		StartRun(false);
		GlobalStorage.m_highScore = 10000000;
		HitUntilDead();
		// Declines the revival, then waits until the end screen shows. The high score is set high
		// enough that the game-over screen shows rather than the clear screen.
		Play("frames 62", "click buttonRebirthNo", "frames 46");
		Assert.True(Find("gameOver").active);

		Play("click " + button, "frames 4");
		Assert.False(Find("gameOver").active);
		Assert.Null(GameObject.Find("ghostEx(Clone)"));
		// Only retry starts a new run with 3 lives. Shop and menu each open their own screen.
		Assert.Equal(button == "buttonGameOverRetry", GlobalData.m_isPlaying && GlobalData.m_lives == 3);
		Assert.Equal(button == "buttonGameOverShop", Find("shop").active);
		Assert.Equal(button == "buttonGameOverMenu", Find("mainmenu").active);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheMostStarsTagShowsOnlyWhenTheRunBeatsTheSavedMostStars(bool beaten)
	{
		StartRun(false);
		GlobalStorage.m_highScore = 10000000;
		// A saved best of 0 is beaten by the 3 stars, while 100000 is not.
		GlobalStorage.m_mostStars = beaten ? 0 : 100000;
		GlobalData.m_starCount = 3;
		HitUntilDead();
		Play("frames 62", "click buttonRebirthNo", "frames 46");
		Assert.True(Find("gameOver").active);
		Assert.Equal(beaten, Find("tagMostStars0").active);
	}

	[Fact]
	public void ANewHighScoreShowsTheClearScreenWithItsListBackAtTheTop()
	{
		StartRun(false);
		// A saved high score of 0 makes any run a new high score, so the clear screen shows.
		GlobalStorage.m_highScore = 0;
		HitUntilDead();
		Play("frames 62", "click buttonRebirthNo", "frames 46");
		Assert.True(Find("gameClear").active);
		Assert.False(Find("gameOver").active);
		Assert.Equal(GlobalStorage.m_highScore.ToString(), Text("gameClear_hiScore"));
		Assert.Equal(((int)GlobalData.m_totalScore).ToString(), Text("gameClear_score"));
		Assert.True(Find("tagHighScore1").active);
		Play("frames 2");

		// The list was scrolled; the next clear screen shows it from the top.
		Transform list = Find("gameClearList").transform;
		Vector3 top = list.localPosition;
		// Scrolls the list 300 up, to see that the next clear screen puts it back.
		list.localPosition = top + new Vector3(0, 300, 0);
		Play("click buttonGameClearRetry", "frames 30");
		GlobalStorage.m_highScore = 0;
		HitUntilDead();
		Play("frames 62", "click buttonRebirthNo", "frames 46");
		Assert.True(Find("gameClear").active);
		Assert.Equal(top, list.localPosition);
	}

	[Theory]
	[InlineData("buttonPauseRetry")]
	[InlineData("buttonPauseMenu")]
	public void FromPauseRetryStartsANewRunAndMenuGoesHome(string button)
	{
		StartRun(false);
		Play("frames 60", "click buttonPause");
		Assert.True(Find("pause").active);
		Play("click " + button, "frames 2");
		Assert.False(Find("pause").active);
		Assert.Equal(1f, Time.timeScale);
		bool retry = button == "buttonPauseRetry";
		Assert.Equal(retry, GlobalData.m_isPlaying);
		Assert.Equal(retry, MusicPlaying());
		Assert.Equal(!retry, Find("mainmenu").active);
		// A distance under 2 means the old run is gone both after a retry and after going to the
		// menu.
		Assert.True(GlobalData.m_distance < 2);
	}

	[Fact]
	public void LeavingTheApplicationPausesTheRun()
	{
		StartRun(false);
		// Leaving the application pauses the run just as Escape does.
		Play("leave");
		Assert.True(Find("pause").active);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(MusicPlaying());
	}
}
