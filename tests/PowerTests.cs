/*
 * Drives a challenge run with scripted input and frame steps to check the power-ups, fever time
 * and the boss stage against the game's global state. Every test begins with StartChallenge, which
 * sets storage fields before the start button is clicked. The other helpers either steer the run
 * or read the scene: SpecialMovement forces the random draw, FightBoss steers into boss drops, and
 * Obstacles, Blinks and HudTimer read what is shown. The tests share the static Global* fields,
 * which they both assign and assert on. A value a test assigns only takes effect once the frames
 * after it are played.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Power-ups, fever time and the boss stage in a challenge run started from the main menu.</summary>
public class PowerTests : GameTest
{
	// ---- helpers ----

	/// <summary>The main menu's start button with the tutorial off: a challenge run once the loading screen is done.</summary>
	void StartChallenge()
	{
		StartGame();
		// These fields are set after StartGame and before the click, so the run loads with the
		// tutorial off, character 0 and every power-up at level 1. The fire test raises
		// m_fireLevel afterwards.
		GlobalStorage.m_tutorialON = 0;
		GlobalStorage.m_currnetChar = 0;
		GlobalStorage.m_x2Level = GlobalStorage.m_flyLevel = GlobalStorage.m_invincibleLevel = GlobalStorage.m_fireLevel = 1;
		// The frames after the click let loading finish, so the run state below can already be
		// asserted.
		Play("click buttonLoadGame", "frames 92");
		Assert.True(GlobalData.m_isPlaying);
		Assert.Equal(EStageState.E_CHALLENGE, GlobalStage.m_stageState);
	}

	/// <summary>The extreme reward (SpecialMovement) with the random draw made to pick the given power-up.</summary>
	void SpecialMovement(ItemState state)
	{
		// A draw counts for the state when it lies in min..min+99. For example, E_FLY accepts
		// 101..200 and E_X2 accepts 0..99.
		int min = new Dictionary<ItemState, int> { { ItemState.E_X2, 0 }, { ItemState.E_FLY, 101 }, { ItemState.E_INVINCIBLE, 201 }, { ItemState.E_FIRE, 301 } }[state];
		int seed = 1;
		// Tries seeds from 1 upward until System.Random with that seed draws into the band. The
		// loop ends at the first seed that does.
		while (true)
		{
			int v = new System.Random(seed).Next(0, 400);
			if (v >= min && v <= min + 99) break;
			seed++;
		}
		// The seed is given to UnityEngine.Random just before the message. The assert that follows
		// confirms the game picked the requested state.
		UnityEngine.Random.seed = seed;
		Play("send Player SpecialMovement");
		Assert.Equal(state, GlobalData.m_itemState);
	}

	static Player Player { get { return GlobalData.m_player; } }
	/// <summary>
	/// The camera is looked up by tag on each access, so it follows whatever object carries the
	/// MainCamera tag at that moment.
	/// </summary>
	static Transform Camera { get { return GameObject.FindGameObjectWithTag("MainCamera").transform; } }
	/// <summary>
	/// The speedline texture's name tells which speedline is shown, such as speedline_fly or
	/// speedline_normal.
	/// </summary>
	static string SpeedLine { get { return Find("Speedline").renderer.material.mainTexture.name; } }
	static Renderer Skin { get { return GameObject.FindGameObjectWithTag("playerskin").renderer; } }

	/// <summary>The skin blinks: over a few frames it is seen both hidden and shown.</summary>
	bool Blinks()
	{
		// Samples eight single frames. The result is true only if the skin was disabled in at
		// least one of them and enabled in another, so a skin that stays on, or stays off, gives
		// false.
		bool hidden = false, shown = false;
		for (int i = 0; i < 8; i++)
		{
			Play("frames 1");
			if (Skin.enabled) shown = true; else hidden = true;
		}
		return hidden && shown;
	}

	/// <summary>
	/// Plays as a player fighting the boss: moves to the lane of the next boss drop on the road ahead
	/// (touch buttons held for a frame) and slides into it; stops when the condition holds.
	/// </summary>
	bool FightBoss(Func<bool> until, int max)
	{
		// The condition is checked before each frame, so a condition that already holds costs no
		// frame. After max frames one final check decides the result.
		for (int f = 0; f < max; f++)
		{
			if (until()) return true;
			Actor next = null;
			// The target is the nearest bounce or breakable Actor flagged m_bossDrop with z
			// between 0.5 and 13. Drops outside that band are ignored.
			foreach (GameObject g in GameObject.FindGameObjectsWithTag("bounce").Concat(GameObject.FindGameObjectsWithTag("breakable")))
			{
				Actor a = g.GetComponent<Actor>();
				float z = g.transform.position.z;
				if (a == null || !a.m_bossDrop || z < 0.5f || z > 13f) continue;
				if (next == null || z < next.transform.position.z) next = a;
			}
			string held = null;
			if (next != null)
			{
				// More than half a unit sideways steers toward the drop, so a dx of 1.2 holds
				// MoveRight. Once aligned, the player slides only if the drop is nearer than 4 and
				// the player is running.
				float dx = next.transform.position.x - Player.transform.position.x;
				if (dx > 0.5f) held = "MoveRight";
				else if (dx < -0.5f) held = "MoveLeft";
				else if (next.transform.position.z < 4f && Player.GetMoveState() == Player.MoveState.E_RUNNING) held = "Slide";
			}
			// A control is pressed for exactly one frame: Down, one frame, then Up.
			if (held != null) Play("send UIManager " + held + "Down");
			Play("frames 1");
			if (held != null) Play("send UIManager " + held + "Up");
		}
		return until();
	}

	/// <summary>The obstacles on the road (not the ships above it).</summary>
	static IEnumerable<GameObject> Obstacles()
	{
		// Each tag is searched in turn. Only objects with an Actor and a y below 2 are yielded,
		// which leaves out anything higher than the road.
		foreach (string tag in new[] { "bigblock", "breakable", "bounce", "slider", "enemy", "explosion", "saw", "trap" })
			foreach (GameObject g in GameObject.FindGameObjectsWithTag(tag))
				if (g.GetComponent<Actor>() != null && g.transform.position.y < 2f) yield return g;
	}

	static Boss CurrentBoss { get { return GlobalData.m_currentBoss; } }

	/// <summary>
	/// A missing boss counts as dead, so the check stays true after the boss object is gone.
	/// </summary>
	static bool BossDead { get { return CurrentBoss == null || CurrentBoss.m_life <= 0; } }

	/// <summary>The run reaches the boss distance as it would by running.</summary>
	void ReachBoss()
	{
		// Setting the distance straight to the boss distance skips the running. The two frames let
		// the game switch the stage type.
		GlobalData.m_distance = GlobalData.m_nextBossDistance;
		Play("frames 2");
		Assert.Equal(StageType.E_BOSS, GlobalData.m_stageType);
	}

	/// <summary>The HUD's challenge timer as shown (digit sprites, slot 2 the dot), e.g. "29.50".</summary>
	static string HudTimer()
	{
		UIGameHUD hud = Player.m_uiHUD;
		string s = "";
		// Slots are read from 4 down to 0 so the characters come out in display order. Disabled
		// slots are skipped, so 9.50 is shorter than 28.40. Slot 2 always gives the dot, and the
		// other slots have Score_ stripped from their sprite name.
		for (int i = 4; i >= 0; i--)
		{
			UISprite sprite = hud.m_time[i].GetComponent<UISprite>();
			if (sprite.enabled) s += i == 2 ? "." : sprite.spriteName.Replace("Score_", "");
		}
		return s;
	}

	[Fact]
	public void X2GrowsShakesKnocksAwayWhatItTouchesAndEndsWithABlink()
	{
		StartChallenge();
		// The resting rotation, used to see the shake start and later stop.
		Quaternion still = Camera.localRotation;
		SpecialMovement(ItemState.E_X2);
		Assert.Equal(1.5f, Player.transform.localScale.x, 3);
		Assert.True(Find("x2").active);
		Assert.Equal("speedline_fly", SpeedLine);
		Play("frames 1");
		// One frame after the pickup the rotation's w differs from rest, which is read as the
		// shake.
		Assert.NotEqual(still.w, Camera.localRotation.w);

		// Meet the next obstacle in its lane: it is knocked away and no life is lost.
		GameObject obstacle = null;
		// Waits up to 150 frames for any obstacle between 5 and 25 ahead and keeps the first one
		// found.
		Assert.True(PlayUntil(() => (obstacle = Obstacles().FirstOrDefault(g => g.transform.position.z > 5f && g.transform.position.z < 25f)) != null, 150));
		float lowest = obstacle.transform.position.z;
		bool knocked = false;
		// Steers into the obstacle's lane with a 0.3 dead zone. An approaching obstacle's z only
		// falls, so a z more than half a unit above the lowest seen means it was pushed away. For
		// example, a lowest of 2.0 followed by 2.7 counts as knocked.
		for (int i = 0; i < 120 && obstacle.active && !knocked; i++)
		{
			float dx = obstacle.transform.position.x - Player.transform.position.x;
			string held = dx > 0.3f ? "MoveRight" : dx < -0.3f ? "MoveLeft" : null;
			if (held != null) Play("send UIManager " + held + "Down");
			Play("frames 1");
			if (held != null) Play("send UIManager " + held + "Up");
			float z = obstacle.transform.position.z;
			knocked = z > lowest + 0.5f;
			lowest = Math.Min(lowest, z);
		}
		Assert.True(knocked);
		// Three lives left means the contact cost none.
		Assert.Equal(3, GlobalData.m_lives);

		// Once X2 runs out, the scale, the camera rotation and the speedline are back and the skin
		// blinks.
		Assert.True(PlayUntil(() => GlobalData.m_itemState == ItemState.E_NONE, 240));
		Assert.Equal(1f, Player.transform.localScale.x, 3);
		Assert.Equal(still.w, Camera.localRotation.w, 4);
		Assert.Equal("speedline_normal", SpeedLine);
		Assert.True(Blinks());
	}

	[Fact]
	public void FlyLiftsToFiveAndSpeedsUpUntilItsTimeEnds()
	{
		StartChallenge();
		float speed = GlobalData.m_speed;
		SpecialMovement(ItemState.E_FLY);
		// Time.time at pickup bounds the flight: it must still be flying after 6.8 s and must have
		// ended by 7.1 s.
		float start = Time.time;
		Assert.Equal(5f, Player.transform.position.y);
		Assert.Equal(speed + 10, GlobalData.m_speed);
		Assert.True(Find("fly").active);
		PlayUntil(() => Time.time - start > 6.8f, 400);
		Assert.Equal(ItemState.E_FLY, GlobalData.m_itemState);
		Assert.Equal(5f, Player.transform.position.y);
		PlayUntil(() => Time.time - start > 7.1f, 30);
		Assert.Equal(ItemState.E_NONE, GlobalData.m_itemState);
		Assert.Equal(0f, Player.transform.position.y);
		Assert.Equal(speed, GlobalData.m_speed);
		Assert.Equal("speedline_normal", SpeedLine);
		Assert.True(Blinks());
	}

	[Fact]
	public void HeadStartFliesPastTheBossByDistanceNotByTime()
	{
		StartChallenge();
		float speed = GlobalData.m_speed;
		// With one head500 owned, the click uses it rather than buying one, and the count drops to
		// 0.
		GlobalStorage.m_itemHead500 = 1;
		Play("click head500");
		Assert.Equal(ItemState.E_FLY, GlobalData.m_itemState);
		Assert.Equal(70f, GlobalData.m_speed);
		Assert.Equal("START FROM 500m", Text("gameMessage"));
		Assert.Equal(0, GlobalStorage.m_itemHead500);

		// 7 s of flight at 70 is under 500 m: still flying.
		Play("frames 215");
		Assert.True(GlobalData.m_distance < 520);
		Assert.Equal(ItemState.E_FLY, GlobalData.m_itemState);
		// The flight ends only once the run is past 520 m, so the flight is measured by distance
		// and not by time.
		Assert.True(PlayUntil(() => GlobalData.m_itemState == ItemState.E_NONE, 30));
		Assert.True(GlobalData.m_distance > 520);
		Assert.Equal(speed, GlobalData.m_speed);
		// The boss at 500 m was passed in flight: the stage level rose without a boss.
		Assert.Equal(StageType.E_NORMAL, GlobalData.m_stageType);
		Assert.Equal(1, GlobalData.m_stage);
		// The next boss has moved beyond 500 plus forty times the base speed.
		Assert.True(GlobalData.m_nextBossDistance > 500 + 40 * speed);
	}

	[Fact]
	public void InvincibleSpeedsUpMovesTheCameraBackAndSwapsTheMaterial()
	{
		StartChallenge();
		// Off the middle lane the rig rolls, so the camera's way back goes through that rotation.
		Play("send UIManager MoveRightDown", "frames 1", "send UIManager MoveRightUp", "frames 20");
		Assert.True(Player.transform.position.x > 0.5f);
		float speed = GlobalData.m_speed;
		Vector3 camera = Camera.localPosition;
		// The world z must be 4 less while invincible and restored afterwards. The local z is
		// checked as well, so the way back leaves no offset in the rolled rig.
		float cameraZ = Camera.position.z;
		SpecialMovement(ItemState.E_INVINCIBLE);
		float start = Time.time;
		Assert.Equal(speed + 1, GlobalData.m_speed);
		Assert.Equal(cameraZ - 4, Camera.position.z, 3);
		// The player's mesh material is swapped to invincible, and swapped back to playerDino when
		// it ends.
		Assert.Equal("invincible", Player.GetComponentInChildren<SkinnedMeshRenderer>().material.name);
		Assert.True(Find("hudInvincible").active);
		PlayUntil(() => Time.time - start > 7.1f, 400);
		Assert.Equal(ItemState.E_NONE, GlobalData.m_itemState);
		Assert.Equal(speed, GlobalData.m_speed);
		Assert.Equal(cameraZ, Camera.position.z, 3);
		Assert.Equal(camera.z, Camera.localPosition.z, 3);
		Assert.Equal("playerDino", Player.GetComponentInChildren<SkinnedMeshRenderer>().material.name);
		Assert.Equal("speedline_normal", SpeedLine);
		Assert.True(Blinks());
	}

	/// <summary>
	/// Each row pairs a fire level with the expected number of shots in 6 s and the lanes' x,
	/// rounded: one lane at level 1, two at level 3, three at level 6.
	/// </summary>
	[Theory]
	[InlineData(1, 3, new[] { 0f })]
	[InlineData(3, 9, new[] { -0.3f, 0.3f })]
	[InlineData(6, 18, new[] { -0.5f, 0f, 0.5f })]
	public void FireShootsFireBallsAtItsLevelsRate(int level, int shots, float[] lanes)
	{
		StartChallenge();
		GlobalStorage.m_fireLevel = level;
		SpecialMovement(ItemState.E_FIRE);
		Assert.True(Find("fire").active);
		HashSet<GameObject> seen = new HashSet<GameObject>();
		HashSet<float> xs = new HashSet<float>();
		int count = 0;
		float start = Time.time;
		while (Time.time - start < 6f)
		{
			Play("frames 1");
			// A fireball counts as new when it is active in this frame but was not in the previous
			// frame's set. Because the set is replaced every frame, a pooled clone that is reused
			// later counts again.
			HashSet<GameObject> now = new HashSet<GameObject>(Host.SceneObjects().Where(g => g.active && g.name == "FireBall(Clone)"));
			foreach (GameObject g in now.Where(g => !seen.Contains(g)))
			{
				count++;
				// Rounding to one decimal turns small drifts of x into the row's lane values.
				xs.Add((float)Math.Round(g.transform.position.x, 1));
			}
			seen = now;
		}
		// Allows two shots fewer or one more than the row gives, so 9 accepts 7 to 10.
		Assert.InRange(count, shots - 2, shots + 1);
		Assert.Subset(new HashSet<float>(lanes), xs);
		// Fire is expected to have ended by 7 + level - 1 seconds plus a tenth, so level 3 must be
		// over after 9.1 s.
		PlayUntil(() => Time.time - start > 7 + level - 1 + 0.1f, 600);
		Assert.Equal(ItemState.E_NONE, GlobalData.m_itemState);
		Assert.Equal("speedline_normal", SpeedLine);
	}

	[Fact]
	public void FeverTimeLaysAJumpPadAndPlatformsAndEndsBackOnTheBase()
	{
		StartChallenge();
		float speed = GlobalData.m_speed;
		GlobalData.m_lives = 99;	// the run goes on whatever hits the player meanwhile
		// Waits for an obstacle, so the check that fever clears the road has something to clear.
		Assert.True(PlayUntil(() => Obstacles().Any(), 120));
		// One star short of the next fever, so AddFeverCount 1 starts it.
		GlobalData.m_feverStar = GlobalData.m_nextFeverStar - 1;
		Play("send Player AddFeverCount 1", "frames 1");
		Assert.Equal(StageType.E_FEVER, GlobalData.m_stageType);
		Assert.Equal("Party Time!", Text("gameMessage"));
		Assert.Equal("multiplier_2", Find("multiNum").GetComponent<UISprite>().spriteName);
		Assert.Equal(2, GlobalData.m_coinTimes);
		Assert.Equal(150, GlobalData.m_nextFeverStar);
		Assert.False(Obstacles().Any());
		Assert.True(Find("JumpPad(Clone)").active);

		// The fever jump starts at the jump pad, with the speed set to 10.
		Assert.True(PlayUntil(() => Player.GetMoveState() == Player.MoveState.E_FEVERJUMPING, 400));
		Assert.Equal(10f, GlobalData.m_speed);
		Assert.True(PlayUntil(() => Player.GetMoveState() == Player.MoveState.E_FALLINGDOWN, 100));
		Assert.InRange(Player.transform.position.y, 18f, 19f);
		// At least two platforms are out while the player falls, with coins at height 12 or more.
		Assert.True(Host.SceneObjects().Count(g => g.active && g.name == "Platform5(Clone)") >= 2);
		Assert.True(GameObject.FindGameObjectsWithTag("coin2").Count(g => g.transform.position.y >= 12f) >= 10);

		Assert.True(PlayUntil(() => GlobalData.m_stageType == StageType.E_NORMAL, 450));
		Assert.Equal(0f, Player.transform.position.y);
		Assert.Equal(speed, GlobalData.m_speed);
	}

	[Fact]
	public void BossIsBeatenByDropsKnockedBackAndRaisesTheStage()
	{
		StartChallenge();
		GlobalData.m_lives = 99;	// the run goes on whatever hits the player meanwhile
		ReachBoss();
		// The boss arrives within 1.2 of node00.
		Assert.InRange((CurrentBoss.transform.position - Find("node00").transform.position).magnitude, 0f, 1.2f);
		Assert.Equal(2, CurrentBoss.m_life);
		Play("frames 30");
		Assert.True(Find("bossHP").active);
		Assert.Equal(1f, Find("bossHP").GetComponent<UISlider>().sliderValue);
		Assert.StartsWith("28.", HudTimer());

		// Each kill of a drop takes one of the boss's two lives, so the HP slider goes from 1 to
		// 0.5.
		Assert.True(FightBoss(() => CurrentBoss.m_life == 1, 600));
		Play("frames 1");
		Assert.Equal(0.5f, Find("bossHP").GetComponent<UISlider>().sliderValue);
		Assert.True(FightBoss(() => BossDead, 600));
		Play("frames 1");

		Assert.Equal(StageType.E_NORMAL, GlobalData.m_stageType);
		Assert.False(Find("bossHP").active);
		Assert.Equal(1, GlobalData.m_stage);
		Assert.Equal(1, GlobalData.m_totalBossClear);
		Assert.True(Find("road1").active);
		Assert.False(Find("road0").active);
		// After the clear, the background uses the second colour of CameraWork's list, compared on
		// the green channel.
		Assert.Equal(Find("MainCamera").GetComponent<CameraWork>().m_backgroundColor[1].g, Camera.GetComponent<Camera>().backgroundColor.g);
		Assert.Contains("Bonus", Text("subMessage"));
	}

	[Fact]
	public void AnExtremeDuringAPowerUpRestartsTheSameOneWithoutStackingIt()
	{
		StartChallenge();
		float speed = GlobalData.m_speed;
		float cameraZ = Camera.position.z;
		SpecialMovement(ItemState.E_INVINCIBLE);
		Play("frames 150");
		UnityEngine.Random.seed = 1;	// whatever the draw, the running one restarts
		Play("send Player SpecialMovement");
		Assert.Equal(ItemState.E_INVINCIBLE, GlobalData.m_itemState);
		Assert.Equal(speed + 1, GlobalData.m_speed);
		// The speed and the camera offset are the same as after one pickup, so nothing stacked.
		Assert.Equal(cameraZ - 4, Camera.position.z, 3);
		Play("frames 150");
		// Still invincible 300 frames after the first pickup, which holds only if the second
		// pickup restarted the timer.
		Assert.Equal(ItemState.E_INVINCIBLE, GlobalData.m_itemState);
	}

	[Fact]
	public void APowerUpHoldsBackTheFeverAndTheBossUntilItEnds()
	{
		StartChallenge();
		SpecialMovement(ItemState.E_FLY);
		// The fever is set off while flying, and the stage must stay normal until the flight ends.
		GlobalData.m_feverStar = GlobalData.m_nextFeverStar - 1;
		Play("send Player AddFeverCount 1", "frames 5");
		Assert.Equal(StageType.E_NORMAL, GlobalData.m_stageType);
		Assert.True(PlayUntil(() => GlobalData.m_itemState == ItemState.E_NONE, 230));
		Play("frames 1");
		Assert.Equal(StageType.E_FEVER, GlobalData.m_stageType);

		// The boss waits while the fever runs.
		GlobalData.m_distance = GlobalData.m_nextBossDistance;
		Play("frames 5");
		Assert.Equal(StageType.E_FEVER, GlobalData.m_stageType);
		Assert.True(PlayUntil(() => GlobalData.m_stageType != StageType.E_FEVER, 900));
		Play("frames 2");
		Assert.Equal(StageType.E_BOSS, GlobalData.m_stageType);
	}

	[Fact]
	public void ThirtySecondsWithoutAKillFailTheStageWithoutAReward()
	{
		StartChallenge();
		ReachBoss();
		GlobalData.m_lives = 99;
		Assert.True(PlayUntil(() => CurrentBoss.GetBossTime() < 10f, 1200));
		Assert.StartsWith("9.", HudTimer());
		// When the timer runs out the stage leaves the boss, the stage level still rises, no clear
		// is counted and no bonus message shows.
		Assert.True(PlayUntil(() => GlobalData.m_stageType != StageType.E_BOSS, 700));
		Assert.Equal(1, GlobalData.m_stage);
		Assert.Equal(0, GlobalData.m_totalBossClear);
		Assert.True(Find("road1").active);
		Assert.Equal("", Text("subMessage"));
		Play("frames 1");
		Assert.False(Find("bossHP").active);
	}

	[Theory]
	[InlineData(30f, 1, -1)]	// killed early on the last life: a life, no time achievement
	[InlineData(19f, 3, 6)]		// 10..20 s left
	[InlineData(9.5f, 3, 7)]	// 10 s or less left
	public void ABossKillRewardsByLivesAndTimeLeft(float left, int lives, int achievement)
	{
		StartChallenge();
		ReachBoss();
		GlobalData.m_lives = 99;
		Assert.True(FightBoss(() => CurrentBoss.m_life == 1, 600));
		// Waits until the boss timer is below the row's time left before the final kill.
		Assert.True(PlayUntil(() => CurrentBoss.GetBossTime() < left, 900));
		// The lives the kill finds: set while the last drop flies back at the boss.
		Dictionary<GameObject, float> lastZ = new Dictionary<GameObject, float>();
		// Compares each boss drop's z with its z on the previous call. lastZ is replaced on every
		// call, so only consecutive calls are compared.
		Func<bool> flyingBack = () =>
		{
			bool back = false;
			Dictionary<GameObject, float> z = new Dictionary<GameObject, float>();
			foreach (GameObject g in GameObject.FindGameObjectsWithTag("bounce").Concat(GameObject.FindGameObjectsWithTag("breakable")))
			{
				if (!g.GetComponent<Actor>().m_bossDrop) continue;
				float z0;
				z[g] = g.transform.position.z;
				if (lastZ.TryGetValue(g, out z0) && z[g] > z0 + 0.1f && z[g] < z0 + 3f) back = true;	// not a reused drop placed anew
			}
			lastZ = z;
			return back;
		};
		Assert.True(FightBoss(() => flyingBack(), 500));
		// Lives are set only now, so hits taken while fighting do not change the count the kill
		// finds.
		GlobalData.m_lives = lives;
		int before = 0;
		// before keeps the lives from the last frame the boss was alive, and the life bonus is
		// measured against it.
		Assert.True(FightBoss(() => { bool dead = BossDead; if (!dead) before = GlobalData.m_lives; return dead; }, 100));
		Assert.Equal(1, GlobalData.m_totalBossClear);
		// Only the row's achievement index may be set. A row with -1 expects neither 6 nor 7.
		Assert.Equal(achievement == 6, GlobalAchievement.m_bIsArchieved[6]);
		Assert.Equal(achievement == 7, GlobalAchievement.m_bIsArchieved[7]);
		if (lives <= 1)
		{
			Assert.Equal("Life Bonus !", Text("subMessage"));
			Assert.Equal(before + 1, GlobalData.m_lives);
		}
		else
			Assert.Contains("Bonus", Text("subMessage"));
	}

	[Fact]
	public void OutsideTheChallengeABossKillClearsTheGame()
	{
		StartGame();
		GlobalStorage.m_tutorialON = 1;
		Play("click buttonLoadGame", "frames 92");
		Assert.Equal(EStageState.E_TUTORIAL, GlobalStage.m_stageState);
		ReachBoss();
		// The boss object may appear a few frames after the stage type changes.
		Assert.True(PlayUntil(() => CurrentBoss != null, 260));
		Assert.True(FightBoss(() => BossDead, 900));
		Assert.True(PlayUntil(() => Find("tutorialEndPopup").active, 300));
		// Beating the boss in the tutorial turns the tutorial off, stops play and grants
		// achievement 0.
		Assert.Equal(0, GlobalStorage.m_tutorialON);
		Assert.False(GlobalData.m_isPlaying);
		Assert.True(GlobalAchievement.m_bIsArchieved[0]);
	}
}
