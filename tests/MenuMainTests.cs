/*
 * Plays the Game scene's menus and save file as a user would, through the Play, Find, Text and
 * StartGame steps inherited from GameTest, and then checks the shown widgets, the statics and the
 * saved values. Every test starts with HTTP requests refused. Serve can instead point the
 * process-wide HttpClient.DefaultProxy at a loopback listener that gives one fixed answer to every
 * request. Saved writes keys before StartGame, as if an earlier run had left them. Restart
 * rebuilds the statics but keeps the save folder, so a second StartGame reads back what the first
 * run wrote.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The Game scene's main menu, options, how to play, stats and achievements, and the save file,
/// played from the start. The update server is played by a local responder that the proxy setting
/// (HttpClient.DefaultProxy) leads every request to, so nothing outside is contacted.
/// </summary>
public class MenuMainTests : GameTest, IDisposable
{
	/// <summary>
	/// DefaultProxy is process-wide, so the value from before the test is kept here and restored in
	/// Dispose; otherwise later tests would still send requests to a stopped listener.
	/// </summary>
	readonly IWebProxy m_savedProxy = HttpClient.DefaultProxy;
	TcpListener m_server;

	/// <summary>
	/// Serve(null) leaves a closed port behind the proxy, so any test that does not call Serve
	/// again sees a refused connection.
	/// </summary>
	public MenuMainTests() { Serve(null); }

	/// <summary>The update server answers this text; null: nothing answers (connection refused).</summary>
	void Serve(string answer)
	{
		// Stopping the previous listener frees its port, and its thread's blocked AcceptTcpClient
		// throws SocketException, which the catch below swallows.
		if (m_server != null) m_server.Stop();
		// Port 0 lets the system choose a free port; LocalEndpoint, read after Start, gives the
		// real port for the proxy address.
		m_server = new TcpListener(IPAddress.Loopback, 0);
		m_server.Start();
		// Each WWW builds a new HttpClient, which takes this proxy, so a request to any host lands
		// on this listener.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)m_server.LocalEndpoint).Port);
		if (answer == null) { m_server.Stop(); return; }
		// The local copy ties the thread to this listener even if a later Serve replaces m_server.
		TcpListener server = m_server;
		new Thread(() =>
		{
			try
			{
				// Every connection gets the same answer, so repeated requests all see it. The loop
				// ends only when Stop makes AcceptTcpClient throw.
				while (true)
					using (TcpClient client = server.AcceptTcpClient())
					{
						NetworkStream s = client.GetStream();
						// Waits for at least one byte of the request, up to 8192, and ignores what
						// it says; false means a closed stream returns instead of throwing.
						s.ReadAtLeast(new byte[8192], 1, false);
						byte[] body = Encoding.UTF8.GetBytes(answer);
						// Content-Length plus Connection: close tell HttpClient where the body
						// ends. For example, "1.0|Nothing new" is 15 UTF-8 bytes, so the head says
						// Content-Length: 15.
						byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
						s.Write(head, 0, head.Length);
						s.Write(body, 0, body.Length);
					}
			}
			catch (SocketException) { }
			catch (IOException) { }
		}) { IsBackground = true }.Start();
	}

	/// <summary>
	/// The plain Dispose() call cannot reach this explicit implementation, so it does not recurse;
	/// it runs the Dispose reachable from GameTest after the listener and proxy are put back.
	/// </summary>
	void IDisposable.Dispose()
	{
		m_server.Stop();
		HttpClient.DefaultProxy = m_savedProxy;
		Dispose();
	}

	/// <summary>A restart of the program: fresh engine and statics, the same save folder.</summary>
	void Restart()
	{
		// Restarted is built only for what GameTest's constructor does to the engine and statics,
		// and the instance is dropped. The folder is read first and put back afterwards, so the
		// next StartGame reads the same save.
		string folder = Application.persistentDataPath;
		new Restarted();
		Application.persistentDataPath = folder;
	}
	sealed class Restarted : GameTest { }

	/// <summary>Writes the save file as an earlier run of the program would have left it.</summary>
	static void Saved(params object[] keyValues)
	{
		// Init comes before the writes. Arguments are key/value pairs, so an odd count indexes
		// past the end, and a value that is not a boxed int makes the cast throw.
		PlayerPrefsEx.Init();
		for (int i = 0; i < keyValues.Length; i += 2) PlayerPrefsEx.SetInt((string)keyValues[i], (int)keyValues[i + 1]);
	}

	static bool Shown(string name) { return Find(name).active; }

	/// <summary>A challenge run from the main menu (tutorial off), warping to the given start.</summary>
	void StartWarpRun(int distance, int score)
	{
		// The warp values must be set before the warp button is pressed. Tutorial is switched off
		// so the start goes to a challenge run. The 92 frames match the loading time measured in
		// StartingAGameLoadsForThreeSecondsThenRunsItsMode (still loading at 85, gone by 92).
		GlobalStorage.m_warpDistance = distance;
		GlobalStorage.m_warpScore = score;
		Play("click buttonOpenOptionMenu", "click TutorialOff", "click buttonCloseOptionMenu",
			"click buttonOpenStartWindow", "click buttonLoadGameWarp", "frames 92");
	}

	/// <summary>The run's last life goes on a block; the revive offer is declined.</summary>
	void LoseTheRun()
	{
		// With one life left, a single hit ends the run. The pooled object is placed at the
		// player's x, with y 0 and z 3. 80 frames let the hit and the revive offer happen, and 50
		// more reach the game-over screen.
		GlobalData.m_lives = 1;
		Transform block = PoolManager.Spawn(GlobalData.m_objectSpawner.objectPrefab[1].gameObject).transform;
		block.position = new Vector3(GlobalData.m_player.transform.position.x, 0, 3);
		Play("frames 80", "click buttonRebirthNo", "frames 50");
	}

	[Fact]
	public void MainMenuShowsTheSavedCountsAndWithoutTheUpdateServerAsksForTheControls()
	{
		// The saved counts are shown with their prefixes ("@ 1234", "% 7"). With the connection
		// refused, the message reads "NO Internet".
		Saved("Star", 1234, "Egg", 7, "HighScore", 5000);
		StartGame();
		Assert.Equal("Ver. 1", Text("versionLabel"));
		Assert.Equal("@ 1234", Text("mainmenu_star"));
		Assert.Equal("% 7", Text("mainmenu_egg"));
		Assert.Equal("LOCAL PLAYER", Find("rank0").GetComponent<Rank>().m_userName.text);
		Assert.Equal("5000", Find("rank0").GetComponent<Rank>().m_score.text);
		Assert.Equal("NO Internet", Text("facebookMsg"));

		// After 70 frames the control chooser appears; Tilt stores 2, both in the static and in
		// the save file.
		Play("frames 70");
		Assert.True(Shown("control"));
		Play("click buttonControlTilt");
		Assert.False(Shown("control"));
		Assert.Equal(2, GlobalStorage.m_optionControl);
		Assert.Equal(2, PlayerPrefsEx.GetInt("OptionControl", 0));
	}

	[Fact]
	public void OptionsStartFromTheSavedChoicesAndSaveEachChangeAtOnce()
	{
		Saved("OptionSound", 0, "OptionVibe", 1, "Tutorial", 1, "OptionControl", 2);
		StartGame();
		Play("click buttonOpenOptionMenu", "frames 1");
		Assert.True(Shown("option"));
		UIOption option = Find("UIManager").GetComponent<UIOption>();
		// Saved OptionSound 0 checks soundOff, and saved OptionControl 2 checks Tilt rather than
		// Button.
		Assert.False(option.m_soundOn.isChecked);
		Assert.True(option.m_soundOff.isChecked);
		Assert.True(option.m_controlTilt.isChecked);
		Assert.False(option.m_controlButton.isChecked);
		Assert.True(option.m_vibeOn.isChecked);
		Assert.True(option.m_TutorialOn.isChecked);

		// Each change is saved before the menu is closed. soundOn unpauses the listener and sets
		// its volume to 1, and TutorialOff hides startButtonLabel.
		Play("click soundOn", "click vibeOff", "click TutorialOff", "click controlButton");
		Assert.False(AudioListener.pause);
		Assert.Equal(1f, AudioListener.volume);
		Assert.False(Shown("startButtonLabel"));
		Assert.Equal(1, PlayerPrefsEx.GetInt("OptionSound", -1));
		Assert.Equal(0, PlayerPrefsEx.GetInt("OptionVibe", -1));
		Assert.Equal(0, PlayerPrefsEx.GetInt("Tutorial", -1));
		Assert.Equal(1, PlayerPrefsEx.GetInt("OptionControl", -1));
		Play("click buttonCloseOptionMenu");
		Assert.False(Shown("option"));
	}

	[Fact]
	public void HowToPlayTurnsItsNinePagesByTapsAndCloses()
	{
		StartGame();
		Play("frames 70", "click buttonControlButton", "click how");
		Assert.True(Shown("howToPlay"));
		Assert.Equal("1/9", Text("pageNumber"));
		Assert.True(Shown("page0"));
		// Tap number i-1 shows page i. For example, i = 2 gives "2/9", page1 shown and page0
		// hidden. touchNext disappears only on page 9.
		for (int i = 2; i <= 9; i++)
		{
			Play("tap 640 360");
			Assert.Equal(i + "/9", Text("pageNumber"));
			Assert.True(Shown("page" + (i - 1)));
			Assert.False(Shown("page" + (i - 2)));
			Assert.Equal(i < 9, Shown("touchNext"));
		}
		// A tap on the last page stays at 9/9 instead of wrapping or closing.
		Play("tap 640 360");
		Assert.Equal("9/9", Text("pageNumber"));
		Play("click buttonCloseHowToPlay");
		Assert.False(Shown("howToPlay"));
	}

	[Fact]
	public void StatsShowTheTotalsAndAMedalForEachAchievement()
	{
		Saved("HighScore", 4321, "MaxDistance", 1500, "MostStars", 250, "TotalPlay", 12,
			"TotalDistance", 9000, "TotalStars", 3000, "TotalBossClear", 3, "A2", 1, "A7", 1, "UpdateEgg", 1);
		StartGame();
		Play("click buttonOpenStatMenu");
		Assert.True(Shown("statPanel"));
		Assert.Equal("4321", Text("stat_hiScore"));
		Assert.Equal("1500", Text("stat_longestRun"));
		Assert.Equal("250", Text("stat_mostStars"));
		Assert.Equal("12", Text("stat_totalPlay"));
		Assert.Equal("9000", Text("stat_totalDistance"));
		Assert.Equal("3000", Text("stat_totalStars"));
		Assert.Equal("3", Text("stat_totalBossClear"));
		// Of the 13 medals, only those whose A-key was saved (A2 and A7) show medal_on.
		for (int i = 0; i < 13; i++)
			Assert.Equal(i == 2 || i == 7 ? "medal_on" : "medal_off", Find("medal" + i).GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void ARunPastTheDistanceUnlocksItsAchievementOnceAndSavesItsEggs()
	{
		StartGame();
		GlobalStorage.m_highScore = 5000000;
		GlobalStorage.m_egg = 0;
		StartWarpRun(1000, 0);
		LoseTheRun();
		Assert.True(Shown("gameOver"));
		// Passing 1,000 m unlocks A1 and adds 5 eggs to the 0 set above; both the static and the
		// saved Egg become 5.
		Assert.Equal("Run 1,000 Meters\n", Text("newAchievement0"));
		Assert.Equal(1, PlayerPrefsEx.GetInt("A1", 0));
		Assert.Equal(5, GlobalStorage.m_egg);
		Assert.Equal(5, PlayerPrefsEx.GetInt("Egg", 0));

		Play("click buttonGameOverMenu");
		// The same run again gives "None" and no further eggs, because A1 is already saved.
		StartWarpRun(1000, 0);
		LoseTheRun();
		Assert.Equal("None", Text("newAchievement0"));
		Assert.Equal(5, PlayerPrefsEx.GetInt("Egg", 0));

		// Retry starts a run from 0 m, whose first hit past the checkpoint moves it.
		Play("click buttonGameOverRetry", "frames 4");
		// The retried run's distance is set straight to 1500. The saved WarpDistance may run up to
		// 10 m past it, since frames pass before the hit.
		GlobalData.m_distance = 1500;
		LoseTheRun();
		Assert.InRange(PlayerPrefsEx.GetInt("WarpDistance", 0), 1500, 1510);
	}

	[Fact]
	public void ChoicesMadeInTheGameSurviveARestart()
	{
		StartGame();
		Play("frames 70", "click buttonControlSwipe", "click buttonOpenOptionMenu",
			"click soundOff", "click vibeOff", "click TutorialOff");
		// The listener is unpaused by hand before the restart, so a paused listener afterwards can
		// only come from the saved OptionSound 0.
		AudioListener.pause = false;
		Restart();
		StartGame();
		Assert.Equal(0, GlobalStorage.m_optionSound);
		Assert.Equal(0, GlobalStorage.m_optionVibe);
		Assert.Equal(0, GlobalStorage.m_tutorialON);
		// Swipe stores 3 (Tilt is 2 and Button is 1 in the other tests).
		Assert.Equal(3, GlobalStorage.m_optionControl);
		Assert.False(Shown("startButtonLabel"));
		Assert.True(AudioListener.pause);
	}

	[Theory]
	[InlineData("2.0|Faster runs", "popUpYes")]
	[InlineData("2.0|Faster runs", "popUpNo")]
	[InlineData("1.0|Nothing new", null)]
	[InlineData("<html>Sign in to this network</html>", null)]
	public void TheUpdateServerAnswerDecidesThePopUp(string answer, string button)
	{
		Serve(answer);
		StartGame();
		// Only the "2.0|…" answer raises the pop-up, with the text after '|' as its message.
		// "1.0|…" and an HTML page raise none.
		if (button == null)
		{
			Assert.False(Shown("popUp"));
		}
		else
		{
			Assert.True(Shown("popUp"));
			Assert.Equal("New Update Available!", Text("popUpTitle"));
			Assert.Equal(answer.Split('|')[1], Text("popUpMessage"));
			Play("click " + button);
			if (button == "popUpYes")
			{
				// Yes hands one market address to Application.OpenURL, and the test stops there.
				Assert.Equal(new[] { "market://details?id=com.examplestudio.dinoboyrushgame" }, Application.OpenedURLs.ToArray());
				return;
			}
			Assert.False(Shown("popUp"));
			Assert.Empty(Application.OpenedURLs);
		}
		// Any answer from the server, even HTML, marks the connection as up and changes the
		// Facebook message from "NO Internet".
		Assert.True(GlobalData.m_internetConnection);
		Assert.Equal("No facebook\nConnection", Text("facebookMsg"));
		Play("frames 40");
		Assert.True(Shown("control"));
	}

	[Fact]
	public void FacebookLoginWithTheUpdateServerAnsweringEndsWithTheLoginButtonBack()
	{
		Serve("1.0|up to date");
		StartGame();
		Play("frames 70", "click fbLoginButton");
		// The login request goes to the same local responder; once it has been handled, the
		// loading screen is gone and the login button is back.
		WaitForWeb();
		Assert.False(Shown("facebookLoadingScreen"));
		Assert.True(Shown("fbLoginButton"));
		Assert.StartsWith("Log in to Facebook", Text("fbLoginLabel"));
		Assert.False(GlobalData.m_fbProcessing);
	}

	[Theory]
	[InlineData(1, "buttonLoadGame", EStageState.E_TUTORIAL)]
	[InlineData(0, "buttonLoadGame", EStageState.E_CHALLENGE)]
	[InlineData(0, "buttonLoadGameWarp", EStageState.E_CHALLENGE)]
	public void StartingAGameLoadsForThreeSecondsThenRunsItsMode(int tutorial, string button, EStageState mode)
	{
		StartGame();
		// These statics are set after StartGame so they override whatever the start loaded from
		// the save.
		GlobalStorage.m_tutorialON = tutorial;
		GlobalStorage.m_warpDistance = 1500;
		GlobalStorage.m_warpScore = 700;
		Play("frames 70", "click buttonControlButton", "click buttonOpenStartWindow", "click " + button);
		Assert.True(Shown("loading"));
		Assert.False(Shown("startWindow"));
		Assert.Contains(Text("loadingTip"), Find("UIManager").GetComponent<UIManager>().m_tips);
		// Loading still shows after 85 frames and is gone 7 frames later, so the switch to the
		// game happens between frame 86 and frame 92.
		Play("frames 85");
		Assert.True(Shown("loading"));
		Play("frames 7");
		Assert.False(Shown("loading"));
		Assert.False(Shown("mainmenu"));
		Assert.True(Shown("game_topLeft"));
		Assert.Equal(mode, GlobalStage.m_stageState);
		// The warp start puts the run at 1500 m or more; the other starts begin near 0.
		if (button == "buttonLoadGameWarp") Assert.True(GlobalData.m_distance >= 1500);
		else Assert.True(GlobalData.m_distance < 100);
	}

	[Theory]
	[InlineData("popUpYes")]
	[InlineData("popUpNo")]
	public void EscapeInTheMainMenuAsksToQuit(string button)
	{
		StartGame();
		// Escape must go down and then up, across two frames, for the key-down to be seen. Yes
		// requests the quit and leaves the pop-up up, while No closes it.
		Play("key escape down", "key escape up");
		Assert.True(Shown("popUp"));
		Assert.Equal("QUIT", Text("popUpTitle"));
		Play("click " + button);
		Assert.Equal(button == "popUpYes", Host.QuitRequested);
		Assert.Equal(button == "popUpYes", Shown("popUp"));
	}

	[Theory]
	[InlineData(0, true, true, true)]
	[InlineData(1, false, true, true)]
	[InlineData(2, false, false, true)]
	[InlineData(3, false, false, false)]
	public void TheModeLocksFollowTheUnlockLevel(int level, bool beginner, bool advanced, bool challenge)
	{
		StartGame();
		// Each unlock level removes one lock, in order: level 0 locks all three modes and level 3
		// locks none.
		GlobalStorage.m_unlockLevel = level;
		Play("click buttonOpenHomeMenu");
		Assert.True(Shown("buttonChallenge"));
		Assert.Equal(beginner, Shown("lockBeginner"));
		Assert.Equal(advanced, Shown("lockAdvanced"));
		Assert.Equal(challenge, Shown("lockChallenge"));
	}

	[Theory]
	[InlineData("controlTilt", 2)]
	[InlineData("buttonControlSlide", 3)]
	[InlineData("buttonControlTiltEx", 4)]
	public void EachControlChoiceIsSaved(string button, int control)
	{
		StartGame();
		Play("click buttonOpenOptionMenu", "click " + button);
		Assert.Equal(control, GlobalStorage.m_optionControl);
		Assert.Equal(control, PlayerPrefsEx.GetInt("OptionControl", 0));
	}

	[Fact]
	public void SoundOffPausesAndMutesTheListener()
	{
		StartGame();
		AudioListener.pause = false;
		AudioListener.volume = 1f;
		Play("click buttonOpenOptionMenu", "click soundOff");
		Assert.True(AudioListener.pause);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(0, PlayerPrefsEx.GetInt("OptionSound", -1));
	}

	[Theory]
	[InlineData("vibeOn", 1)]
	[InlineData("vibeOff", 0)]
	public void AHitVibratesOnlyWithVibrationOn(string button, int vibrations)
	{
		StartGame();
		GlobalStorage.m_optionControl = 1;
		Play("click buttonOpenOptionMenu", "click " + button, "click TutorialOff", "click buttonCloseOptionMenu",
			"click buttonLoadGame", "frames 92");
		// Vibrations are counted from the start of the run. One block hit leaves 2 lives and adds
		// exactly one vibration, or none with vibration off.
		int before = Handheld.VibrateCount;
		Transform block = PoolManager.Spawn(GlobalData.m_objectSpawner.objectPrefab[1].gameObject).transform;
		block.position = new Vector3(GlobalData.m_player.transform.position.x, 0, 3);
		Play("frames 10");
		Assert.Equal(2, GlobalData.m_lives);
		Assert.Equal(vibrations, Handheld.VibrateCount - before);
	}

	[Fact]
	public void TutorialOnShowsTheStartButtonLabelAgain()
	{
		StartGame();
		Play("click buttonOpenOptionMenu", "click TutorialOff", "click TutorialOn");
		Assert.True(Shown("startButtonLabel"));
		Assert.Equal(1, PlayerPrefsEx.GetInt("Tutorial", -1));
	}

	[Fact]
	public void AScoreOf50000UnlocksItsAchievement()
	{
		StartGame();
		GlobalStorage.m_highScore = 5000000;
		// A warp start at a score of 45,000 lets the run reach 50,000, which unlocks A4.
		StartWarpRun(900, 45000);
		LoseTheRun();
		Assert.Equal("Score 50,000 Points\n", Text("newAchievement0"));
		Assert.Equal(1, PlayerPrefsEx.GetInt("A4", 0));
	}

	[Fact]
	public void EarlierAchievementsGrantTheirEggsOnceOnAnUpdate()
	{
		Saved("Egg", 2, "A3", 1, "A8", 1);
		StartGame();
		// Two saved achievements raise the eggs from 2 to 32 (30 more). UpdateEgg set to 1 keeps
		// the second start, after Restart, from granting them again.
		Assert.Equal("% 32", Text("mainmenu_egg"));
		Assert.Equal(32, PlayerPrefsEx.GetInt("Egg", 0));
		Assert.Equal(1, PlayerPrefsEx.GetInt("UpdateEgg", 0));
		Restart();
		StartGame();
		Assert.Equal("% 32", Text("mainmenu_egg"));
	}

	[Fact]
	public void ResetSavedDataDeletesTheSave()
	{
		Saved("Star", 900);
		StartGame();
		// The reset button sits inside the how-to-play window, so that window is opened first.
		Play("click how", "click buttonResetSavedData");
		Restart();
		StartGame();
		Assert.Equal("@ 0", Text("mainmenu_star"));
	}

	[Fact]
	public void EveryStoredValueIsReadBackUnderItsKeyEncrypted()
	{
		// keys[i] is read into fields[i], so the two arrays must stay the same length and in the
		// same order. Neighbouring entries get different values (3 and 4), so two swapped
		// neighbours would fail.
		string[] keys = { "UpdateEgg", "Star", "Egg", "MaxDistance", "HighScore", "MostStars", "TotalPlay", "TotalDistance",
			"TotalStars", "TotalBossClear", "X2Level", "FlyLevel", "InvincibleLevel", "FireLevel", "MinStar", "MagnetLevel",
			"SandwatchLevel", "ItemGlasses", "ItemHelmet", "ItemMask", "ItemExtraLife", "ItemHead500", "ItemHead1000",
			"ItemWarp", "star10k", "star50k", "star100k", "OptionSound", "OptionControl", "OptionVibe", "UnlockChar",
			"CurrentChar", "PostSNS", "Tutorial", "WarpDistance", "WarpScore", "WarpMultiplier", "WarpStage" };
		string[] fields = { "m_updateEgg", "m_star", "m_egg", "m_maxDistance", "m_highScore", "m_mostStars", "m_totalPlay",
			"m_totalDistance", "m_totalStars", "m_totalBossClear", "m_x2Level", "m_flyLevel", "m_invincibleLevel",
			"m_fireLevel", "m_minStarLevel", "m_magnetLevel", "m_sandwatchLevel", "m_itemGlasses", "m_itemHelmet",
			"m_itemMask", "m_itemExtraLife", "m_itemHead500", "m_itemHead1000", "m_itemWarp", "m_star10K", "m_star50K",
			"m_star100K", "m_optionSound", "m_optionControl", "m_optionVibe", "m_unlockChar", "m_currnetChar", "m_postSNS",
			"m_tutorialON", "m_warpDistance", "m_warpScore", "m_warpMultiplier", "m_warpStage" };
		StartGame();
		for (int i = 0; i < keys.Length; i++) PlayerPrefsEx.SetInt(keys[i], 3 + i % 2);
		PlayerPrefsEx.SetFloat("WarpSpeed", 17.5f);
		Restart();
		StartGame();
		for (int i = 0; i < keys.Length; i++)
			Assert.True(3 + i % 2 == (int)typeof(GlobalStorage).GetField(fields[i]).GetValue(null), keys[i]);
		Assert.Equal(17.5f, GlobalStorage.m_warpSpeed);
		string file = File.ReadAllText(Path.Combine(Application.persistentDataPath, "dinoboyrushdata.txt"));
		// The float is read back exactly, yet "17.5" must not appear as plain text in the save
		// file.
		Assert.DoesNotContain("17.5", file);
	}
}
