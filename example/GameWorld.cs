// The world half of the "Game" scene, as its scene file would hold it: the player with its ten
// character models and effects, the camera rig, the road sets, the spawners with their prefabs
// (obstacles, stars, letters, items, fever platforms, sky ships, bosses and their drops), the boss
// path nodes, the tutorial trigger, the fade overlay and the particle manager. The UI half is in
// GameUI.cs; LinkGameWorld points the world scripts at the UI objects once both halves exist.
//
// Units: lanes are x = -2..2 one unit apart, the road top is y = 0, the player runs at z = 0 and
// everything spawns ahead (positive z) and scrolls toward negative z at GlobalData.m_speed.
// Layer 9 is the ground the player's ray stands on (road, jump pad, fever platforms).
using UnityEngine;

public static partial class Scenes
{
	const int GroundLayer = 9;
	const float SpawnZ = 60f;		// obstacles, stars, letters and items appear here
	const float FeverZ = 100f;		// GroundSpawner: a new fever platform follows once the last one's end is here
	const float BackgroundZ = 120f;	// background pieces appear here
	const int LevelCount = 5;		// SetLevel indexes 0..4 (stage state, or stage % 5 in challenge)

	// The world objects LinkGameWorld wires to the UI half (and the UI half may link to).
	static Player s_worldPlayer;
	static CameraWork s_worldCamera;
	static GameObject s_worldTutorial;

