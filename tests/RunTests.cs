/*
 * Drives whole challenge runs through scripted Play steps and checks what they do to GlobalData,
 * GlobalStorage, saved prefs and the HUD. OpenMenu must come before StartRun: it resets the
 * storage values a run reads, and StartRun then starts the run, so anything a test sets between
 * the two (a helmet, a head start) is what the run begins with. Place drops a prefab from the
 * scene's spawner lists in front of the player, Play advances frames, and Hud and Active read back
 * the HUD digits and the live root pieces. A frame is a thirtieth of a second here, as the slide's
 * 24 frames for 0.8 s show.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// A challenge run started from the main menu with the tutorial off: controls, the world, collisions
/// and pickups. Road things are laid in the player's way with the scene's own prefabs through the
/// pool, as the spawners lay them; the spawners' own pieces need about five seconds to reach the
/// player, so each test ends its run before that.
/// </summary>
public class RunTests : GameTest
{
	// Index of each prefab in ObjectSpawner.objectPrefab and in the special item list.
	const int Breakable = 1, Bounce = 2, BigBlock = 3, Enemy = 7, Bomb = 9;
	const int AtomicBomb = 0, Magnet = 1, SandWatch = 2;

	/// <summary>The main menu, with what a run reads at its start set to a plain first run.</summary>
	void OpenMenu()
	{
		// StartGame runs first so that the values written below replace whatever the scene loaded,
		// and the next run reads them.
		StartGame();
		GlobalStorage.m_currnetChar = 0;
		GlobalStorage.m_magnetLevel = 1;
		GlobalStorage.m_itemHelmet = 0;
		GlobalStorage.m_itemMask = 0;
		GlobalStorage.m_itemGlasses = 0;
		GlobalStorage.m_itemHead500 = 0;
		GlobalStorage.m_warpDistance = 0;
		GlobalStorage.m_highScore = 0;
	}

	/// <summary>Options: the control choice and tutorial off; then the start button and its loading screen.</summary>
	void StartRun(string control = "controlButton")
	{
		// The tutorial is switched off so that input reaches the run at once. The 92 frames cover
		// the loading screen, after which the run must be playing in the challenge stage.
		Play("click buttonOpenOptionMenu", "click " + control, "click TutorialOff", "click buttonCloseOptionMenu",
			"click buttonLoadGame", "frames 92");
		Assert.True(GlobalData.m_isPlaying);
		Assert.Equal(EStageState.E_CHALLENGE, GlobalStage.m_stageState);
	}

	static Player Runner { get { return GlobalData.m_player; } }
	static Transform[] Obstacles { get { return GlobalData.m_objectSpawner.objectPrefab; } }
	static Transform[] Specials { get { return GlobalData.m_objectSpawner.m_specialItemPrefab; } }
	/// <summary>
	/// The spawner is looked up on every use rather than cached, so it always comes from the
	/// current scene.
	/// </summary>
	static ItemSpawner Items { get { return Find("ItemSpawner").GetComponent<ItemSpawner>(); } }

	static Transform Place(Transform prefab, float x, float z, float y = 0)
	{
		// Taking the piece from the pool rather than creating it is what lets a test see a
		// returned instance come back. The position is set after Spawn; y stays at road height 0
		// unless a test lifts it.
		Transform t = PoolManager.Spawn(prefab.gameObject).transform;
		t.position = new Vector3(x, y, z);
		return t;
	}

	/// <summary>The number the HUD's digit sprites show (least significant first, unused ones hidden).</summary>
	static int Hud(string digits, int count)
	{
		int value = 0;
		// The loop walks from the most significant sprite down and skips hidden ones. For example,
		// with score1 showing 2, score0 showing 5 and the rest hidden, it gives 2, then 2 × 10 + 5
		// = 25.
		for (int i = count - 1; i >= 0; i--)
		{
			UISprite sprite = Find(digits + i).GetComponent<UISprite>();
			if (sprite.enabled) value = value * 10 + (sprite.spriteName[sprite.spriteName.Length - 1] - '0');
		}
		return value;
	}

	static List<T> Active<T>(string namePrefix) where T : Component
	{
		List<T> list = new List<T>();
		// Only active root objects count, so pooled pieces that have been put away and the child
		// parts of a model are skipped. The prefix also matches the "(Clone)" names the pieces
		// carry.
		foreach (GameObject go in Host.SceneObjects())
			if (go.active && go.transform.parent == null && go.name.StartsWith(namePrefix) && go.GetComponent<T>() != null)
				list.Add(go.GetComponent<T>());
		return list;
	}

	static string Message { get { return Find("gameMessage").GetComponent<UILabel>().text; } }
	static Vector3 BodyScale { get { return Find("playercollision").transform.localScale; } }

	// ---- Controls ----

	[Fact]
	public void HudButtonsChangeLaneJumpDoubleJumpAndSlide()
	{
		OpenMenu();
		StartRun();

		// A one-frame press moves one lane, and the 20 frames let the move finish so that x sits
		// exactly on lane -1.
		Play("send UIManager MoveLeftDown", "frames 1", "send UIManager MoveLeftUp", "frames 20");
		Assert.Equal(-1f, Runner.transform.position.x);

		// Twenty fever stars let the double jump pay for itself. It takes five, leaving 15, and
		// the bar then shows 15 of 120.
		GlobalData.m_feverStar = 20;
		Play("send UIManager JumpDown", "frames 1", "send UIManager JumpUp", "frames 8");
		Assert.Equal(Player.MoveState.E_ON_TOP, Runner.GetMoveState());
		// Eight frames after the press, the first jump tops out at 1.2. A second press in the air
		// lifts the peak to 1.2 × 1.7 = 2.04.
		Assert.Equal(1.2f, Runner.transform.position.y, 3);
		Play("send UIManager JumpDown", "frames 1", "send UIManager JumpUp", "frames 10");
		Assert.Equal(1.2f * 1.7f, Runner.transform.position.y, 3);
		Assert.Equal(15, GlobalData.m_feverStar);
		Assert.Equal(15f / 120f, Find("multiBar").GetComponent<UISlider>().sliderValue, 3);
		Play("frames 45");
		Assert.Equal(Player.MoveState.E_RUNNING, Runner.GetMoveState());

		// A slide lasts 9.6 / speed s: 0.8 s (24 frames) at the first character's speed 12.
		Play("send UIManager SlideDown", "frames 1", "send UIManager SlideUp", "frames 19");
		// At 1 + 19 = 20 frames into the 24-frame slide, the body collider is half its height. Ten
		// more frames end the slide and restore a scale of one.
		Assert.Equal(Player.MoveState.E_SLIDING, Runner.GetMoveState());
		Assert.Equal(new Vector3(1f, 0.5f, 2f), BodyScale);
		Play("frames 10");
		Assert.Equal(Player.MoveState.E_RUNNING, Runner.GetMoveState());
		Assert.Equal(Vector3.one, BodyScale);
	}

	[Fact]
	public void EachPressMovesOneLaneAndTheLanesEndAtTwo()
	{
		OpenMenu();
		StartRun();
		// Holding right for 5 frames still moves only one lane. Three quick presses from lane 1
		// then stop at 2, the outer edge.
		Play("send UIManager MoveRightDown", "frames 5", "send UIManager MoveRightUp", "frames 30");
		Assert.Equal(1f, Runner.transform.position.x);
		for (int i = 0; i < 3; i++) Play("send UIManager MoveRightDown", "frames 1", "send UIManager MoveRightUp", "frames 1");
		Play("frames 30");
		Assert.Equal(2f, Runner.transform.position.x);
	}

	[Fact]
	public void TiltLeansThePlayerToTheOuterLaneOnThatSide()
	{
		OpenMenu();
		StartRun("controlTilt");
		// A negative tilt sends the player straight to lane 2 and a positive one to lane -2, not
		// one step at a time. The jump button still works under tilt control.
		Play("tilt -0.5", "frames 20");
		Assert.Equal(2f, Runner.transform.position.x);
		Play("tilt 0.5", "frames 40");
		Assert.Equal(-2f, Runner.transform.position.x);
		Play("tilt 0", "send UIManager JumpDown", "frames 2", "send UIManager JumpUp");
		Assert.Equal(Player.MoveState.E_JUMPING, Runner.GetMoveState());
	}

	[Fact]
	public void SwipesChangeLaneJumpAndSlide()
	{
		OpenMenu();
		StartRun("buttonControlSlide");
		// A 260-pixel drag to the right moves one lane. A drag from y 300 to 600 jumps, and the
		// reverse drag slides once the jump has landed after 40 frames.
		Play("drag 640 360 900 360", "frames 20");
		Assert.Equal(1f, Runner.transform.position.x);
		Play("drag 640 300 640 600");
		Assert.True(Runner.transform.position.y > 0.5f);
		Play("frames 40", "drag 640 600 640 300");
		Assert.Equal(Player.MoveState.E_SLIDING, Runner.GetMoveState());
	}

	[Fact]
	public void OnADesktopTheArrowKeysDriveTheButtonOption()
	{
		// Application.platform is shared across tests, so the finally block puts Android back even
		// when an assert throws.
		Application.platform = RuntimePlatform.WindowsPlayer;
		try
		{
			OpenMenu();
			StartRun();
			// On a desktop the HUD lane button does nothing and x stays 0, while the arrow keys
			// move, jump and slide.
			Play("send UIManager MoveLeftDown", "frames 20", "send UIManager MoveLeftUp");
			Assert.Equal(0f, Runner.transform.position.x);
			Play("key right down", "frames 5", "key right up", "frames 20");
			Assert.Equal(1f, Runner.transform.position.x);
			Play("key up down", "key up up");
			Assert.Equal(Player.MoveState.E_JUMPING, Runner.GetMoveState());
			Play("frames 40", "key down down", "key down up");
			Assert.Equal(Player.MoveState.E_SLIDING, Runner.GetMoveState());
		}
		finally
		{
			Application.platform = RuntimePlatform.Android;
		}
	}

	// ---- World ----

	[Fact]
	public void TheRoadScrollsAndTheSpawnersFillItDuringAChallengeRun()
	{
		OpenMenu();
		StartRun();
		// 120 frames are 4 s, which at the first character's speed of 12 gives 48 m, inside the 46
		// to 51 range checked below.
		Play("frames 120");

		// Only road0 is shown, and its texture offset has moved negative, which is how the road
		// scrolls.
		Assert.True(Find("road0").active);
		Assert.False(Find("road1").active);
		Assert.True(Find("road0").renderer.material.GetTextureOffset("_MainTex").y < 0);

		// One background spawner runs: level 0's scenery only.
		List<BackgroundSpawner> backgrounds = Active<BackgroundSpawner>("background");
		Assert.Equal(new[] { "background0(Clone)" }, backgrounds.FindAll(b => b.GetRunning()).ConvertAll(b => b.name).ToArray());
		Assert.NotEmpty(Active<Ground>("scenery0"));
		for (int level = 1; level < 5; level++) Assert.Empty(Active<Ground>("scenery" + level));

		// Obstacles of stage 0's list (enemy, block, slider).
		List<Actor> obstacles = new List<Actor>();
		// Every obstacle prefix is searched, so a piece from another stage's list would be found
		// and fail the name pattern.
		foreach (string name in new[] { "Enemy", "Block", "Slider", "Big", "Bomb", "Saw", "Drop" }) obstacles.AddRange(Active<Actor>(name));
		Assert.NotEmpty(obstacles);
		Assert.All(obstacles, a => Assert.Matches("^(Enemy|Block1|Block2|SliderHigh|SliderLow)\\(Clone\\)$", a.name));

		// A star row of eight notes, and letters knowing their place in the word.
		List<int> notes = Active<Actor>("Star").ConvertAll(a => a.m_doremi);
		notes.Sort();
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7 }, notes.ToArray());
		List<Actor> letters = Active<Actor>("Letter");
		Assert.NotEmpty(letters);
		string[] word = { "LetterE(Clone)", "LetterX(Clone)", "LetterT(Clone)", "LetterR(Clone)", "LetterE2(Clone)", "LetterM(Clone)", "LetterE3(Clone)" };
		// GetSpellingId indexes the word, so each letter's id must match its own name; the three
		// E's are told apart as E, E2 and E3.
		Assert.All(letters, a => Assert.Equal(word[a.GetSpellingId()], a.name));

		// Distance grows with speed; the score is coins plus ten a metre; both on the HUD.
		Assert.InRange(GlobalData.m_distance, 12 * 4f - 2, 12 * 4f + 3);
		Assert.Equal((int)GlobalData.m_distance + "m", Find("distance").GetComponent<UILabel>().text);
		// Hud reads seven score digits. For example, 50 coin points and 48.3 m give (int)(50 +
		// 483) = 533.
		Assert.Equal((int)(GlobalData.m_score + GlobalData.m_distance * 10), Hud("score", 7));
	}

	[Fact]
	public void TheEnemySpawnerSendsEnemiesOnItsOwnTimer()
	{
		OpenMenu();
		// There is no StartRun here, so this stays on the menu. Instance ids are recorded first so
		// that a new enemy can be told apart from those already there.
		HashSet<int> before = new HashSet<int>();
		foreach (Actor a in Active<Actor>("Enemy")) before.Add(a.GetInstanceID());
		Play("frames 180");
		Assert.False(GlobalData.m_isPlaying);
		Assert.Contains(Active<Actor>("Enemy"), a => !before.Contains(a.GetInstanceID()));
	}

	[Theory]
	[InlineData(StageType.E_RESCUE, true)]
	[InlineData(StageType.E_NORMAL, false)]
	public void SkyShipsFlyAndDropOnlyInARescueStage(StageType stage, bool ships)
	{
		OpenMenu();
		StartRun();
		GlobalData.m_stageType = stage;
		bool ship = false, drop = false;
		// The loop checks every frame for up to 230 frames and stops at the first drop. A ship
		// counts once it is seen at height 5. In a normal stage, both flags must stay false
		// through all 230 frames.
		for (int i = 0; i < 230 && !drop; i++)
		{
			Play("frames 1");
			ship |= Active<SkyActor>("SkyShip").Exists(s => s.transform.position.y == 5f);
			drop |= Active<Actor>("SkyDrop").Count > 0;
		}
		Assert.Equal(ships, ship);
		Assert.Equal(ships, drop);
	}

	[Fact]
	public void APieceBehindThePlayerGoesBackToThePoolOnce()
	{
		OpenMenu();
		StartRun();
		// The block sits in lane 2 at z 3 while the player runs in lane 0, so it passes without a
		// hit. Thirty frames later it is behind the player and inactive, with lives still at 3.
		Transform block = Place(Obstacles[Breakable], 2, 3);
		Play("frames 30");
		Assert.False(block.gameObject.active);
		Assert.Equal(3, GlobalData.m_lives);

		// The next spawn hands back that same instance. A spawn made while it is active gives a
		// different one, so the pool does not give out a live piece twice.
		Transform again = Place(Obstacles[Breakable], 2, 40);
		Transform other = Place(Obstacles[Breakable], 2, 40);
		Assert.Same(block, again);
		Assert.True(again.gameObject.active);
		Assert.NotSame(again, other);
	}

	[Fact]
	public void TheChallengeSpeedLevelRisesEveryFifteenSeconds()
	{
		OpenMenu();
		StartRun();
		float speed = GlobalData.m_speed;
		int level = GlobalData.m_level;
		// The timer is set 14 s back. After 20 frames (0.67 s), 14.67 s have passed and nothing
		// changes. After 40 frames it is 15.33 s, and level and speed each rise by one. The next
		// 20 frames add nothing, because the timer has restarted.
		GlobalData.m_levelUpTime = Time.time - 14f;
		Play("frames 20");
		Assert.Equal(level, GlobalData.m_level);
		Play("frames 20");
		Assert.Equal(speed + 1, GlobalData.m_speed);
		Assert.Equal(level + 1, GlobalData.m_level);
		Play("frames 20");
		Assert.Equal(level + 1, GlobalData.m_level);
	}

	// ---- Collisions ----

	[Fact]
	public void AnObstacleHitCostsALifeBlinksPunchesAndSetsTheTimeMachine()
	{
		OpenMenu();
		// The helmet is set so that the later slide into a big block can show it is not used while
		// blinking.
		GlobalStorage.m_itemHelmet = 1;
		StartRun();
		Transform camera = Find("MainCamera").transform;
		Quaternion rest = camera.localRotation;
		Play("frames 20");

		// A piece in lane 0 at z 3 meets the player within 8 frames.
		Place(Obstacles[Breakable], 0, 3);
		Play("frames 8");
		Assert.Equal(2, GlobalData.m_lives);
		Assert.Equal(2, Hud("life", 2));
		Assert.False(camera.localRotation.Equals(rest));
		// The first hit stores the warp distance in GlobalStorage and in prefs, and shows it in
		// the message.
		int warp = GlobalStorage.m_warpDistance;
		Assert.True(warp > 0);
		Assert.Equal(warp, PlayerPrefsEx.GetInt("WarpDistance", -1));
		Assert.Equal("Time Machine set\n" + warp + "m", Message);

		// Blinking for 2 s, when nothing hurts and a slide into a big block uses up no helmet.
		HashSet<bool> shown = new HashSet<bool>();
		// Over 8 frames, the skin renderer must be seen both on and off.
		for (int i = 0; i < 8; i++) { Play("frames 1"); shown.Add(Find("skin").renderer.enabled); }
		Assert.Equal(2, shown.Count);
		Place(Obstacles[Breakable], 0, 3);
		Play("frames 10");
		Assert.Equal(2, GlobalData.m_lives);
		Assert.True(camera.localRotation.Equals(rest));
		// Sliding into a big block while blinking costs no life and leaves the helmet count
		// unchanged. Its pref key is never written, so the read returns the default -1.
		Play("send UIManager SlideDown", "frames 1", "send UIManager SlideUp");
		Place(Obstacles[BigBlock], 0, 3);
		Play("frames 10");
		Assert.Equal(2, GlobalData.m_lives);
		Assert.Equal(1, GlobalStorage.m_itemHelmet);
		Assert.Equal(-1, PlayerPrefsEx.GetInt("ItemHelmet", -1));

		// After it, a hit costs a life again; only the run's first hit set the checkpoint.
		Play("frames 40");
		// By now 77 frames (about 2.6 s) have passed since the first hit, so blinking has ended
		// and the skin is shown.
		Assert.True(Find("skin").renderer.enabled);
		Place(Obstacles[Breakable], 0, 3);
		Play("frames 8");
		Assert.Equal(1, GlobalData.m_lives);
		Assert.Equal(warp, GlobalStorage.m_warpDistance);
	}

	[Theory]
	[InlineData(Bounce, 3, true)]
	[InlineData(Enemy, 3, true)]
	[InlineData(BigBlock, 2, false)]
	public void SlidingKnocksAwayBounceEnemyAndBreakableButNotABigBlock(int obstacle, int lives, bool knocked)
	{
		OpenMenu();
		StartRun();
		// The slide starts before the piece is placed. Knocked pieces end up past z 3, ahead of
		// where they were placed, while the big block stays where it is and takes a life.
		Play("send UIManager SlideDown", "frames 1", "send UIManager SlideUp");
		Transform piece = Place(Obstacles[obstacle], 0, 3);
		Play("frames 10");
		Assert.Equal(lives, GlobalData.m_lives);
		Assert.Equal(knocked, piece.position.z > 3);
	}

	[Theory]
	[InlineData("ItemHelmet", BigBlock, true, 3, (int)EArchievement.BigBlockHelmet)]
	[InlineData("ItemMask", Bomb, false, 3, (int)EArchievement.FlameMask)]
	[InlineData("ItemGlasses", Breakable, false, 2, -1)]
	public void ProtectiveItemsAreUsedUpAndSaved(string item, int obstacle, bool slide, int lives, int achievement)
	{
		OpenMenu();
		// Only the item under test is set to 1; the others stay 0 from OpenMenu. The achievement
		// is cleared first so that the final assert shows this hit earned it; -1 means there is
		// none to check.
		if (item == "ItemHelmet") GlobalStorage.m_itemHelmet = 1;
		if (item == "ItemMask") GlobalStorage.m_itemMask = 1;
		if (item == "ItemGlasses") GlobalStorage.m_itemGlasses = 1;
		if (achievement >= 0) GlobalAchievement.m_bIsArchieved[achievement] = false;
		StartRun();
		// item.Substring(4) drops "Item", so "ItemHelmet" gives the labels helmetCount and
		// helmetIcon.
		Assert.Equal("1", Find(item.Substring(4).ToLower() + "Count").GetComponent<UILabel>().text);

		if (slide) Play("send UIManager SlideDown", "frames 1", "send UIManager SlideUp");
		Place(Obstacles[obstacle], 0, 3);
		Play("frames 10");
		// Glasses are used up by the breakable block, yet a life is still lost, leaving 2; the
		// helmet and mask keep all 3. In every case the item ends at 0 in storage and prefs, and
		// its icon hides.
		Assert.Equal(lives, GlobalData.m_lives);
		Assert.Equal(0, PlayerPrefsEx.GetInt(item, -1));
		Assert.Equal(0, GlobalStorage.m_itemHelmet + GlobalStorage.m_itemMask + GlobalStorage.m_itemGlasses);
		Assert.False(Find(item.Substring(4).ToLower() + "Icon").active);
		if (achievement >= 0) Assert.True(GlobalAchievement.IsArchieved(achievement));
	}

	// ---- Pickups ----

	[Fact]
	public void CoinsNotesAndLettersPayAndTheWordStartsAPowerUp()
	{
		OpenMenu();
		StartRun();
		// A coin pays 50 points and one star on the HUD.
		Place(Items.m_itemPrefab[0], 0, 3);
		Play("frames 10");
		Assert.Equal(50f, GlobalData.m_score);
		Assert.Equal(1, Hud("star", 6));

		// Eight notes 2 m apart, taken in order, pay 100 each plus the 1000 bonus, and the star
		// digits go from 1 to 17.
		for (int note = 0; note < 8; note++) Place(Items.m_itemPrefab[1], 0, 3 + note * 2).GetComponent<Actor>().SetDoremi(note);
		Play("frames 48");
		Assert.Equal(50f + 8 * 100 + 1000, GlobalData.m_score);
		Assert.Equal(17, Hud("star", 6));

		// After 12 frames only E and X have been reached. Thirty more frames finish the word,
		// which starts a power-up and clears both the word and its sprites.
		for (int letter = 0; letter < 7; letter++) Place(Items.m_spellItemPrefab[letter], 0, 3 + letter * 2).GetComponent<Actor>().SetSpellingId(letter);
		Play("frames 12");
		Assert.Equal("EX_____", GlobalData.m_extreme);
		Assert.True(Find("extreme1").GetComponent<UISprite>().enabled);
		Assert.False(Find("extreme2").GetComponent<UISprite>().enabled);
		Assert.Equal(ItemState.E_NONE, GlobalData.m_itemState);
		Play("frames 30");
		Assert.NotEqual(ItemState.E_NONE, GlobalData.m_itemState);
		Assert.Equal("_______", GlobalData.m_extreme);
		Assert.False(Find("extreme6").GetComponent<UISprite>().enabled);
	}

	[Fact]
	public void NotesTakenOutOfOrderEarnNoBonus()
	{
		OpenMenu();
		StartRun();
		// Notes 3 and 4 are swapped in the row, so only the eight 100-point notes pay.
		int[] notes = { 0, 1, 2, 4, 3, 5, 6, 7 };
		for (int i = 0; i < 8; i++) Place(Items.m_itemPrefab[1], 0, 3 + i * 2).GetComponent<Actor>().SetDoremi(notes[i]);
		Play("frames 48");
		Assert.Equal(8 * 100f, GlobalData.m_score);
	}

	[Fact]
	public void ACoinIsWorthFourTimesInAHeadStart()
	{
		OpenMenu();
		GlobalStorage.m_itemHead500 = 1;
		StartRun();
		// The head500 click gives E_FLY on the next frame. The coin is put at height 5, z 30,
		// where the flying player passes, and pays 4 × 50 = 200.
		Play("click head500", "frames 1");
		Assert.Equal(ItemState.E_FLY, GlobalData.m_itemState);
		Place(Items.m_itemPrefab[0], 0, 30, 5);
		Play("frames 15");
		Assert.Equal(200f, GlobalData.m_score);
	}

	[Fact]
	public void AMagnetDrawsCoinsFromOtherLanesForSevenSecondsAtLevelOne()
	{
		OpenMenu();
		StartRun();
		// The magnet is taken within 10 frames, and a coin in lane 2 is drawn in and paid, giving
		// 50 points. At 10 + 30 + 185 = 225 frames (7.5 s) the magnet is over, so a new lane-2
		// coin stays at x 2.
		Place(Specials[Magnet], 0, 3);
		Play("frames 10");
		Transform coin = Place(Items.m_itemPrefab[0], 2, 15);
		Play("frames 30");
		Assert.False(coin.gameObject.active);
		Assert.Equal(50f, GlobalData.m_score);

		Play("frames 185");
		Transform late = Place(Items.m_itemPrefab[0], 2, 15);
		Play("frames 30");
		Assert.Equal(2f, late.position.x);
	}

	[Fact]
	public void ASandWatchHalvesTime()
	{
		OpenMenu();
		StartRun();
		// With time at half speed, the 30 frames cover 12 × 0.5 = 6 m, checked to one decimal
		// place.
		Place(Specials[SandWatch], 0, 3);
		Play("frames 10");
		Assert.Equal(0.5f, Time.timeScale);
		float distance = GlobalData.m_distance;
		Play("frames 30");
		Assert.Equal(distance + 12 * 0.5f, GlobalData.m_distance, 1);
	}

	[Fact]
	public void AnAtomicBombExplodesEveryActorButCoinsAndLetters()
	{
		OpenMenu();
		StartRun();
		// The pieces sit in lanes 1, -1, 2 and -2, all ahead of the player when the bomb in lane 0
		// is taken. The obstacles go inactive, the coin and letter stay, and no life is lost.
		Transform block = Place(Obstacles[Breakable], 1, 20);
		Transform enemy = Place(Obstacles[Enemy], -1, 25);
		Transform coin = Place(Items.m_itemPrefab[0], 2, 20);
		Transform letter = Place(Items.m_spellItemPrefab[0], -2, 20);
		Place(Specials[AtomicBomb], 0, 3);
		Play("frames 10");
		Assert.False(block.gameObject.active);
		Assert.False(enemy.gameObject.active);
		Assert.True(coin.gameObject.active);
		Assert.True(letter.gameObject.active);
		Assert.Equal(3, GlobalData.m_lives);
	}
}
