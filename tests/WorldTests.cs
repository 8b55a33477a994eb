/*
 * Drives the game scene frame by frame through the GameTest host to check social sign-in, gifts
 * and rankings, ads, the bending road, the camera and scene effects. Each test starts the game,
 * sets shared static state in GlobalSNS, GlobalData and GlobalStorage, and then either plays
 * scripted input or calls UIManager callbacks by reflection with hand-built answers. Dispose
 * clears that static state afterwards, because it outlives each test instance. Hashtables built by
 * Dict mirror the parsed JSON the callbacks expect.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Social sign-in, ads, the curved world, the camera and the effects, played from the start.</summary>
public class WorldTests : GameTest, System.IDisposable
{
	// The curved materials are kept in a static list that a new process starts empty.
	public WorldTests() { GlobalMaterial.Reset(); }

	/// <summary>Leaves no sign-in, screen or stage state behind for the tests that follow.</summary>
	public new void Dispose()
	{
		// The class lists System.IDisposable again, so the interface maps to this hiding Dispose
		// rather than the base one. That makes the test runner reach this reset, which then ends
		// with base.Dispose.
		GlobalSNS.m_isFBLoggedIn = false;
		GlobalSNS.m_userID = string.Empty;
		GlobalSNS.m_fbScore = GlobalSNS.m_fbRank = 0;
		GlobalSNS.RemoveAllUsers(); GlobalSNS.RemoveAllAppRequests(); GlobalSNS.RemoveAllPictures();
		GlobalData.m_internetConnection = false;
		GlobalData.m_stageType = StageType.E_NORMAL;
		// A resolution changed by the UIRoot theory would otherwise carry into later tests.
		Screen.width = 1280; Screen.height = 720;
		base.Dispose();
	}

	/// <summary>
	/// Both lookups search the scene on every access, so they always reach the components of the
	/// current scene after a restart.
	/// </summary>
	static UIManager UI { get { return Find("UIManager").GetComponent<UIManager>(); } }
	static RankManager Ranks { get { return Find("UIManager").GetComponent<RankManager>(); } }

	/// <summary>Hands a UIManager callback what the sign-in plug-in would answer.</summary>
	static void Answer(string handler, object result)
	{
		// Handlers may be private, so non-public instance methods are searched as well. Every
		// handler takes two arguments: the first is always null and the second is the answer. A
		// misspelt name makes GetMethod return null, and the Invoke then throws.
		typeof(UIManager).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
			.Invoke(UI, new object[] { null, result });
	}

	/// <summary>
	/// Builds a Hashtable from alternating key and value arguments. An odd count throws on the last
	/// missing value, and a repeated key keeps its later value.
	/// </summary>
	static Hashtable Dict(params object[] kv)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i < kv.Length; i += 2) h[kv[i]] = kv[i + 1];
		return h;
	}

	/// <summary>A logged-in player "me" among friends, as the scores answer hands them (rank order).</summary>
	static void LogIn(params string[] idScore)
	{
		GlobalData.m_internetConnection = true;
		GlobalSNS.m_isFBLoggedIn = true;
		GlobalSNS.m_userID = "me";
		GlobalSNS.RemoveAllUsers();
		GlobalSNS.RemoveAllAppRequests();
		GlobalSNS.RemoveAllPictures();
		ArrayList data = new ArrayList();
		for (int i = 0; i < idScore.Length; i += 2)
		{
			// The score stays a string, as in the parsed answer, and each name is "n" plus the id,
			// so tests can check names such as "nf0".
			data.Add(Dict("user", Dict("id", idScore[i], "name", "n" + idScore[i]), "score", idScore[i + 1]));
			// Picture names are "pic" plus the id, so a row's texture can be traced back to its
			// user.
			GlobalSNS.AddPicture(idScore[i], new Texture2D(1, 1) { name = "pic" + idScore[i] });
		}
		// The scores answer comes first, then an empty requests answer, so the UI holds a full
		// ranking and no pending gifts.
		Answer("FacebookScoresHandler", Dict("data", data));
		Answer("FacebookAppRequestReceiveHandler", Dict("data", new ArrayList()));
	}

	// ---- Facebook ----

	[Fact]
	public void FacebookInitEndsWithNoConnectionAndTheLoginButton()
	{
		StartGame();
		GlobalData.m_internetConnection = true;
		// With the connection flag set, InitInternet still leaves the player logged out, shows the
		// no-connection text and offers the login button.
		Play("send UIManager InitInternet", "frames 2");
		Assert.Equal("No facebook\nConnection", Find("facebookMsg").GetComponent<UILabel>().text);
		Assert.True(Find("fbLoginButton").active);
		Assert.StartsWith("Log in to Facebook", Find("fbLoginLabel").GetComponent<UILabel>().text);
		Assert.False(GlobalSNS.m_isFBLoggedIn);
		// After 70 frames the loading screen must be gone, even though no answer ever arrived.
		Play("frames 70");
		Assert.False(Find("facebookLoadingScreen").active);
	}

	[Fact]
	public void FacebookLoginWithoutAnAnswerEndsTheLoadingScreen()
	{
		StartGame();
		// With no web answer, the loading screen opened by the click closes once WaitForWeb lets
		// the request end, and the player stays logged out.
		Play("frames 70", "click fbLoginButton");
		Assert.True(Find("facebookLoadingScreen").active);
		WaitForWeb();
		Assert.False(Find("facebookLoadingScreen").active);
		Assert.True(Find("fbLoginButton").active);
		Assert.False(GlobalSNS.m_isFBLoggedIn);
	}

	[Fact]
	public void FailedGraphRequestsEndTheLoadingScreen()
	{
		StartGame();
		Play("frames 70");
		GlobalData.m_internetConnection = true;
		GlobalSNS.m_isFBLoggedIn = true;
		// Each request kind is checked on its own. The loading screen is reopened before each one
		// so that every failure must close it again.
		UI.SetActiveFacebookLoadingScreen(true);
		Play("send UIManager FacebookMe", "frames 70");
		Assert.False(Find("facebookLoadingScreen").active);
		UI.SetActiveFacebookLoadingScreen(true);
		Play("send UIManager FacebookScores", "frames 70");
		Assert.False(Find("facebookLoadingScreen").active);
		UI.SetActiveFacebookLoadingScreen(true);
		Play("send UIManager FacebookAppRequestReceive", "frames 70");
		Assert.False(Find("facebookLoadingScreen").active);
	}

	[Fact]
	public void PostsAndLikesAddNoStars()
	{
		StartGame();
		GlobalData.m_internetConnection = true;
		GlobalSNS.m_isFBLoggedIn = true;
		GlobalStorage.m_star = 10;
		// 400 frames let the post and like flow run through before the high-score post button is
		// clicked, and the star count must stay at 10.
		Play("send UIManager FacebookPostLike", "frames 400", "click fbHighScorePostButton", "frames 10");
		Assert.Equal(10, GlobalStorage.m_star);
	}

	[Fact]
	public void ScoresFillTheTenRowsAndAPlayerPastTenthTakesTheLast()
	{
		StartGame();
		string[] users = new string[22];
		// Ten friends f0 to f9 score 1000 down to 991, in rank order, and "me" comes last with 5.
		// That puts the player eleventh, outside the ten rows.
		for (int i = 0; i < 10; i++) { users[2 * i] = "f" + i; users[2 * i + 1] = (1000 - i).ToString(); }
		users[20] = "me"; users[21] = "5";
		LogIn(users);
		// The rank and the high score come from the player's own entry: position 11 and the string
		// "5".
		Assert.Equal(11, GlobalSNS.m_fbRank);
		Assert.Equal(5, GlobalStorage.m_highScore);
		Play("frames 10");
		Rank[] rows = Ranks.m_rank;
		Assert.Equal("nf0", rows[0].m_userName.text);
		Assert.Equal("picf0", rows[0].m_userPic.mainTexture.name);
		Assert.Equal("1000", rows[0].m_score.text);
		// The tenth row is given to the player and shows the true rank "11" instead of "10".
		Assert.Equal("11", rows[9].m_rank.text);
		Assert.Equal("nme", rows[9].m_userName.text);
		// The player's own row has no gift button and uses its own frame color; friend rows show
		// the button and a different color.
		Assert.False(rows[9].m_sendGiftButton.active);
		Assert.Equal((Color)new Color32(71, 126, 208, 255), rows[9].m_frame.color);
		Assert.True(rows[0].m_sendGiftButton.active);
		Assert.Equal((Color)new Color32(89, 165, 109, 255), rows[0].m_frame.color);
	}

	[Fact]
	public void AGiftGoesOncePerDayPerFriendAndIsSaved()
	{
		StartGame();
		LogIn("f1", "300", "me", "200");
		Play("frames 10");
		Rank friend = Ranks.m_rank[0];
		// Clicking runs the button's message as a tap would.
		friend.m_sendGiftButton.GetComponent<UIButtonMessage>().Click();
		Play("frames 2");
		Assert.False(friend.m_sendGiftButton.active);
		// The gift is recorded per friend id: f1 becomes unavailable, while f2, never sent a gift,
		// stays available.
		Assert.False(GlobalStorage.IsAppRequestAvailable("f1"));
		Assert.True(GlobalStorage.IsAppRequestAvailable("f2"));
		// Rebuilding the rows must read the stored record, so the button stays hidden.
		Ranks.UpdateUserRank();
		Assert.False(friend.m_sendGiftButton.active);
	}

	[Fact]
	public void AReceivedGiftOpensTheGiftBox()
	{
		StartGame();
		LogIn("f1", "300", "me", "200");
		ArrayList data = new ArrayList
		{
			Dict("id", "m1", "from", Dict("id", "f1", "name", "nf1"), "data", "GIFT", "created_time", "t"),
			Dict("id", "m2", "from", Dict("id", "f2", "name", "nf2"), "data", "INVITATION", "created_time", "t"),
		};
		Answer("FacebookAppRequestReceiveHandler", Dict("data", data));
		Play("frames 10");
		Assert.Equal("1", Find("msgCount").GetComponent<UILabel>().text);
		Rank row = Ranks.m_appRequests[0];
		Assert.True(row.gameObject.active);
		Assert.False(Ranks.m_appRequests[1].gameObject.active);
		// This click's answer is an error, so the box stays closed until the success answer below.
		row.m_recvGiftButton.GetComponent<UIButtonMessage>().Click();
		Play("frames 2");
		Assert.False(Find("screenMysteryBox").active);   // the stand-in answers with an error
		// The open handler removes the request held in m_msgIdToRemove, so the test sets it as the
		// click would have.
		GlobalSNS.m_msgIdToRemove = "m1";
		Answer("FacebookAppRequestOpenHandler", Dict("success", true));
		// The count falls from 1 to 0, and the gift box opens with its gift title.
		Assert.Equal(0, GlobalSNS.GetAppRequestsCount());
		Assert.Equal("0", Find("msgCount").GetComponent<UILabel>().text);
		Assert.True(Find("screenMysteryBox").active);
		Assert.Equal("GIFT BOX", Find("labelTitle").GetComponent<UILabel>().text);
	}

	[Fact]
	public void ANewHighScorePassingAFriendSwapsTheirRanks()
	{
		StartGame();
		// Ranks are f1 900, f2 300 and me 200. A new best of 500 passes f2 but not f1.
		LogIn("f1", "900", "f2", "300", "me", "200");
		GlobalStorage.m_highScore = 500;
		UI.m_isHighScore = true;
		Assert.True(UI.FacebookRankingChange());
		Assert.True(Find("rankChange").active);
		// Before the animation, the passed friend shows rank 2 and the player rank 3.
		Assert.Equal("2", UI.m_rankFriend.m_rank.text);
		Assert.Equal("nf2", UI.m_rankFriend.m_userName.text);
		Assert.Equal("3", UI.m_rankMe.m_rank.text);
		// After 95 frames the two labels have swapped.
		Play("frames 95");
		Assert.Equal("3", UI.m_rankFriend.m_rank.text);
		Assert.Equal("2", UI.m_rankMe.m_rank.text);
	}

	[Fact]
	public void GlobalSNSLooksUpUsersRequestsAndPictures()
	{
		GlobalSNS.m_userID = "me";
		GlobalSNS.RemoveAllUsers(); GlobalSNS.RemoveAllAppRequests(); GlobalSNS.RemoveAllPictures();
		// Users are added with their rank position: "a" first with 50, the player second with 40.
		GlobalSNS.AddUser(1, "a", "A", "50");
		GlobalSNS.AddUser(2, "me", "Me", "40");
		Assert.Equal("a", GlobalSNS.GetFirstRankId());
		// 45 beats only the player's own 40, so no other user is passed. 60 beats "a"'s 50, so "a"
		// is returned.
		Assert.Null(GlobalSNS.GetPassedUser(45));
		Assert.Equal("a", GlobalSNS.GetPassedUser(60)["id"]);
		GlobalSNS.AddAppRequest("m1", "a", "x", "GIFT", "t");
		GlobalSNS.AddAppRequest("m2", "a", "x", "GIFT", "t");
		// Renaming by id updates the user entry and that user's stored request alike.
		GlobalSNS.SetUserNameById("a", "alice");
		Assert.Equal("alice", GlobalSNS.GetUser("a")["name"]);
		Assert.Equal("alice", GlobalSNS.GetAppRequest(1)["name"]);
		// Message ids come back in the order they were added.
		Assert.Equal(new ArrayList { "m1", "m2" }, GlobalSNS.GetMsgIdsByUserId("a"));
		GlobalSNS.RemoveAppRequestByMsgId("m1");
		Assert.Equal("m2", GlobalSNS.GetFirstRequestId());
		Texture2D t1 = new Texture2D(1, 1);
		GlobalSNS.AddPicture("a", t1);
		// A second picture for the same id is ignored, so the first texture stays. An unknown id
		// gives null.
		GlobalSNS.AddPicture("a", new Texture2D(1, 1));
		Assert.Same(t1, GlobalSNS.GetPicture("a"));
		Assert.Null(GlobalSNS.GetPicture("b"));
	}

	// ---- Twitter, video ad, GameCenter ----

	[Fact]
	public void TwitterVideoAdAndGameCenterAnswerThroughTheirStandIns()
	{
		StartGame();
		// Debug.Lines holds everything logged so far, so the failed game-center sign-in at
		// start-up is already there.
		Assert.Contains("Failed to authenticate", Debug.Lines);
		Play("click buttonOpenShopMenu", "frames 30", "click animStar", "frames 30", "click buttonTW", "click buttonPlayVideoAd", "frames 2");
		Assert.Contains("Init", Debug.Lines);
		// Single also checks that one click logs the missing-video message exactly once.
		Assert.Single(Debug.Lines, line => line == "AdColonyManager.PlayVideoAd: no video ad available");
		UI.PostTwitterWithPicture();
		Assert.Contains("TwitterAndroid post not sent: sign-in is not available in this build", Debug.Lines);
	}

	// ---- Curved world ----

	void StartRun()
	{
		StartGame();
		// With the tutorial off, loading the game and waiting 95 frames is enough for the run to
		// be playing.
		GlobalStorage.m_tutorialON = 0;
		Play("click buttonLoadGame", "frames 95");
		Assert.True(GlobalData.m_isPlaying);
	}

	/// <summary>
	/// Rails are read through sharedMaterial so the test sees the one material they hold in common.
	/// In Unity, reading renderer.material on a rail would give that renderer its own copy.
	/// </summary>
	static Vector4 Curve(string name) { return (name.StartsWith("rail") ? Find(name).renderer.sharedMaterial : Find(name).renderer.material).GetVector("_QOffset"); }

	[Fact]
	public void TheRoadBendsTowardTheStageCurveAndSwitchesSets()
	{
		StartRun();
		Assert.Equal(new Vector4(0, 0, 0, 0), Curve("road0"));
		// _Dist on the rail material starts at 80.
		Assert.Equal(80f, Find("rail0").renderer.sharedMaterial.GetFloat("_Dist"));
		GlobalData.ChangeStageLevel();   // the next stage: curve (2, 0, 80) and the second road set
		Play("frames 15");
		// After the stage change, the first road set is hidden and the second road, rail and
		// skybox are shown, with a new camera background.
		Assert.False(Find("road0").active);
		Assert.True(Find("road1").active && Find("rail1").active && Find("skybox1").active);
		Assert.Equal(new Color(1f, 0.8f, 0.5f), Find("MainCamera").GetComponent<Camera>().backgroundColor);
		// Part way through, 15 frames in, x is near half of the 2 it is heading for.
		Assert.InRange(Curve("road1").x, 0.9f, 1.1f);
		Play("frames 30");
		// By 45 frames x has reached 2 on road1, rail1 and rail0.
		Assert.Equal(2f, Curve("road1").x);
		Assert.Equal(2f, Curve("rail1").x);
		Assert.Equal(2f, Curve("rail0").x);
		// Setting curve level 1 keeps a target of magnitude 2, and road and rail stay in step.
		Play("send RoadManager SetCurveLevel 1", "frames 1");
		Assert.Equal(2f, Mathf.Abs(GlobalMaterial.m_destX));
		Assert.Equal(Curve("rail1").x, Curve("road1").x);
	}

	[Fact]
	public void CurveEasesOneValueAtATimeAndResetIsFaster()
	{
		StartRun();
		Play("send RoadManager SetCurveStage 9", "frames 45");   // past the table: (-3, 1, 70)
		Vector4 q = Curve("road0");
		// After 45 frames x has reached -3, but y is still short of 1 and _Dist is still 80. The
		// values are eased one after another, not together.
		Assert.Equal(-3f, q.x, 3);
		Assert.InRange(q.y, 0f, 0.6f);
		Assert.Equal(80f, Find("road0").renderer.material.GetFloat("_Dist"));
		Play("frames 200");
		// After 200 more frames all three targets hold: x -3, y 1 and _Dist 70.
		Assert.Equal(-3f, Curve("road0").x, 3);
		Assert.Equal(1f, Curve("road0").y, 3);
		Assert.Equal(70f, Find("road0").renderer.material.GetFloat("_Dist"));
		// The reset brings x back to 0 within 20 frames, fewer than the 45 the forward ease
		// needed.
		Play("send RoadManager ResetCurveStage", "frames 20");
		Assert.Equal(0f, Curve("road0").x);
		// On a fever stage SetCurveStage leaves the curve flat.
		GlobalData.m_stageType = StageType.E_FEVER;
		Play("send RoadManager SetCurveStage 1", "frames 30");
		Assert.Equal(0f, Curve("road0").x);
	}

	[Fact]
	public void TheRoadTextureScrollsWithSpeed()
	{
		StartRun();
		Material road = Find("road0").renderer.material;
		float before = road.GetTextureOffset("_MainTex").y;
		Play("frames 3");
		// The average over three frames evens out any single-frame difference.
		float step = (road.GetTextureOffset("_MainTex").y - before) / 3f;
		// The expected step assumes each frame advances 1/30 s. For example, a speed of 10 gives
		// -10/10/30, about -0.033 per frame.
		Assert.Equal(-GlobalData.m_speed / 10f / 30f, step, 3);
	}

	// ---- Camera ----

	[Fact]
	public void TheCameraTakesEachModeAndFollowsThePlayer()
	{
		StartGame();
		Transform rig = Find("CameraRig").transform;
		Camera cam = Find("MainCamera").GetComponent<Camera>();
		// Before a run the camera uses a 20-degree field of view, with the rig at z -3.
		Assert.Equal(20f, cam.fieldOfView);
		Assert.Equal(new Vector3(-100f, 0.8f, -3f), rig.position);
		Play("click buttonOpenShopMenu", "frames 2");
		// Opening the shop moves the rig back to z -4 without changing the field of view. Closing
		// it returns the rig to -3.
		Assert.Equal(new Vector3(-100f, 0.8f, -4f), rig.position);
		Assert.Equal(20f, cam.fieldOfView);
		Play("click buttonCloseShopMenu", "frames 2");
		Assert.Equal(new Vector3(-100f, 0.8f, -3f), rig.position);
		GlobalStorage.m_tutorialON = 0;
		Play("click buttonLoadGame", "frames 95");
		// During a run the field of view widens to 45.
		Assert.Equal(45f, cam.fieldOfView);
		// Holding right for 20 frames and then letting go for 5 moves the player clearly right
		// before the rig is checked.
		Play("send UIManager MoveRightDown", "frames 20", "send UIManager MoveRightUp", "frames 5");
		float x = GlobalData.m_player.transform.position.x;
		Assert.True(x > 0.5f);
		Assert.Equal(x, rig.position.x, 3);
		// The rig follows the player's x and rolls 5.5 degrees per unit of x. For example, x = 1
		// gives a roll of 5.5 degrees.
		Assert.Equal(Quaternion.Euler(0, 0, x * 5.5f).z, rig.rotation.z, 3);
		// The rig height is 2.5 above the player's base height.
		Assert.Equal(2.5f + GlobalData.m_player.GetBaseHeight(), rig.position.y, 3);
	}

	[Fact]
	public void APunchShakesTheCameraThenRestoresIt()
	{
		StartRun();
		Transform cam = Find("MainCamera").transform;
		Quaternion rest = cam.localRotation;
		Play("send MainCamera Punch", "frames 3");
		// Three frames after Punch, the local rotation has moved off its rest value.
		Assert.NotEqual(rest.x, cam.localRotation.x);
		Play("send MainCamera PunchZ", "frames 15");
		// After PunchZ and 15 frames, x and w are back at rest.
		Assert.Equal(rest.x, cam.localRotation.x);
		Assert.Equal(rest.w, cam.localRotation.w);
	}

	// ---- Effects ----

	[Fact]
	public void TheFadeFadesAndCallsBack()
	{
		StartRun();
		GUITexture fade = Find("fade").GetComponent<GUITexture>();
		// 61 frames into the run the fade is fully clear.
		Play("frames 61");
		Assert.Equal(0f, fade.color.a);
		int calls = 0;
		FadeInOut f = Find("fade").GetComponent<FadeInOut>();
		f.SetDelegate(delegate { calls++; });
		// The callback has not fired after 30 frames, but it fires once by 70 frames. The white
		// texture is in use and alpha ends at 0.5.
		f.FadeOutWhite();
		Play("frames 30");
		Assert.Equal(0, calls);
		Assert.Equal("white", fade.texture.name);
		Play("frames 40");
		Assert.Equal(1, calls);
		Assert.Equal(0.5f, fade.color.a);
	}

	[Fact]
	public void TheShadowStaysOnTheGroundUnderAJumpingPlayer()
	{
		StartRun();
		// Six frames after a short jump tap, the player is still in the air.
		Play("send UIManager JumpDown", "frames 1", "send UIManager JumpUp", "frames 6");
		Transform player = GlobalData.m_player.transform;
		Transform shadow = Find("shadow").transform;
		Assert.True(player.position.y > 0.3f);
		// The shadow keeps a fixed height of 0.03 and follows the player's z.
		Assert.Equal(0.03f, shadow.position.y, 3);
		Assert.Equal(player.position.z, shadow.position.z, 3);
		Assert.True(Find("playerDino").animation.IsPlaying("jump1"));
		Assert.True(Find("shadow").renderer.enabled);
	}

	[Fact]
	public void GhostGoesAfterFiveSeconds()
	{
		StartRun();
		Transform ghost = (Transform)Object.Instantiate(GlobalData.m_player.m_ghostEx, Vector3.zero, Quaternion.identity);
		// At 140 frames the ghost still exists; by 160 it is destroyed. At 30 frames per second,
		// five seconds falls between the two checks.
		Play("frames 140");
		// Unity's bool conversion is false for a destroyed object, so it tests whether the ghost
		// is gone.
		Assert.True(ghost.gameObject);
		Play("frames 20");
		Assert.False(ghost.gameObject);
	}

	[Theory]
	[InlineData(1280, 720, 640)]
	[InlineData(1024, 768, 768)]
	public void UIRootHeightFollowsTheAspect(int w, int h, int height)
	{
		// The screen size must be set before the scene starts so that UIRootEx reads it. For
		// example, 1280 by 720 gives 640, and 1024 by 768 gives 768.
		Screen.width = w; Screen.height = h;
		StartGame();
		Assert.Equal(height, Find("UIManager").GetComponent<UIRootEx>().manualHeight);
	}

	[Theory]
	[InlineData(0, "playerDino")]
	[InlineData(9, "playerDino6")]
	public void AHeadStartFlightShowsWingsAndTheFlySpeedline(int character, string model)
	{
		StartGame();
		GlobalStorage.m_currnetChar = character;
		GlobalStorage.m_tutorialON = 0;
		// The shop is opened and closed before loading so the chosen character is in place.
		Play("click buttonOpenShopMenu", "frames 2", "click buttonCloseShopMenu", "frames 2", "click buttonLoadGame", "frames 95");
		Play("send Player StartHead 100", "frames 2");
		Assert.Equal("speedline_fly", Find("Speedline").renderer.material.mainTexture.name);
		Assert.True(Find(model).animation.IsPlaying("slide1"));
		bool ownWings = character == 9;
		// Character 9 has wings of its own, so the shared wing_GEO stays hidden and the model's
		// wings play "fly".
		Assert.Equal(!ownWings, Find("wing_GEO").renderer.enabled);
		if (ownWings) Assert.True(Find(model).transform.Find("wings").animation.IsPlaying("fly"));
		// Moving the distance to 200, beyond the 100 passed to StartHead, ends the flight within
		// two frames. The speedline, wings and animations then return to running.
		GlobalData.m_distance = 200;
		Play("frames 2");
		Assert.Equal("speedline_normal", Find("Speedline").renderer.material.mainTexture.name);
		Assert.False(Find("wing_GEO").renderer.enabled);
		Assert.True(Find(model).animation.IsPlaying("run"));
		if (ownWings) Assert.True(Find(model).transform.Find("wings").animation.IsPlaying("idle"));
	}

	[Fact]
	public void TheIntroMusicOutlivesTheLoadIntoGameAndTheRestDoesNot()
	{
		StartGame();
		// After the intro scene loads the game, exactly one music object is left, marked
		// NonDestroyObject, and the intro manager is gone.
		Assert.Single(Host.SceneObjects(), g => g.name == "music");
		Assert.True(Find("music").GetComponent<NonDestroyObject>());
		Assert.DoesNotContain(Host.SceneObjects(), g => g.name == "IntroManager");
		// A later load keeps it too and drops the Game scene's scenery.
		Play("scene Title", "frames 2");
		Assert.True(Find("music"));
		Assert.DoesNotContain(Host.SceneObjects(), g => g.name == "numKey" || g.name == "water");
	}

	[Fact]
	public void TheNumberBoardShowsTheMaterialOfItsNumber()
	{
		StartGame();
		Assert.Equal(0, Find("numKey").GetComponent<NumKey>().m_number);
		// The board with number 0 shows the numKey0 material and holds only one material.
		Assert.StartsWith("numKey0", Find("numKey").renderer.material.name);
		Assert.Single(Find("numKey").renderer.sharedMaterials);
		// The rail picks its material by index the same way.
		Find("rail0").GetComponent<Rail>().SetMaterial(0);
		Assert.Equal("rail0", Find("rail0").renderer.material.name);
	}

	[Fact]
	public void TheWaterScrollsDiagonallyAndWrapsPastMinusOne()
	{
		StartGame();
		Material water = Find("water").renderer.material;
		// A speed of -0.5 moves both axes by 0.5/30 per frame, so x and y always stay equal.
		Assert.Equal(-0.5f, Find("water").GetComponent<UVAnimation>().scrollSpeed);
		float previous = water.mainTextureOffset.x;
		bool wrapped = false;
		// 75 frames cover 1.25 in total, more than one unit, so the loop must see at least one
		// wrap while the offset stays between 0 and -1.
		for (int i = 0; i < 75; i++)
		{
			Play("frames 1");
			Vector2 now = water.mainTextureOffset;
			Assert.Equal(now.x, now.y);
			// A step that would go below -1 resets the offset to exactly 0 instead of carrying the
			// remainder.
			if (previous - 0.5f / 30f < -1f) { Assert.Equal(0f, now.x); wrapped = true; }
			else Assert.Equal(previous - 0.5f / 30f, now.x, 4);
			previous = now.x;
		}
		Assert.True(wrapped);
	}

	[Theory]
	[InlineData("SkyShip", ShadowBase.ShadowType.ESky, false, true)]
	[InlineData("Enemy", ShadowBase.ShadowType.EGround, true, false)]
	public void AShadowShowsByItsParentsHeight(string prefab, ShadowBase.ShadowType type, bool onGround, bool inSky)
	{
		StartGame();
		// The sky spawner's ship and the enemy spawner's enemy, spawned through the pool as the spawners do.
		Transform source = prefab == "SkyShip"
			? Find("SkyObjectSpawner").GetComponent<SkyObjectSpawner>().m_object
			: Find("EnemySpawner").GetComponent<EnemySpawner>().m_objectPrefab[0];
		Assert.Equal(prefab, source.name);
		Transform parent = PoolManager.Spawn(source.gameObject).transform;
		ShadowBase shadow = parent.GetComponentInChildren<ShadowBase>();
		Assert.Equal(prefab + "Shadow", shadow.name);
		Assert.Equal(type, shadow.m_shadowType);
		// The shadow's parent must be the spawned object so that it tracks that object's height.
		Assert.Same(parent, shadow.m_parentObject);
		parent.position = new Vector3(1, 0, 30);
		Play("frames 2");
		// At height 0 only the ground shadow shows. At height 3 only the sky shadow shows.
		Assert.Equal(onGround, shadow.renderer.enabled);
		// A shown shadow sits at the parent's x and z, at a fixed height of 0.03.
		if (onGround) Assert.Equal(new Vector3(parent.position.x, 0.03f, parent.position.z), shadow.transform.position);
		parent.position = new Vector3(2, 3, 30);
		Play("frames 2");
		Assert.Equal(inSky, shadow.renderer.enabled);
		if (inSky) Assert.Equal(new Vector3(parent.position.x, 0.03f, parent.position.z), shadow.transform.position);
	}
}