	static void BuildGameWorld()
	{
		// Shared prefabs: effects first, the things that show them after.
		Transform explosion = WorldEffect("fx_explosion", "explosion");
		Transform starEffect = WorldEffect("fx_star", "stareffect");
		Transform hitEffect = WorldEffect("fx_hit", "boxeffect");
		Transform timeWarp = WorldEffect("fx_timewarp", "boxeffect");

		// The player is built first so its Awake (GlobalData.m_player, GlobalStorage) runs first.
		s_worldPlayer = BuildWorldPlayer(hitEffect, timeWarp);
		s_worldCamera = BuildWorldCamera();
		RoadManager road = BuildWorldRoad();
		s_worldPlayer.m_roadManager = road;

		// Pickups.
		AudioClip starSound = Clip("star", 0.3f);
		Transform star = WorldActor("Star", "coin", new Vector3(0, 0.5f, 0), new Vector3(0.6f, 0.6f, 0.6f), starEffect, starSound);
		Transform star2 = WorldActor("Star2", "coin2", new Vector3(0, 0.5f, 0), new Vector3(0.6f, 0.6f, 0.6f), starEffect, starSound);
		string[] letters = { "E", "X", "T", "R", "E2", "M", "E3" };	// the word the HUD fills
		Transform[] spelling = new Transform[letters.Length];
		for (int i = 0; i < letters.Length; i++)
			spelling[i] = WorldActor("Letter" + letters[i], "spelling", new Vector3(0, 0.8f, 0), new Vector3(0.8f, 0.8f, 0.8f), starEffect, Clip("letter", 0.3f));
		Transform[] specialItems =
		{
			WorldActor("AtomicBomb", "atomicbomb", new Vector3(0, 0.6f, 0), new Vector3(0.8f, 0.8f, 0.8f), explosion, Clip("atomic", 1f)),
			WorldActor("Magnet", "magnet", new Vector3(0, 0.6f, 0), new Vector3(0.8f, 0.8f, 0.8f), starEffect, Clip("magnet", 0.5f)),
			WorldActor("SandWatch", "sandwatch", new Vector3(0, 0.6f, 0), new Vector3(0.8f, 0.8f, 0.8f), starEffect, Clip("sandwatch", 0.5f)),
			WorldActor("ItemBox", "specialitem", new Vector3(0, 0.6f, 0), new Vector3(0.8f, 0.8f, 0.8f), starEffect, Clip("itembox", 0.5f)),
		};

		// Obstacles, each at the ObjectSpawner index that spawns it.
		AudioClip crash = Clip("crash", 0.5f);
		Transform drop = WorldActor("SkyDrop", "explosion", new Vector3(0, 0.4f, 0), new Vector3(0.8f, 0.8f, 0.8f), explosion, crash);
		Transform[] obstacles =
		{
			/* 0 */ WorldActor("BigBlock3", "bigblock", new Vector3(0, 1.5f, 0), new Vector3(2.8f, 3f, 0.9f), explosion, crash),
			/* 1 */ WorldActor("Block1", "breakable", new Vector3(0, 0.5f, 0), new Vector3(0.9f, 1f, 0.9f), explosion, crash),
			/* 2 */ WorldActor("Block2", "bounce", new Vector3(0, 0.4f, 0), new Vector3(0.9f, 0.8f, 0.9f), explosion, crash),
			/* 3 */ WorldActor("BigBlock", "bigblock", new Vector3(0, 1.5f, 0), new Vector3(0.9f, 3f, 0.9f), explosion, crash),
			/* 4 */ WorldActor("SliderHigh", "slider", new Vector3(0, 1.6f, 0), new Vector3(5.5f, 1.2f, 0.5f), explosion, crash),	// slide under
			/* 5 */ WorldActor("SliderLow", "slider", new Vector3(0, 0.3f, 0), new Vector3(5.5f, 0.6f, 0.5f), explosion, crash),	// jump over
			/* 6 */ WorldActor("SliderLeftRight", "slider", new Vector3(0, 1.25f, 0), new Vector3(0.9f, 2.5f, 0.5f), explosion, crash),
			/* 7 */ WorldActor("Enemy", "enemy", new Vector3(0, 0.8f, 0), new Vector3(0.8f, 1.6f, 0.8f), explosion, crash, ShadowBase.ShadowType.EGround),
			/* 8 */ WorldSkyShip("DropShip", drop),
			/* 9 */ WorldActor("Bomb", "explosion", new Vector3(0, 1.4f, 0), new Vector3(0.8f, 0.8f, 0.8f), explosion, Clip("bomb", 1f)),	// hovers: slide under
			/* 10 */ WorldActor("SliderUpDown", "slider", new Vector3(0, 0.25f, 0), new Vector3(5.5f, 0.5f, 0.5f), explosion, crash),
			/* 11 */ WorldActor("Saw", "saw", new Vector3(0, 0.6f, 0), new Vector3(0.9f, 1.2f, 0.3f), explosion, crash),
			/* 12 */ WorldActor("SawEx", "saw", new Vector3(0, 0.6f, 0), new Vector3(0.9f, 1.2f, 0.3f), explosion, crash),
			/* 13 */ WorldActor("RollUfo", "enemy", new Vector3(0, 0.45f, 0), new Vector3(0.9f, 0.9f, 0.9f), explosion, crash),
			/* 14 */ WorldActor("SideBar1", "slider", new Vector3(0, 0.5f, 0), new Vector3(1.5f, 1f, 0.5f), explosion, crash),
			/* 15 */ WorldActor("SideBar2", "slider", new Vector3(0, 1.6f, 0), new Vector3(1.5f, 1.2f, 0.5f), explosion, crash),
			/* 16 */ WorldActor("Trap", "trap", new Vector3(0, 0.1f, 0), new Vector3(0.9f, 0.2f, 0.9f), explosion, crash),
		};

		Transform[] bosses = BuildWorldBosses(explosion, starEffect);

		// SpawnManager: one background spawner per level, and the obstacle spawner as its enemy
		// prefab (its Start instantiates both; ObjectSpawner's Awake then sets the level).
		SpawnManager spawnManager = Add<SpawnManager>("SpawnManager");
		spawnManager.m_backgroundPrefab = new Transform[LevelCount];
		for (int i = 0; i < LevelCount; i++) spawnManager.m_backgroundPrefab[i] = WorldBackground(i);
		ObjectSpawner objectSpawner = Make("ObjectSpawner").AddComponent<ObjectSpawner>();
		objectSpawner.transform.position = new Vector3(0, 0, SpawnZ);
		objectSpawner.objectPrefab = obstacles;
		objectSpawner.m_specialItemPrefab = specialItems;
		objectSpawner.m_bossPrefab = bosses;
		objectSpawner.m_spawnList = new string[0];
		spawnManager.m_enemyPrefab = new Transform[] { Host.MakePrefab(objectSpawner).transform };
		spawnManager.m_bossPrefab = bosses;

		ItemSpawner items = Add<ItemSpawner>("ItemSpawner");
		items.transform.position = new Vector3(0, 0, SpawnZ);
		items.m_itemPrefab = new Transform[] { star, star2 };
		items.m_spellItemPrefab = spelling;
		items.m_specialItemPrefab = new Transform[] { specialItems[0], specialItems[1], specialItems[2] };

		GroundSpawner ground = Add<GroundSpawner>("GroundSpawner");
		ground.transform.position = new Vector3(0, 0, FeverZ);
		ground.m_objectPrefab = new Transform[]
		{
			WorldGround("JumpPad", "jumppad", 6f, 0.2f, 4f),
			WorldGround("Platform5", "ground", 5.5f, 0.5f, 20f),
			WorldGround("Platform3", "ground", 3.5f, 0.5f, 20f),
			WorldGround("Platform1", "ground", 1f, 0.5f, 20f),
		};
		ground.m_itemPrefab = new Transform[] { star, star2 };
		ground.m_levelBlockPrefab = new Transform[] { WorldGround("LevelBlock", "ground", 1f, 1f, 1f) };

		SkyObjectSpawner sky = Add<SkyObjectSpawner>("SkyObjectSpawner");
		sky.gameObject.tag = "skyspawner";
		sky.transform.position = new Vector3(0, 5f, SpawnZ);
		sky.m_object = WorldSkyShip("SkyShip", drop);
		sky.m_dropObject = drop;

		// A plain spawner of enemies at random lanes on its own timer, outside the stage design.
		EnemySpawner enemies = Add<EnemySpawner>("EnemySpawner");
		enemies.transform.position = new Vector3(0, 0, SpawnZ);
		enemies.m_objectPrefab = new Transform[] { obstacles[7] };

		BuildWorldBossNodes();
		s_worldTutorial = BuildWorldTutorialTrigger();

		GameObject fade = Make("fade");
		GUITexture fadeTexture = fade.AddComponent<GUITexture>();
		fadeTexture.texture = Blank();
		fadeTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		FadeInOut fadeInOut = fade.AddComponent<FadeInOut>();
		fadeInOut.m_black = new Texture2D(1, 1) { name = "black" };
		fadeInOut.m_white = new Texture2D(1, 1) { name = "white" };
		fadeInOut.m_fadeType = FadeInOut.FADETYPE.FadeInBlack;

		ParticleManager particles = Add<ParticleManager>("ParticleManager");
		particles.Particles = new GameObject[] { starEffect.gameObject, explosion.gameObject, hitEffect.gameObject };
	}

	static void LinkGameWorld()
	{
		Player player = s_worldPlayer;
		player.m_uiManager = WorldFind<UIManager>("UIManager");
		player.m_uiHUD = WorldFind<UIGameHUD>("UIGameHUD");
		player.m_uiShop = WorldFind<UIShop>("UIShop");
		player.m_rankManager = WorldFind<RankManager>("RankManager");
		player.m_adcolonyManager = WorldFind<AdColonyManager>("AdColonyManager");

		// World objects the UI scripts hold; set here unless the UI half has already set them.
		if (player.m_uiManager != null && player.m_uiManager.m_camera == null)
			player.m_uiManager.m_camera = s_worldCamera;
		if (player.m_uiHUD != null && player.m_uiHUD.m_tutCollision == null)
			player.m_uiHUD.m_tutCollision = s_worldTutorial;
	}

	/// <summary>The script on the object of that name, else the first of its type in the scene (inactive too).</summary>
	static T WorldFind<T>(string name) where T : Component
	{
		GameObject named = Named(name);
		T found = named != null ? named.GetComponent<T>() : null;
		if (found != null) return found;
		foreach (GameObject go in Host.SceneObjects())
		{
			found = go.GetComponent<T>();
			if (found != null) return found;
		}
		return null;
	}

	// ---- Player ----

	static Player BuildWorldPlayer(Transform hitEffect, Transform timeWarp)
	{
		GameObject go = Make("Player", null, "Player");
		Player player = go.AddComponent<Player>();
		player.m_speed = 14f;
		player.m_soundJump = Clip("jump", 0.4f);
		player.m_soundSlide = Clip("slide", 0.4f);
		player.m_soundAttack = Clip("attack", 0.4f);
		player.m_soundAttacked = new AudioClip[] { Clip("attacked1", 0.5f), Clip("attacked2", 0.5f) };
		player.m_invincibleMaterial = Mat("invincible");

		// Ten models, in the order of GlobalStorage.m_currnetChar; SetMainPlayer shows one.
		player.m_playerDino = WorldCharacter(go, "playerDino", false);
		player.m_playerFox = WorldCharacter(go, "playerFox", false);
		player.m_playerPanda = WorldCharacter(go, "playerPanda", false);
		player.m_playerMoose = WorldCharacter(go, "playerMoose", false);
		player.m_playerDino1 = WorldCharacter(go, "playerDino1", false);
		player.m_playerDino2 = WorldCharacter(go, "playerDino2", false);
		player.m_playerDino3 = WorldCharacter(go, "playerDino3", true);
		player.m_playerDino4 = WorldCharacter(go, "playerDino4", false);
		player.m_playerDino5 = WorldCharacter(go, "playerDino5", false);
		player.m_playerDino6 = WorldCharacter(go, "playerDino6", true);
		GameObject[] models =
		{
			player.m_playerFox, player.m_playerPanda, player.m_playerMoose, player.m_playerDino1, player.m_playerDino2,
			player.m_playerDino3, player.m_playerDino4, player.m_playerDino5, player.m_playerDino6,
		};
		foreach (GameObject model in models) model.SetActiveRecursively(false);

		// Hit boxes: damage and pickups. Sliding scales them to (1, 0.5, 2), wide attackers to 2 in x.
		GameObject body = Make("playercollision", go, "playercollision");
		body.AddComponent<PlayerCollision>();
		Box(body, new Vector3(0.6f, 1.6f, 0.6f)).center = new Vector3(0, 0.8f, 0);
		GameObject reach = Make("playeritemcollision", go, "playeritemcollision");
		reach.AddComponent<PlayerCollision>();
		Box(reach, new Vector3(0.8f, 1.6f, 0.8f)).center = new Vector3(0, 0.8f, 0);

		// Effects the player finds by name or tag.
		WorldParticles("fireAura", go, false);
		WorldParticles("firedown", go, false);
		WorldParticles("invincible", go, false);
		WorldDust("runDust", go);
		WorldDust("runDustX2", go);
		WorldDust("runDustJump", go);
		GameObject wings = Make("wing_GEO", go);
		wings.transform.localPosition = new Vector3(0, 1.2f, -0.2f);
		wings.AddComponent<MeshRenderer>().sharedMaterial = Mat("wing_GEO");
		wings.renderer.enabled = false;
		Make("StarPoint", go).transform.localPosition = new Vector3(0, 2f, 0);
		Make("SpellingPoint", go).transform.localPosition = new Vector3(0, 3f, 1f);
		GameObject attack = Make("attackfx", go, "attackfx");
		attack.transform.localPosition = new Vector3(0, 0.5f, 0.8f);
		Clips(attack, 0.3f, "attackFX_anim").playAutomatically = false;
		attack.AddComponent<ParticleRenderer>().sharedMaterial = Mat("attackfx");
		GameObject pad = Make("fx_jumppad", go);
		pad.AddComponent<ParticleSystem>().playOnAwake = false;
		pad.AddComponent<ParticleSystemRenderer>().enabled = false;

		GameObject shadow = Make("shadow", go);
		shadow.AddComponent<MeshRenderer>().sharedMaterial = Mat("shadow");
		ShadowBase shadowBase = shadow.AddComponent<ShadowBase>();
		shadowBase.m_parentObject = go.transform;
		shadowBase.m_isParentPlayer = true;
		shadowBase.m_shadowType = ShadowBase.ShadowType.EAlways;

		// A number board by the menu stage: its renderer holds eight materials, NumKey shows the one of its number.
		GameObject numKey = Make("numKey");
		numKey.transform.position = new Vector3(-101.5f, 1.5f, 1f);
		numKey.AddComponent<MeshRenderer>().sharedMaterials = new Material[] { Mat("numKey0"), Mat("numKey1"), Mat("numKey2"), Mat("numKey3"), Mat("numKey4"), Mat("numKey5"), Mat("numKey6"), Mat("numKey7") };
		numKey.AddComponent<NumKey>();

		// What the player instantiates.
		Fire fire = Make("Fire").AddComponent<Fire>();
		fire.gameObject.AddComponent<ParticleRenderer>().sharedMaterial = Mat("fire");
		player.m_fire = Host.MakePrefab(fire).transform;
		// Fire balls go through the pool: an Actor knocked forward, exploding what it flies into.
		// (The FireBall script is left off: it destroys its object 3 s after its first Start,
		// which would break a pooled copy's later reuses.)
		player.m_fireBall = WorldActor("FireBall", "fireball", new Vector3(0, 0, 0), new Vector3(0.6f, 0.6f, 0.6f), null, Clip("fireball", 0.3f));
		player.m_ghost = new Transform[] { WorldGhost("ghost") };
		player.m_ghostEx = WorldGhost("ghostEx");
		player.m_hit = hitEffect;
		player.m_timeWarp = timeWarp;
		return player;
	}

	static GameObject WorldCharacter(GameObject player, string name, bool ownWings)
	{
		GameObject model = Make(name, player);
		PlayerAnimation animation = model.AddComponent<PlayerAnimation>();
		animation.m_shopAnimation = "shop";
		Clips(model, 0.6f, "run", "jump1", "slide1", "hit", "doublejump", "feverjump", "shop");
		GameObject skin = Make("skin", model, "playerskin");
		skin.AddComponent<SkinnedMeshRenderer>().sharedMaterial = Mat(name);
		if (ownWings)
		{
			GameObject wings = Make("wings", model);
			wings.transform.localPosition = new Vector3(0, 1.2f, -0.2f);
			Clips(wings, 0.5f, "idle", "fly");
			wings.AddComponent<MeshRenderer>().sharedMaterial = Mat(name + "Wings");
			animation.m_wings = wings;
		}
		return model;
	}

	static void WorldParticles(string name, GameObject parent, bool shown)
	{
		ParticleRenderer particles = Add<ParticleRenderer>(name, parent);
		particles.sharedMaterial = Mat(name);
		particles.enabled = shown;
	}

	static void WorldDust(string name, GameObject parent)
	{
		GameObject dust = Make(name, parent);
		dust.AddComponent<ParticleEmitter>().emit = false;
		dust.AddComponent<ParticleRenderer>().sharedMaterial = Mat(name);
	}

	static Transform WorldGhost(string name)
	{
		GameObject go = Make(name);
		go.AddComponent<MeshRenderer>().sharedMaterial = Mat(name);
		go.AddComponent<Ghost>();
		return Host.MakePrefab(go).transform;
	}

	/// <summary>An effect prefab: particles on a root tagged so a restart clears leftovers.</summary>
	static Transform WorldEffect(string name, string tag)
	{
		GameObject go = Make(name, null, tag);
		go.AddComponent<ParticleEmitter>();
		go.AddComponent<ParticleRenderer>().sharedMaterial = Mat(name);
		return Host.MakePrefab(go).transform;
	}

	// ---- Camera rig ----

	static CameraWork BuildWorldCamera()
	{
		// The rig follows the player's x (CameraObject); CameraWork places it per mode and moves
		// its height and roll in game; the camera sits behind and above, looking down the road.
		GameObject rig = Make("CameraRig");
		rig.transform.position = new Vector3(0, 2.5f, 0);
		rig.AddComponent<CameraObject>();

		GameObject go = Make("MainCamera", rig, "MainCamera");
		go.transform.localPosition = new Vector3(0, 1f, -6f);
		go.transform.localRotation = Quaternion.Euler(12f, 0, 0);
		Camera camera = go.AddComponent<Camera>();
		camera.fieldOfView = 45f;
		go.AddComponent<AudioListener>();
		go.AddComponent<AudioSource>();
		CameraWork work = go.AddComponent<CameraWork>();
		work.m_root = rig.transform;
		work.m_posGame = new Vector3(0, 2.5f, 0);
		work.m_rotGame = Vector3.zero;
		// The menu and shop show the player at (-100, 0.9, -1.2) turned toward the camera.
		work.m_posMain = new Vector3(-100f, 0.8f, -3f);
		work.m_rotMain = Vector3.zero;
		work.m_posShop = new Vector3(-100f, 0.8f, -4f);
		work.m_rotShop = Vector3.zero;
		work.m_backgroundColor = new Color[]
		{
			new Color(0.5f, 0.8f, 1f), new Color(1f, 0.8f, 0.5f), new Color(0.4f, 0.3f, 0.6f),
			new Color(0.2f, 0.2f, 0.3f), new Color(0.9f, 0.5f, 0.5f),
		};

		GameObject line = Make("Speedline", go);
		line.transform.localPosition = new Vector3(0, 0, 2f);
		line.AddComponent<MeshRenderer>().sharedMaterial = Mat("speedline");
		Speedline speedline = line.AddComponent<Speedline>();
		speedline.m_texture = new Texture[] { new Texture2D(1, 1) { name = "speedline_normal" }, new Texture2D(1, 1) { name = "speedline_fly" } };
		return work;
	}

	// ---- Road ----

	static RoadManager BuildWorldRoad()
	{
		// One road, rail and sky per level; SetRoad shows the level's set. The road is the ground
		// box the player's ray stands on, from behind the player to past the spawn points.
		RoadManager manager = Add<RoadManager>("RoadManager");
		manager.m_roads = new GameObject[LevelCount];
		manager.m_rails = new GameObject[LevelCount];
		manager.m_skyboxes = new GameObject[LevelCount];
		for (int i = 0; i < LevelCount; i++)
		{
			GameObject road = Make("road" + i, manager.gameObject);
			road.layer = GroundLayer;
			Box(road, new Vector3(7f, 1f, 220f)).center = new Vector3(0, -0.5f, 100f);
			road.AddComponent<MeshRenderer>().sharedMaterial = Mat("road" + i, "Curved");
			RoadAnimation animation = road.AddComponent<RoadAnimation>();
			animation.m_textureList = new Texture[] { Blank() };
			animation.m_materialList = new Material[] { road.renderer.sharedMaterial };
			road.AddComponent<ShaderObject>();

			GameObject rail = Make("rail" + i, manager.gameObject);
			rail.AddComponent<MeshRenderer>().sharedMaterial = Mat("rail" + i, "Curved");
			rail.AddComponent<Rail>().m_materials = new Material[] { rail.renderer.sharedMaterial };
			rail.AddComponent<ShaderObject>();

			GameObject skybox = Make("skybox" + i, manager.gameObject);
			skybox.transform.localPosition = new Vector3(0, 0, 200f);
			skybox.AddComponent<MeshRenderer>().sharedMaterial = Mat("skybox" + i);

			bool shown = i == 0;
			road.active = shown;
			rail.active = shown;
			skybox.active = shown;
			manager.m_roads[i] = road;
			manager.m_rails[i] = rail;
			manager.m_skyboxes[i] = skybox;
		}
		// A water layer under the road sets, its texture scrolling toward the player.
		GameObject water = Make("water", manager.gameObject);
		water.transform.localPosition = new Vector3(0, -2f, 100f);
		water.AddComponent<MeshRenderer>().sharedMaterial = Mat("water");
		water.AddComponent<UVAnimation>().scrollSpeed = -0.5f;
		// Curve targets (x, y bend and distance) per stage; past the table the last one is kept.
		manager.m_curves = new Vector3[]
		{
			new Vector3(0, 0, 80f), new Vector3(2f, 0, 80f), new Vector3(-2f, -1f, 80f),
			new Vector3(3f, 0, 70f), new Vector3(-3f, 1f, 70f),
		};
		return manager;
	}

	/// <summary>A background prefab for one level: its spawner lays scenery pieces beside the road.</summary>
	static Transform WorldBackground(int level)
	{
		GameObject go = Make("background" + level);
		go.transform.position = new Vector3(0, 0, BackgroundZ);
		BackgroundSpawner spawner = go.AddComponent<BackgroundSpawner>();
		spawner.m_pieceLength = 20f;
		spawner.m_objectPrefab = new Transform[] { WorldScenery("scenery" + level + "a", level), WorldScenery("scenery" + level + "b", level) };
		return Host.MakePrefab(go).transform;
	}

	static Transform WorldScenery(string name, int level)
	{
		GameObject go = Make(name);
		Ground ground = go.AddComponent<Ground>();
		ground.m_startSpot = Make("start", go).transform;
		ground.m_endSpot = Make("end", go).transform;
		ground.m_endSpot.localPosition = new Vector3(0, 0, 20f);
		Material material = Mat("scenery" + level, "Curved");
		foreach (float side in new[] { -6f, 6f })
		{
			GameObject part = Make(side < 0 ? "left" : "right", go);
			part.transform.localPosition = new Vector3(side, 0, 10f);
			part.AddComponent<MeshRenderer>().sharedMaterial = material;
		}
		go.AddComponent<ShaderObject>();
		return Host.MakePrefab(go).transform;
	}

	/// <summary>A ground piece on layer 9 (jump pad, fever platform): its top is at its root's y, from z 0 to length.</summary>
	static Transform WorldGround(string name, string tag, float width, float thickness, float length)
	{
		GameObject go = Make(name, null, tag);
		go.layer = GroundLayer;
		Box(go, new Vector3(width, thickness, length)).center = new Vector3(0, -thickness / 2, length / 2);
		Ground ground = go.AddComponent<Ground>();
		ground.m_startSpot = Make("start", go).transform;
		ground.m_endSpot = Make("end", go).transform;
		ground.m_endSpot.localPosition = new Vector3(0, 0, length);
		GameObject mesh = Make("mesh", go);
		mesh.transform.localPosition = new Vector3(0, -thickness / 2, length / 2);
		mesh.transform.localScale = new Vector3(width, thickness, length);
		mesh.AddComponent<MeshRenderer>().sharedMaterial = Mat(name, "Curved");
		go.AddComponent<ShaderObject>();
		return Host.MakePrefab(go).transform;
	}

	// ---- Things on the road ----

	/// <summary>A pooled road thing: Actor, tag and trigger box on the root, a placeholder mesh (and shadow, if given) below.</summary>
	static Transform WorldActor(string name, string tag, Vector3 center, Vector3 size, Transform effect, AudioClip sound, ShadowBase.ShadowType? shadow = null)
	{
		GameObject go = Make(name, null, tag);
		Actor actor = go.AddComponent<Actor>();
		actor.m_effect = effect;
		actor.m_sound = sound;
		Box(go, size).center = center;
		GameObject mesh = Make("mesh", go);
		mesh.transform.localPosition = center;
		mesh.transform.localScale = size;
		mesh.AddComponent<MeshRenderer>().sharedMaterial = Mat(name, "Curved");
		if (shadow != null) WorldShadow(go, shadow.Value);
		go.AddComponent<ShaderObject>();
		return Host.MakePrefab(go).transform;
	}

	/// <summary>A flat shadow under the root, kept on the ground and shown by the root's height.</summary>
	static void WorldShadow(GameObject root, ShadowBase.ShadowType type)
	{
		GameObject go = Make(root.name + "Shadow", root);
		go.AddComponent<MeshRenderer>().sharedMaterial = Mat("shadow");
		ShadowBase shadow = go.AddComponent<ShadowBase>();
		shadow.m_parentObject = root.transform;
		shadow.m_shadowType = type;
	}

	/// <summary>A ship flying in 5 units up that drops its load onto the road ahead of the player.</summary>
	static Transform WorldSkyShip(string name, Transform drop)
	{
		GameObject go = Make(name, null, "enemy");
		SkyActor ship = go.AddComponent<SkyActor>();
		ship.m_lifeTime = 8f;
		ship.m_DropObject = new Transform[] { drop };
		Box(go, new Vector3(1.2f, 0.6f, 1.2f));
		GameObject mesh = Make("mesh", go);
		mesh.transform.localScale = new Vector3(1.2f, 0.6f, 1.2f);
		mesh.AddComponent<MeshRenderer>().sharedMaterial = Mat(name, "Curved");
		WorldShadow(go, ShadowBase.ShadowType.ESky);
		go.AddComponent<ShaderObject>();
		return Host.MakePrefab(go).transform;
	}

	// ---- Bosses ----

	static Transform[] BuildWorldBosses(Transform explosion, Transform starEffect)
	{
		// Drops fall to the road; slid into, they fly back at the boss and hurt it.
		Transform[] drops =
		{
			WorldActor("BossDrop", "bounce", new Vector3(0, 0.4f, 0), new Vector3(0.8f, 0.8f, 0.8f), explosion, Clip("bossdrop", 0.5f)),
			WorldActor("BossFire", "breakable", new Vector3(0, 0.4f, 0), new Vector3(0.8f, 0.8f, 0.8f), explosion, Clip("bossfire", 0.5f)),
		};
		Transform[] bosses = new Transform[3];
		for (int i = 0; i < bosses.Length; i++)
		{
			// The "boss" tagged root ObjectSpawner finds, with the Boss on it; Awake puts it at node00.
			GameObject go = Make("Boss" + (i + 1), null, "boss");
			Boss boss = go.AddComponent<Boss>();
			boss.m_bossType = (Boss.BossType)i;
			boss.m_FireObject = drops;
			boss.m_destroyEffect = explosion;
			boss.m_starEffect = starEffect;
			Box(go, new Vector3(1.5f, 1.5f, 1.5f));
			GameObject mesh = Make("mesh", go);
			mesh.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
			mesh.AddComponent<MeshRenderer>().sharedMaterial = Mat("boss" + (i + 1), "Curved");
			ParticleRenderer smoke = Add<ParticleRenderer>("smoke", go);
			smoke.sharedMaterial = Mat("smoke");
			smoke.enabled = false;
			go.AddComponent<ShaderObject>();
			bosses[i] = Host.MakePrefab(go).transform;
		}
		return bosses;
	}

	static void BuildWorldBossNodes()
	{
		// node00 is the entry and exit, high and far; the boss roams node01..node06 ahead of the player.
		GameObject nodes = Make("BossNodes");
		Vector3[] spots =
		{
			new Vector3(0, 6f, 40f),
			new Vector3(-2f, 2.5f, 14f), new Vector3(0, 2.5f, 14f), new Vector3(2f, 2.5f, 14f),
			new Vector3(-2f, 3.5f, 20f), new Vector3(0, 3.5f, 20f), new Vector3(2f, 3.5f, 20f),
		};
		for (int i = 0; i < spots.Length; i++)
		{
			GameObject node = Make("node0" + i, nodes);
			node.transform.position = spots[i];
			node.AddComponent<PathPoint>();
		}
	}

	// ---- Tutorial ----

	static GameObject BuildWorldTutorialTrigger()
	{
		// A box across all lanes ahead of the player: each obstacle passing through it (3 s apart
		// at most) shows the next tip; after the last tip the boss comes. Named after the HUD's
		// m_tutCollision, which holds it.
		GameObject go = Make("tutCollision", null, "tutorialtrigger");
		go.transform.position = new Vector3(0, 0, 20f);
		Box(go, new Vector3(6f, 4f, 1f)).center = new Vector3(0, 2f, 0);
		TutorialTrigger trigger = go.AddComponent<TutorialTrigger>();
		trigger.m_msgButton = new[]
		{
			"Press left or right\nto change lanes", "Press jump\nto jump over", "Press slide\nto slide under",
			"Change lanes\nto dodge", "Big blocks:\nchange lanes", "Slide into enemies\nto knock them away",
			"Slide under bombs", "Jump over the row",
		};
		trigger.m_msgTilt = new[]
		{
			"Tilt to\nchange lanes", "Press jump\nto jump over", "Press slide\nto slide under",
			"Tilt to dodge", "Big blocks:\ntilt away", "Slide into enemies\nto knock them away",
			"Slide under bombs", "Jump over the row",
		};
		trigger.m_msgSwipe = new[]
		{
			"Swipe left or right\nto change lanes", "Swipe up\nto jump over", "Swipe down\nto slide under",
			"Swipe to dodge", "Big blocks:\nswipe away", "Swipe down into enemies\nto knock them away",
			"Swipe down under bombs", "Swipe up over the row",
		};
		trigger.m_msgReadyGo = new[] { "Ready", "Go!" };
		return go;
	}
}
