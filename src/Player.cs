/*
 * Runs the player character of a lane-based endless runner. Each frame, Update reads input through
 * the chosen control scheme, then advances score, vertical movement, the post-hit blink, timed
 * power-ups, and the fever and extreme triggers. m_moveState drives jumping, double jumping,
 * falling and sliding, and a downward raycast finds the ground. The active power-up lives in the
 * shared GlobalData.m_itemState; StartItemState and EndItemState apply and revert its speed,
 * collider scale and visuals. TriggerEnterItem and TriggerEnter handle pickups, consume protective
 * items and take lives, and game over then flows through UpdateTimer to rebirth or the results
 * screens.
 */
using UnityEngine;
using System;

public class Player : MonoBehaviour {
	
	/// <summary>
	/// Each value is compared as an int with GlobalStorage.m_currnetChar, so the order here must
	/// match the stored character index. The order also decides which m_player model is shown and
	/// which tier of speed and item caps applies.
	/// </summary>
	enum Character {
		E_DINO,
		E_FOX,
		E_PANDA,
		E_MOOSE,
		E_DINO1,
		E_DINO2,
		E_DINO3,
		E_DINO4,
		E_DINO5,
		E_DINO6,
	}	
	
	/// <summary>
	/// There is one model per Character value. SetMainPlayer and SetShopPlayer deactivate all ten,
	/// then activate only the one whose index matches.
	/// </summary>
	public GameObject		m_playerDino;
	public GameObject		m_playerFox;
	public GameObject		m_playerPanda;
	public GameObject		m_playerMoose;
	public GameObject		m_playerDino1;
	public GameObject		m_playerDino2;
	public GameObject		m_playerDino3;
	public GameObject		m_playerDino4;
	public GameObject		m_playerDino5;
	public GameObject		m_playerDino6;
	public AudioClip		m_soundJump;
	public AudioClip		m_soundSlide;
	public AudioClip		m_soundAttack;
	/// <summary>
	/// PlaySoundAttacked picks one clip at random with a modulo by this array's Length, so an empty
	/// array throws a divide-by-zero there.
	/// </summary>
	public AudioClip[]		m_soundAttacked;
	public float			m_speed;
	public Transform		m_fire;
	public Transform		m_fireBall;
	public Material			m_invincibleMaterial;
	public Transform[]		m_ghost;	
	public Transform		m_ghostEx;
	public Transform		m_hit;
	public Transform		m_timeWarp;
	public UIManager		m_uiManager;
	public UIGameHUD		m_uiHUD;
	public UIShop			m_uiShop;
	public RankManager		m_rankManager;
	public RoadManager		m_roadManager;
	public AdColonyManager  m_adcolonyManager;
	
	/// <summary>
	/// PlayerMovement handles each state differently. JUMPING rises to a cap and then becomes
	/// ON_TOP. ON_TOP waits, then becomes JUMPINGDOWN. JUMPINGDOWN, FALLINGDOWN, RUNNING and
	/// SLIDING all share the ground raycast. FEVERJUMPING climbs to a fixed height. E_STOP matches
	/// no branch there, so the height stays put.
	/// </summary>
	public enum MoveState {
		E_RUNNING,
		E_JUMPING,
		E_ON_TOP, 
		E_JUMPINGDOWN,
		E_ON_GROUND,
		E_SLIDING,
		E_FALLINGDOWN,
		E_FEVERJUMPING,
		E_STOP,
	};
	
	/// <summary>
	/// E_COLLIDE is the blinking grace period entered after a hit, a power-up ending or a rebirth.
	/// TriggerEnter takes no life while it lasts, and PlayerEffect returns to E_NORMAL after 2
	/// seconds.
	/// </summary>
	private enum PlayerState {
		E_NORMAL,
		E_COLLIDE,
	};
	
	private MoveState		m_moveState;
	private PlayerState		m_playerState;
	private float			m_fps;

	/// <summary>
	/// Holds the swipe origin for SlideMovement. It is moved to the current pointer after each
	/// recognised swipe, so a second direction in the same press is measured from there.
	/// </summary>
	private Vector3			m_mouseDown;
	/// <summary>
	/// m_left and m_right mark a lane change in progress. Movement translates every frame until x
	/// passes m_positionNext. The Pressed flags latch so that one key press moves only one lane.
	/// </summary>
	private bool			m_left						= false;
	private bool			m_right						= false;
	private bool			m_up						= false;
	private bool			m_down						= false;
	private bool			m_rightPressed				= false;
	private bool			m_leftPressed				= false;
	
	/// <summary>
	/// m_position is the lane the player has settled in and m_positionNext is the target lane.
	/// Movement snaps transform x to m_positionNext, so a lane index equals a world x, for example
	/// lane -2 is x = -2.
	/// </summary>
	private int				m_position					= 0;
	private int				m_positionNext				= 0;
	
	/// <summary>
	/// Holds the time the current slide began. Movement ends the slide after 9.6/speed seconds (0.5
	/// s while fire is active), and TriggerEnterItem passes the elapsed slide time to enemies that
	/// are hit.
	/// </summary>
	private float			m_downTime					= 0.0f;
	private bool			m_downForMove				= false;
	private float			m_jumpOnTop					= 0.0f;
	/// <summary>
	/// Minimum drag length in pixels before a swipe counts. Start sets it to a twentieth of the
	/// screen width, for example 48 px on a 960-pixel-wide screen.
	/// </summary>
	private float			m_moveRange					= 0.0f;
	/// <summary>
	/// Time of the last renderer toggle while blinking; PlayerEffect toggles again once 0.07 s have
	/// passed since this.
	/// </summary>
	private float			m_collisionBlinkTime		= 0.5f;
	
	private Vector2			m_positionHPSlide;
	private Vector2			m_sizeHPSlide;
	/// <summary>
	/// Start of the current E_COLLIDE period. PlayerEffect restores the run animation after 1 s and
	/// ends the blink after 2 s, both measured from this.
	/// </summary>
	private float			m_collisionTime				= 0.0f;
	private bool			m_pause						= false;
	
	/// <summary>
	/// Set by platform in InitializeUtil. They only matter when m_optionControl is 1, where they
	/// choose between keyboard arrows and on-screen buttons.
	/// </summary>
	private bool			m_controlArrow				= false;
	private bool			m_controlButton1			= false;
	/// <summary>
	/// Per-frame snapshot of the button input. ButtonMovement and TiltMovement clear all four at
	/// the start of each call, so nothing carries over between frames.
	/// </summary>
	private bool			m_buttonRight				= false;
	private bool			m_buttonLeft				= false;
	private bool			m_buttonUp   				= false;
	private bool			m_buttonDown				= false;

	// Some items don't last forever. The time since an item was acquired is measured
	// and, when time is out, the effect of the item is reverted and the player state changes.
	private float			m_itemStartTime				= 0.0f;		//item start time.
	/// <summary>
	/// Duration in seconds of the current GlobalData.m_itemState. StartItemState sets 7 s by
	/// default, with longer times for X2 and fire based on upgrade level.
	/// </summary>
	private float			m_itemTime;								//item use time
	/// <summary>
	/// Time the last fireball was shot. UpdateItemState compares against it to space shots by fire
	/// level.
	/// </summary>
	private float			m_fireballTime				= 0.0f;
	private float			m_vibrateTime				= 0.0f;
	/// <summary>
	/// Magnet and sand watch are tracked apart from m_itemState, so they can run at the same time
	/// as a power-up. UpdateSpecialItem ends each one when its own time runs out.
	/// </summary>
	private float			m_itemMagnetStartTime		= 0.0f;
	private float			m_itemMagnetTime			= 10.0f;
	private float			m_itemSandWatchStartTime	= 0.0f;
	private float			m_itemSandWatchTime			= 5.0f;
	
	private Vector3			m_defaultCamPos;
	private Quaternion		m_defaultCamRot;
	/// <summary>
	/// The ghost spawned from m_ghostEx on the final hit. DestroyGhost removes its root hierarchy
	/// when flying starts or the game restarts.
	/// </summary>
	private Transform		m_ghostObject		= null;
	
	private bool			m_showOnGUI			= false;
	private int				m_currnetChar;
	/// <summary>
	/// Height of a single jump above m_baseHeight. RestartGame sets it to 1.8 for high-jump
	/// characters and 1.2 for the rest.
	/// </summary>
	private float			m_jumpHeight;
	/// <summary>
	/// Distance in metres at which the head-start flight ends; 0 means there is no head start.
	/// While it is positive, coins score four times as much and flying uses a fixed speed of 70.
	/// </summary>
	private int				m_HeadStart			= 0;

	private bool			m_usingMagnet		= false;
	private bool			m_usingSandWatch		= false;
	private float			m_lastFPSTime		= 0.0f;
	/// <summary>
	/// Per-run protective item counts. RestartGame clamps them from the saved inventory, and each
	/// use decrements both the run count and the stored GlobalStorage value.
	/// </summary>
	private int				m_helmetCount		= 0;
	private int				m_maskCount			= 0;
	private int				m_glassesCount		= 0;
	
	/// <summary>
	/// Dirty flags. UpdateFeverTime and UpdateExtreme do their checks only after a pickup has
	/// changed the fever count or the spelled letters.
	/// </summary>
	private bool			m_updateFeverTime	= false;
	private bool			m_updateExtreme		= false;
	/// <summary>
	/// Only the first damaging hit of a run records the time-machine checkpoint. RestartGame sets
	/// this back to true.
	/// </summary>
	private bool			m_firstDeath		= true;
	/// <summary>
	/// Toggled by the first button in GUIHelper's menu screen to show or hide the rest of that
	/// button grid.
	/// </summary>
	private bool			m_helper			= true;

	/// <summary>
	/// Scene references that InitializeComponents gathers by tag, by object name or by child
	/// search. A missing object leaves its field null, and the later use of that field throws.
	/// </summary>
	private struct Components
	{
		public Camera			mainCamera;
		public PlayerAnimation	playerAnimation;
		public GameObject		skinModel;
		public GameObject		playerCollision;
		public GameObject		playerItemCollision;
		public Material			defaultMaterial;
		public ParticleRenderer fireDown;
		public ParticleRenderer	invincible;
		public GameObject		fireAura;
		public GameObject		runDust;
		public GameObject		runDustX2;
		public GameObject		runDustJump;
		public GameObject		wings;
		public GameObject		starPoint;
		public GameObject		spellingPoint;
		public GameObject		attackFx;
		public GameObject		starFx;
		public GameObject		particleManager;
		public GameObject		jumppad;
	};
	
	private Components 		m_components;
	
	// Debug 
	public string m_debugCode;
	
	public bool				m_loaded			= false;
	/// <summary>
	/// Last horizontal accelerometer reading. In tilt mode, Movement uses its absolute value times
	/// 12 as the lateral speed.
	/// </summary>
	private float			m_tilt;
	/// <summary>
	/// Height of the ground the player stands on, or was standing on when the jump began. The jump
	/// caps in PlayerMovement are measured above it, and a fever jump raises it as the player
	/// climbs.
	/// </summary>
	private float			m_baseHeight;
	/// <summary>
	/// Allows exactly one extra jump from E_ON_TOP. PlayerMovement clears it whenever the player is
	/// falling, running or sliding.
	/// </summary>
	private bool			m_IsDoubleJump;
	/// <summary>
	/// Bit flags for the current press: bit 1 means a lateral swipe is done and bit 2 means a
	/// vertical one is done. Once the value reaches 3, the gesture ends and a new press is
	/// required.
	/// </summary>
	private int				m_swipeMove;
	
	/// <summary>
	/// Unity runs every Awake before any Start. Registering GlobalData.m_player and initialising
	/// stage, storage and log here lets other components use them from their own Start.
	/// </summary>
	void Awake()
	{
		Debug.Log("### " + name + ":Awake() 1");
		
		GlobalData.m_player = this;
		GlobalStage.Initialize();
		GlobalStorage.Initialize();
		GlobalLog.Init();

		iTween.Init(gameObject);
		
		Debug.Log("### " + name + ":Awake() 2");
	}
	
	// Use this for initialization
	void Start () {	
		Debug.Log("### " + name + ":Start() 1");
	
		// SetMainPlayer must run before InitializeComponents. GetComponentInChildren only finds
		// components on active objects, so the animation and skinned mesh found there belong to
		// the selected character.
		SetMainPlayer();
		InitializeComponents();
		InitializeUtil();
		
		GameObject	cameraGameObject = GameObject.FindGameObjectWithTag("MainCamera");
		Camera		cam				 = cameraGameObject.GetComponent<Camera>();
		m_defaultCamPos				 = cam.transform.position;
		m_defaultCamRot				 = cam.transform.rotation;		

		// Screen-relative sizes are taken once here, so a later change in resolution is not
		// reflected in them.
		m_moveRange				 = Screen.width / 20.0f;
		m_positionHPSlide		 = new Vector2(Screen.width * 0.5f, Screen.height * 0.05f);
		m_sizeHPSlide			 = new Vector2(Screen.width * 0.45f, 20.0f);
	    	
		m_moveState				 = MoveState.E_RUNNING;
		m_playerState			 = PlayerState.E_NORMAL;
	
		GlobalData.m_itemState	 = ItemState.E_NONE;
		GlobalData.m_lives		 = 3;
		GlobalData.m_isPlaying	 = true;
	
		m_pause					 = false;
		
		GlobalData.Reset();
		GlobalAchievement.Init();

		// Need to make animation playable at least once so that mesh render is enabled.
		m_components.playerAnimation.AnimSlide();
		m_components.playerAnimation.AnimHit();
		m_components.playerAnimation.AnimJump();
		m_components.playerAnimation.AnimDoubleJump();
		m_components.playerAnimation.AnimRun();
		
		// With a zero delay, PrePause runs on a later frame. It clears m_isPlaying, so Update does
		// nothing until RestartGame or RebirthGame sets it true again.
		Invoke("PrePause", 0.0f);
		
		// The camera draws nothing while the player is moved to the menu pose, then the usual mask
		// is restored.
		EnableCamera(false);
		m_loaded = true;
		m_uiManager.m_camera.CamMain();
		CamMain();
		EnableCamera(true);

		Debug.Log("### " + name + ":Start() 2");
	}
	
	/// <summary>
	/// Passing true restores the fixed layer mask. Passing false sets the mask to zero, so the main
	/// camera culls every layer.
	/// </summary>
	public void EnableCamera(bool b)
	{
		if(b)
			m_components.mainCamera.cullingMask = 0x0217;
		else
			m_components.mainCamera.cullingMask = 0;		
	}

	public void SetMainPlayer()
	{
		m_currnetChar = GlobalStorage.m_currnetChar;
		
		m_playerDino.SetActiveRecursively(false);
		m_playerFox.SetActiveRecursively(false);
		m_playerPanda.SetActiveRecursively(false);
		m_playerMoose.SetActiveRecursively(false);
		m_playerDino1.SetActiveRecursively(false);
		m_playerDino2.SetActiveRecursively(false);
		m_playerDino3.SetActiveRecursively(false);
		m_playerDino4.SetActiveRecursively(false);
		m_playerDino5.SetActiveRecursively(false);
		m_playerDino6.SetActiveRecursively(false);
		
		// A stored index outside 0 to 9 matches no case, which leaves every model inactive.
		switch(GlobalStorage.m_currnetChar)
		{
		case (int)Character.E_DINO:
			m_playerDino.SetActiveRecursively(true);
			break;
		case (int)Character.E_FOX:
			m_playerFox.SetActiveRecursively(true);
			break;
		case (int)Character.E_PANDA:
			m_playerPanda.SetActiveRecursively(true);
			break;
		case (int)Character.E_MOOSE:
			m_playerMoose.SetActiveRecursively(true);
			break;
		case (int)Character.E_DINO1:
			m_playerDino1.SetActiveRecursively(true);
			break;
		case (int)Character.E_DINO2:
			m_playerDino2.SetActiveRecursively(true);
			break;
		case (int)Character.E_DINO3:
			m_playerDino3.SetActiveRecursively(true);
			break;
		case (int)Character.E_DINO4:
			m_playerDino4.SetActiveRecursively(true);
			break;
		case (int)Character.E_DINO5:
			m_playerDino5.SetActiveRecursively(true);
			break;
		case (int)Character.E_DINO6:
			m_playerDino6.SetActiveRecursively(true);
			break;
		}
	}

	private void InitializeComponents()
	{
		Debug.Log("### " + name + ":InitializeComponents() 1");
		
		GameObject cameraGameObject	= GameObject.FindGameObjectWithTag("MainCamera");
		m_components.mainCamera		= cameraGameObject.GetComponent<Camera>();
		
		m_components.playerAnimation		= GetComponentInChildren<PlayerAnimation>();
		m_components.skinModel				= GameObject.FindGameObjectWithTag("playerskin");
		m_components.playerCollision		= GameObject.FindGameObjectWithTag("playercollision");
		m_components.playerItemCollision	= GameObject.FindGameObjectWithTag("playeritemcollision");
		// Kept so that EndItemState can put it back after the invincible power-up swaps in
		// m_invincibleMaterial.
		m_components.defaultMaterial		= GetComponentInChildren<SkinnedMeshRenderer>().material;
		
		// Emitters are matched by exact object name. If two share a name, the later one in the
		// array wins.
		ParticleRenderer [] emitters = GetComponentsInChildren<ParticleRenderer>();
		for(int i = 0;i < emitters.Length;++i)
		{
			if(emitters[i].name == "firedown")
				m_components.fireDown = emitters[i];
			else if(emitters[i].name == "invincible")
				m_components.invincible = emitters[i];
		}
		
		m_components.fireAura		= GameObject.Find("fireAura");		
		m_components.runDust		= GameObject.Find("runDust");
		m_components.runDustX2		= GameObject.Find("runDustX2");
		m_components.runDustJump	= GameObject.Find("runDustJump");
		m_components.wings			= GameObject.Find("wing_GEO");
		m_components.starPoint		= GameObject.Find("StarPoint");
		m_components.spellingPoint	= GameObject.Find("SpellingPoint");
		m_components.attackFx		= GameObject.FindGameObjectWithTag("attackfx");
		m_components.particleManager= GameObject.Find("ParticleManager");
		m_components.jumppad		= GameObject.Find("fx_jumppad");

		// The jump-pad effect starts stopped and hidden. PlayerMovement plays it when the player
		// lands on a jump pad, and EndFeverTime stops it.
		m_components.jumppad.GetComponent<ParticleSystem>().Stop();
		m_components.jumppad.GetComponent<ParticleSystemRenderer>().enabled = false;
		
		Debug.Log("### " + name + ":InitializeComponents() 2");
	}
	
	private void InitializeUtil()
	{
		Debug.Log("### " + name + ":InitializeUtil() 1");
		
		Util.InitScreen(Screen.width, Screen.height);
		
		// Desktop players and editors get arrow keys, while Android and iPhone get on-screen
		// buttons. Any other platform sets neither flag, so control option 1 moves nothing there.
		if(Application.platform == RuntimePlatform.WindowsPlayer 
		|| Application.platform == RuntimePlatform.WindowsEditor
		|| Application.platform == RuntimePlatform.OSXPlayer
		|| Application.platform == RuntimePlatform.OSXEditor) 
			m_controlArrow = true;
		else if(Application.platform == RuntimePlatform.Android
		     || Application.platform == RuntimePlatform.IPhonePlayer) {
			m_controlButton1 = true;
		}
		
		Debug.Log("### " + name + ":InitializeUtil() 2");
	}

	// Update is called once per frame
	void Update () {		
		// PrePause, game over, rebirth waits and the results screens all clear this flag, which
		// freezes every step below, including timers and scoring.
		if(!GlobalData.m_isPlaying)
			return;

		// FPS is sampled every 0.5 s from a single frame's delta. For example, a delta of 0.02
		// gives 50.
		if(Time.time - m_lastFPSTime >= 0.5f)
		{
			m_fps			= 1 / Time.deltaTime;
			m_lastFPSTime	= Time.time;
		}
		
		// Option 1 uses keys or buttons, 2 uses tilt and 3 uses swipes. Any other value skips
		// input, but the rest of the frame still runs.
		if(GlobalStorage.m_optionControl == 1)
		{
			if(m_controlArrow)			
				KeyMovement();
			else if(m_controlButton1)
				ButtonMovement();
		}
		else if(GlobalStorage.m_optionControl == 2)
			TiltMovement();
		else if(GlobalStorage.m_optionControl == 3)
			SlideMovement();
		
		// Input runs first, so any jump or slide it starts is applied by PlayerMovement in the
		// same frame. Item timers run after movement.
		UpdateTimer();
		UpdateScore();
		PlayerMovement();		
		PlayerEffect();
		UpdateItemState();
		UpdateSpeedLevel();
		UpdateGuage();
		UpdateVibration();
		UpdateSpecialItem();
		
		GlobalAchievement.UpdateAchievement();	
		UpdateFeverTime();
		UpdateExtreme();
	}
	
	private void UpdateSpeedLevel()
	{
		GlobalData.UpdateSpeedLevel();
	}
	
	/// <summary>
	/// While flying, a ray is cast forward and down from one unit ahead of the player, and the
	/// first Actor it hits within 100 units explodes. Otherwise, a click casts a ray from the
	/// screen point and passes the object hit to Fire.
	/// </summary>
	private void UpdateFire()
	{		
		if(GlobalData.m_itemState == ItemState.E_FLY)
		{
			RaycastHit	hit;
			Vector3		center = transform.position;
			center.z += 1.0f;
			if(Physics.Raycast(center, new Vector3(0, -0.5f, 1), out hit, 100))
			{
				Debug.Log("hit.transform.name: " + hit.transform.name);
				
				Actor actor = hit.transform.GetComponentInChildren<Actor>();
				if(actor)		
				{
					actor.ExplodeDespawn(true, true);
				}
			}
		}
		else
		{
			if(Input.GetMouseButtonDown(0))
			{
				Ray			touch = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit	hit;
				
				if(Physics.Raycast(touch, out hit, 100))						
					Fire(hit.transform.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Records the run through EndGame. After 1.5 s it shows the clear screen for a high score when
	/// FacebookRankingChange returns false, or the game-over screen when there is no high score. A
	/// true return schedules neither screen here.
	/// </summary>
	public void GameOverFinal()
	{
		if(GlobalData.m_gameOver)
		{
			GlobalData.m_isPlaying = false;
			
			GlobalStorage.EndGame(false, GlobalData.m_starCount, (int)GlobalData.m_totalScore, (int)GlobalData.m_distance, GlobalData.m_totalBossClear);
			if(GlobalData.m_player.m_uiManager.m_isHighScore)
			{
				if(m_uiManager.FacebookRankingChange() == false)
				{
					Invoke("GameClear", 1.5f);
				}
			}
			else
				Invoke("GameOver", 1.5f);
		}
	}
	
	void UpdateTimer()
	{
		if(GetItemState() != ItemState.E_NONE) // If player is in a special state, don't let him be shooted.
			return;
		
		// m_gameOver is raised by TriggerEnter when lives reach zero. Clearing m_isPlaying here
		// makes Update return early on later frames, so the delayed rebirth or final step is
		// scheduled only once.
		if(GlobalData.m_gameOver)
		{	
			GlobalData.m_isPlaying = false;
			
			// Rebirth is offered while m_rebirthCount is 0, 1 or 2. From the fourth game over
			// onward, the run ends for good.
			if(GlobalData.m_rebirthCount < 3)
			{
				Invoke("GameOverRebirth", 2.0f);
			}
			else 
			{
				GameOverFinal();
			}
		}
		else if(GlobalData.m_gameClear)
		{
			// Cleared first so the tutorial trigger's ReadyGo is scheduled once per clear.
			GlobalData.m_gameClear = false;	
			
			TutorialTrigger tri = m_uiHUD.m_tutCollision.GetComponent<TutorialTrigger>();
			if(tri != null)
			{
				tri.Invoke("ReadyGo", 0.1f);
			}
		}
	}
	
	/// <summary>
	/// Distance grows by deltaTime times speed; at speed 12 and 60 fps that adds 0.2 m per frame.
	/// The total is score plus ten points per metre, capped at 5,000,000. For example, score 1,000
	/// and 250 m give 3,500.
	/// </summary>
	void UpdateScore()
	{
		if(GlobalData.m_isTutorial)
			return;
		
		if(!GlobalData.m_isEndDistance)
		{
			GlobalData.m_distance	+= Time.deltaTime * GlobalData.m_speed;
		}
		
		GlobalData.m_totalScore		= (int)(GlobalData.m_score + GlobalData.m_distance * 10);
		
		if(GlobalData.m_totalScore > 5000000)
			GlobalData.m_totalScore = 5000000;
		
		m_uiHUD.UpdateScore();
		m_uiHUD.UpdateDistance();
	}
	
	void UpdateGuage()
	{
		if(GlobalData.m_isTutorial && GlobalStage.m_stageState == EStageState.E_TUTORIAL)
			return;
		
		if(GlobalData.m_stageType == StageType.E_BOSS)
			return;
	}
	
	/// <summary>
	/// While blinking, the renderer toggles every 0.07 s. After 1 s the run animation is replayed
	/// each frame unless the player is flying or sliding. After 2 s the state returns to normal and
	/// the model is forced visible, whatever phase the toggle was in.
	/// </summary>
	void PlayerEffect()
	{
		if(m_playerState == PlayerState.E_COLLIDE)
		{
			if(Time.time - m_collisionBlinkTime > 0.07f)
			{
				EnableRenderer(true, true);
				m_collisionBlinkTime = Time.time;
			}			
			if(Time.time - m_collisionTime > 2.0f)
			{
				m_playerState = PlayerState.E_NORMAL;
				EnableRenderer(true);
			}
			
			if(Time.time - m_collisionTime > 1.0f)
			{
				if(GlobalData.m_itemState != ItemState.E_FLY
				&& m_moveState != MoveState.E_SLIDING)
					m_components.playerAnimation.AnimRun();
			}	
		}
	}
	
	/// <summary>
	/// In toggle mode, the skin's visibility is flipped and the wings follow the new skin state.
	/// Otherwise, both are set to b.
	/// </summary>
	void EnableRenderer(bool b, bool toggle = false)
	{
		if(toggle)
		{
			m_components.skinModel.renderer.enabled = !m_components.skinModel.renderer.enabled;
			m_components.playerAnimation.EnableWingsRenderer(m_components.skinModel.renderer.enabled);
		}
		else
		{
			m_components.skinModel.renderer.enabled = b;
			m_components.playerAnimation.EnableWingsRenderer(b);
		}
	}
	
	public MoveState GetMoveState()
	{
		return m_moveState;
	}
	
	public float GetBaseHeight()
	{
		return m_baseHeight;
	}
	
	/// <summary>
	/// Flying is skipped because StartItemState pins the height at 5. Vertical speed is
	/// 10·m_speed/16; for example, m_speed 16 moves 10 units per second up or down.
	/// </summary>
	void PlayerMovement()
	{
		if(GetItemState() == ItemState.E_FLY)
			return;
		
		float speed	= 10 * GlobalData.m_speed / 16.0f; 
		float height = 1.0f;
		float mulHeight = 1.7f;
		
		if(!m_IsDoubleJump && m_moveState == MoveState.E_JUMPING)
		{
			Vector3 position = transform.position;
			
			float newY = position.y;
			newY += speed * Time.deltaTime;
			
			// The cap is tested on the height before this frame's step. The player can pass it by
			// one step and is then snapped back. With jump height 1.2 and base 0, the player rises
			// until y exceeds 1.2, then settles at 1.2 in ON_TOP.
			if(position.y > m_jumpHeight + m_baseHeight)
			{
				newY		= m_jumpHeight + m_baseHeight;
				m_moveState = MoveState.E_ON_TOP;
				m_jumpOnTop	= Time.time;
			}
			
			transform.position = new Vector3(position.x, newY, position.z);
		}
		else if(m_moveState == MoveState.E_FEVERJUMPING)
		{
			Vector3 position = transform.position;
			
			float newY = position.y;
			// A fever jump climbs twice as fast and drags m_baseHeight up with it. Above 18 it
			// clamps and switches to FALLINGDOWN, so the ground raycast takes over the descent.
			newY += speed * Time.deltaTime  * 2.0f;
			m_baseHeight = newY ;

			float requireMaxHeight = 18.0f;
			if(position.y > requireMaxHeight)
			{
				newY		= requireMaxHeight;
				m_moveState = MoveState.E_FALLINGDOWN;
			}
			
			transform.position = new Vector3(position.x, newY, position.z);
		}
		else if(m_IsDoubleJump && m_moveState == MoveState.E_JUMPING)
		{
			Vector3 position = transform.position;
			
			float newY = position.y;
			newY += speed * Time.deltaTime;
			
			// A double jump caps at 1.7 times the jump height above the base. With 1.2 that is
			// about 2.04 units.
			if(position.y > m_jumpHeight * mulHeight + m_baseHeight)
			{
				newY		= m_jumpHeight * mulHeight + m_baseHeight;
				m_moveState = MoveState.E_ON_TOP;
				m_jumpOnTop	= Time.time;
			}
			
			transform.position = new Vector3(position.x, newY, position.z);
		}
		else if(m_moveState == MoveState.E_ON_TOP)
		{
			// The player hangs at the top for 8/speed seconds, for example 0.5 s at speed 16,
			// before descending.
			if(Time.time - m_jumpOnTop > 8 / GlobalData.m_speed)
				m_moveState = MoveState.E_JUMPINGDOWN;
		}
		else if(m_moveState == MoveState.E_JUMPINGDOWN
				|| m_moveState == MoveState.E_FALLINGDOWN			
				|| m_moveState == MoveState.E_RUNNING
				|| m_moveState == MoveState.E_SLIDING)
		{		
			// Any descent, run or slide ends the double jump, so the next ON_TOP can allow another
			// one.
			m_IsDoubleJump 				= false;	
			
			Vector3 position		= transform.position;
			Vector3 newPosition		= position;
			float newY				= position.y;
			float movingDistance	= 1.0f * speed * Time.deltaTime;
			
			newY -= movingDistance;
			// The ray starts one unit above the feet and reaches that unit plus this frame's drop.
			// It therefore finds ground slightly above the feet and up to one fall step below.
			// Only colliders on layer 9 count.
			position.y += height;

			int layerMask = (1 << 9);
			RaycastHit hit;			
			bool hasGround = Physics.Raycast(position, Vector3.down, out hit, height + movingDistance, layerMask);
			if(hasGround) 
			{
				// The player snaps onto the hit point. A base below 0.01 is rounded to 0, which
				// lets the fever end check (below 0.1) succeed on flat ground.
				newPosition.y = hit.point.y;
				transform.position = newPosition;
				m_baseHeight = hit.point.y;
				if(m_baseHeight < 0.01f)
					m_baseHeight = 0.0f;
				
				m_up = false;
				
				if(m_moveState != MoveState.E_SLIDING)
				{					
					// In a fever stage, the fall that follows a fever jump ends the fever once it
					// lands at ground level.
					if(GlobalData.m_stageType == StageType.E_FEVER && m_moveState == MoveState.E_FALLINGDOWN
						&& m_baseHeight < 0.1f)
					{
						EndFeverTime();
					}
										
					if(m_moveState == MoveState.E_JUMPINGDOWN || m_moveState == MoveState.E_FALLINGDOWN)
					{
						if(m_playerState == PlayerState.E_NORMAL)
							m_components.playerAnimation.AnimRun();
					}
					// A slide keeps its state here. Movement ends the slide when its time runs
					// out.
					m_moveState = MoveState.E_RUNNING;
				}	
				
				// A jump-pad landing saves the current speed, sets speed 10 and starts a fever
				// jump. EndFeverTime later restores m_prevSpeed.
				if(hit.collider.gameObject.tag == "jumppad") {
					Debug.Log(">>> JUMP PAD");
					GlobalData.m_prevSpeed = GlobalData.m_speed;
					GlobalData.m_speed = 10.0f;
					m_moveState = MoveState.E_FEVERJUMPING;
					m_components.playerAnimation.AnimFeverJump();
					m_components.jumppad.GetComponent<ParticleSystem>().Play();
					m_components.jumppad.GetComponent<ParticleSystemRenderer>().enabled = true;
				}
			}
			else
			{
				m_up = false;
				// With no ground in reach, the state depends on the feet height compared with
				// m_baseHeight. Below it gives FALLINGDOWN, otherwise JUMPINGDOWN. Either way the
				// player drops by this frame's step.
				if(position.y - height < m_baseHeight)
				{
					m_moveState = MoveState.E_FALLINGDOWN;
					m_components.playerAnimation.AnimRun();
				}
				else
				{
					m_moveState = MoveState.E_JUMPINGDOWN;
					m_components.playerAnimation.AnimRun();
				}
				
				newPosition.y = newY;
				transform.position = newPosition;
			}			
		}		
	}
	
	void CompleteTweenScale()
	{
	}
	
	/// <summary>
	/// RestartGame calls this with 0 just to refresh the HUD star count.
	/// </summary>
	public void AddStarCount(int count)
	{
		GlobalData.m_starCount	+= count;	
		m_uiHUD.UpdateStar();
	}
			
	/// <summary>
	/// Fever stars are ignored during a fever stage. The flag makes UpdateFeverTime check the
	/// threshold on the next frame.
	/// </summary>
	public void AddFeverCount(int count)
	{
		if(GlobalData.m_stageType == StageType.E_FEVER)
			return;
		
		GlobalData.m_feverStar += count;
		m_updateFeverTime	= true;
	}

	private void UpdateMultiplierBar(int increase)
	{
		// The clamp's upper bound is the current count, so the value can only stay the same or
		// fall, with a floor of 0. For example, 12 with -5 becomes 7. The bar then shows 7 over a
		// next threshold of 30, about 0.23.
		GlobalData.m_feverStar = Mathf.Clamp(GlobalData.m_feverStar + increase, 0, GlobalData.m_feverStar);
		
		float	percent = (float)GlobalData.m_feverStar / GlobalData.m_nextFeverStar;
		percent = Mathf.Clamp(percent, 0.0f, 1.0f);
		
		m_uiHUD.UpdateMultiplierBar(percent);
	}
	
	private void UpdateFeverTime()
	{
		// The bar is redrawn even while a power-up or boss stage is active. The early return below
		// leaves the flag set, so the threshold is checked again each frame until those end.
		if(!m_updateFeverTime)
			return;
		
		UpdateMultiplierBar(0);

		if(GetItemState() != ItemState.E_NONE || GlobalData.m_stageType == StageType.E_BOSS)
			return;
		
		// Reaching the threshold resets the count, raises the next threshold by 30 (for example 30
		// to 60) and adds one to the coin multiplier before fever starts.
		if(GlobalData.m_feverStar >= GlobalData.m_nextFeverStar)
		{
			GlobalData.m_feverStar = 0;
			GlobalData.m_nextFeverStar += 30;
			GlobalData.m_coinTimes++;
			
			StartFeverTime();
			m_uiHUD.OpenNotification("Party Time!", 3.0f);
			m_uiHUD.UpdateMultiplier(GlobalData.m_feverLevel);
			m_uiHUD.UpdateMultiplierBar(0);			
			m_roadManager.ResetCurveStage();
		}
		
		m_updateFeverTime	= false;
	}

	private void StartFeverTime()
	{
		GlobalData.StartFeverTime();
	}

	/// <summary>
	/// Undoes the jump-pad speed change and effect, and sets the road curve back to the current
	/// stage.
	/// </summary>
	public void EndFeverTime()
	{
		GlobalData.m_speed			= GlobalData.m_prevSpeed;	

		m_components.jumppad.GetComponent<ParticleSystem>().Stop();

		m_roadManager.SetCurveStage(GlobalData.m_stage);
	}

	/// <summary>
	/// The item side of contact handling. Pickup tags are handled here, and TriggerEnter returns
	/// early for the same tags so they never cause damage.
	/// </summary>
	public void TriggerEnterItem(Collider other)	// Item	
	{
		{
			if(!GlobalData.m_isPlaying)
				return;
			
			if( other.tag == "coin" )
			{				
				Actor actor = other.GetComponentInChildren<Actor>();
				if(actor) {
					actor.PlayStarParticleSoundEffect(false);
					actor.ExplodeDespawn(false, false);
				}
								
				// A coin scores 50 × m_coinTimes × 4 during a head start. For example, a
				// multiplier of 2 with a head start gives 400.
				int headstart = 1;
				if(m_HeadStart > 0)
					headstart = 4;
				
				GlobalData.m_score += 50 * GlobalData.m_coinTimes * headstart;
				AddStarCount(1);
				AddFeverCount(1);
			}
			else if( other.tag == "coin2" )
			{				
				bool isBigBonus = false;
				Actor actor = other.GetComponentInChildren<Actor>();
				if(actor) {
					isBigBonus = actor.PlayStarParticleSoundEffect(true);
					actor.ExplodeDespawn(false, false);
				}
				
				int headstart = 1;
				if(m_HeadStart > 0)
					headstart = 4;
				
				// A large coin scores 100 × multiplier × head-start factor. When the Actor reports
				// a big bonus, it adds another 1000 × multiplier, which the head-start factor does
				// not change.
				GlobalData.m_score += 100 * GlobalData.m_coinTimes * headstart;
				
				if(isBigBonus)
				{
					GlobalData.m_score += 1000 * GlobalData.m_coinTimes;
				}
				
				AddStarCount(2);
				AddFeverCount(2);
			}
			else if( other.tag == "specialitem" )
			{
				Destroy(other.gameObject);
			}
			else if(other.tag == "spelling")
			{
				
				Actor actor = other.GetComponentInChildren<Actor>();
				if(actor)
				{
					actor.StarAcquired(m_components.spellingPoint.transform.position);
					actor.PlaySoundEffect();
					int id = actor.GetSpellingId();
					
					// The letter id updates the HUD word, and the flag lets UpdateExtreme test
					// whether the word is complete.
					m_uiHUD.UpdateExtreme(id);
					m_updateExtreme		= true;
				}
			}
			else if(other.tag == "atomicbomb")
			{
				Actor actor = other.GetComponentInChildren<Actor>();
				if(actor)
				{
					CameraWork cameraw = m_components.mainCamera.GetComponent<CameraWork>();
					cameraw.PunchAtomic();
					actor.ItemAtomicBomb();		
				}
			} 
			else if(other.tag == "magnet")
			{
				Actor actor = other.GetComponentInChildren<Actor>();
				if(actor)
				{
					actor.ItemMagent();			
				}
				
				StartItemMagnet();	
			}  
			else if(other.tag == "sandwatch")
			{
				Actor actor = other.GetComponentInChildren<Actor>();
				if(actor)
				{					
					actor.ItemSandWatch();		
				}			
				
				StartItemSandWatch();
			} 
			
			// In X2, anything touched is knocked away with no slide time. The return then skips
			// the slide attack below, whatever the tag.
			if(GetItemState() == ItemState.E_X2)
			{
				Actor actor = other.GetComponentInChildren<Actor>();
				{
					if(actor)
						actor.BounceOff(0.0f);
				}
				
				return;
			}			
			
			if(other.tag == "bounce" 
			|| other.tag == "enemy"
			|| other.tag == "breakable")
			{
				// Slide attacks only happen while sliding. The collider must carry an Actor in its
				// children, because BounceOff is called without a null check. Only enemies receive
				// the elapsed slide time.
				if(m_moveState == MoveState.E_SLIDING)
				{
					PlaySound(m_soundAttack);
					
					Actor actor = other.GetComponentInChildren<Actor>();
					float slideTime = 0.0f;
					if(other.tag == "enemy")
						slideTime = Time.time - m_downTime;
					actor.BounceOff(slideTime);
					
					CameraWork cameraw = m_components.mainCamera.GetComponent<CameraWork>();
					cameraw.PunchZ();
		
					HitEffect();
				}
			}
		}
	}
	
	/// <summary>
	/// The damage side of contact handling. Layer 9 colliders and the pickup tags return at once,
	/// and X2 makes the player immune to everything else.
	/// </summary>
	public void TriggerEnter (Collider other)
	{
		if(!GlobalData.m_isPlaying)
			return;
		
		if(other.gameObject.layer == 9)
			return;
		
		if(other.tag == "angel")
		{
			return;
		}		
		else if(other.tag == "coin") 
		{	
			return;
		}	
		else if(other.tag == "coin2")
		{
			return;
		}	
		else if(other.tag == "specialitem")
		{
			return;
		}
		else if(other.tag == "spelling")
		{
			return;
		}
		else if(other.tag == "atomicbomb")
		{
			return;
		}
		else if(other.tag == "magnet")
		{
			return;
		}
		else if(other.tag == "sandwatch")
		{
			return;
		}
		
		if(GetItemState() == ItemState.E_X2)
			return;
		
		{
			// While sliding, the tags attacked in TriggerEnterItem cause no damage here.
			if((m_moveState == MoveState.E_SLIDING))
			{
				if(other.tag == "bounce" 
				|| other.tag == "enemy"
				|| other.tag == "breakable")
					return;
				
				// A helmet absorbs a hit only while sliding, and only when it would otherwise have
				// caused damage. Both the per-run count and the saved inventory must be positive,
				// and both are decremented and saved.
				if(GlobalStorage.m_itemHelmet > 0 && m_helmetCount > 0
				&& GlobalData.m_itemState == ItemState.E_NONE && m_playerState == PlayerState.E_NORMAL)
				{
					m_helmetCount--;
					GlobalStorage.m_itemHelmet--;
					PlayerPrefsEx.SetInt("ItemHelmet", GlobalStorage.m_itemHelmet);
					PlayerPrefsEx.Save();

					m_uiHUD.SetItemIcons();
					m_uiHUD.OpenNotification("Helmet Attack!", 1.5f);
					
					Actor actor = other.GetComponentInChildren<Actor>();
					if(actor != null)
					{
						actor.BounceOff(0.0f);
					}
					
					CameraWork cameraw = m_components.mainCamera.GetComponent<CameraWork>();
					cameraw.PunchZ();
		
					HitEffect();
					
					if(other.tag == "bigblock")
					   GlobalAchievement.AchievementSuccess((int)EArchievement.BigBlockHelmet);   
					return;
				}
			}
			
			// A mask stops an explosion hit whether or not the player is sliding. It needs no
			// power-up, no blink, and both counts positive.
			if(other.tag == "explosion" && GlobalData.m_itemState == ItemState.E_NONE
			&& m_playerState == PlayerState.E_NORMAL 
			&& GlobalStorage.m_itemMask > 0 && m_maskCount > 0)
			{
				m_maskCount--;
				GlobalStorage.m_itemMask--;
				PlayerPrefsEx.SetInt("ItemMask", GlobalStorage.m_itemMask);
				PlayerPrefsEx.Save();
				
				m_uiHUD.SetItemIcons();
				m_uiHUD.OpenNotification("Mask Saved You!", 1.5f);
				
				GlobalAchievement.AchievementSuccess((int)EArchievement.FlameMask);
				
				return;
			}
			
			// This is the only path that takes a life. Any power-up or the E_COLLIDE blink skips
			// it entirely, and that is what makes the blink a grace period.
			if(GlobalData.m_itemState == ItemState.E_NONE 
			&& m_playerState == PlayerState.E_NORMAL)
			{
				if(GlobalData.m_stageType == StageType.E_BOSS)
				{
					if(other.tag == "boss")
					{
						// During a boss stage, standing beyond ±1.9, which is the outer lanes at x
						// = ±2, avoids the boss's hit.
						if(transform.position.x < -1.9f || transform.position.x > 1.9)
						{						
							Debug.Log("Safe from Boss Dash");
							return;
						}
					}
				}
				
				Vibrate();
				
				PlaySoundAttacked();
				
				GlobalData.m_lives--;
				
				// The first damaging hit of a run stores a checkpoint, but only if this run got
				// farther than the one already saved. The checkpoint holds distance, score,
				// multiplier, stage and speed. Warp mode skips this.
				if(m_firstDeath && m_uiManager.m_warpMode == false)	//TIMEMACHINE
				{
					if(GlobalData.m_distance > GlobalStorage.m_warpDistance)
					{
						GlobalStorage.m_warpDistance = (int)GlobalData.m_distance;
						GlobalStorage.m_warpScore    = (int)GlobalData.m_score;
						GlobalStorage.m_warpMultiplier = GlobalData.m_coinTimes;
						GlobalStorage.m_warpStage = GlobalData.m_stage;
						GlobalStorage.m_warpSpeed = GlobalData.m_speed;
						
						PlayerPrefsEx.SetInt("WarpDistance", (int)GlobalData.m_distance);
						PlayerPrefsEx.SetInt("WarpScore", (int)GlobalData.m_score);
						PlayerPrefsEx.SetInt("WarpMultiplier", GlobalData.m_coinTimes);
						PlayerPrefsEx.SetInt("WarpStage", GlobalData.m_stage);
						PlayerPrefsEx.SetFloat("WarpSpeed", GlobalData.m_speed);
					
						m_uiHUD.OpenNotification("Time Machine set\n" + GlobalStorage.m_warpDistance.ToString() + "m", 2.0f);

					}

					m_firstDeath = false;
				}
				
				// Each damaging hit also uses up one pair of glasses while the run count is
				// positive. The life was already taken above.
				if(IsUsingGlasses())
				{
					m_glassesCount--;

					GlobalStorage.m_itemGlasses--;
					PlayerPrefsEx.SetInt("ItemGlasses", GlobalStorage.m_itemGlasses);
					PlayerPrefsEx.Save();
					
					m_uiHUD.SetItemIcons();
				}
				
				// In the tutorial stage, a hit during the tutorial itself or a boss gives the life
				// back.
				if(GlobalStage.m_stageState == EStageState.E_TUTORIAL)
				{
					if(GlobalData.m_isTutorial || GlobalData.m_stageType == StageType.E_BOSS)
						GlobalData.m_lives++;
				}
				
				m_uiHUD.UpdateLife();				
				
				if(GlobalData.m_lives <= 0)
				{
					// UpdateTimer acts on the game-over flag on the next frame. The model is
					// hidden and a ghost is spawned where the player stood.
					GlobalData.m_gameOver		= true;
					
					m_components.runDust.particleEmitter.emit = false;						
					EnableRenderer(false, false);			
					m_ghostObject = (Transform)Instantiate(m_ghostEx, transform.position, Quaternion.identity);
				}
				
				if(GlobalData.m_lives > 0)
				{
					m_collisionTime			= Time.time;
					m_collisionBlinkTime	= Time.time;
					m_playerState			= PlayerState.E_COLLIDE;
				
					EnableRenderer(false, false);
					m_components.playerAnimation.AnimHit();
				}
	
				CameraWork cameraw = m_components.mainCamera.GetComponent<CameraWork>();
				cameraw.Punch();
			}
		}
	}
	
	private void StartItemMagnet()
	{
		m_itemMagnetStartTime	= Time.time;
		// The magnet lasts 7 + level − 1 seconds, for example 9 s at level 3.
		m_itemMagnetTime		= 7.0f + GlobalStorage.m_magnetLevel - 1;
		m_usingMagnet			= true;
	}
	
	private void StartItemSandWatch()
	{
		m_itemSandWatchStartTime	= Time.time;
		// The sand watch lasts 5 + 0.5 s per magnet level above 1, for example 6 s at level 3.
		m_itemSandWatchTime			= 5.0f + (GlobalStorage.m_magnetLevel - 1) * 0.5f;
		m_usingSandWatch			= true;
		
		m_uiHUD.TimeControl();
	}
	
	private void EndItemMagnet()
	{
		m_usingMagnet		= false;
	}
	
	private void EndItemSandWatch()
	{
		m_usingSandWatch	= false;
		
		m_uiHUD.TimeControl();
	}
	
	private void UpdateSpecialItem()
	{
		// Both durations use Time.time, which follows Time.timeScale.
		if(m_usingMagnet && Time.time - m_itemMagnetStartTime	> m_itemMagnetTime)
		{
			EndItemMagnet();
		}
		
		if(m_usingSandWatch && Time.time - m_itemSandWatchStartTime	> m_itemSandWatchTime)
		{
			EndItemSandWatch();
		}
	}
	
	void UpdateItemState()
	{
		if(GlobalData.m_itemState == ItemState.E_NONE)
			return; 

		if(GlobalData.m_itemState == ItemState.E_FIRE)
		{
			// Shots are 4/(level·2) seconds apart, so level 1 fires every 2 s and level 4 every
			// 0.5 s. From level 6, the integer division gives 0, 1 or 2 with equal chance, meaning
			// left, right or centre.
			if(Time.time - m_fireballTime > (4.0f / (GlobalStorage.m_fireLevel * 2.0f)))
			{
				m_fireballTime = Time.time;

				if(GlobalStorage.m_fireLevel >= 6)
				{
					int index = UnityEngine.Random.Range(0, 300)	 / 100;
					if(index == 0)
						ShootFireBall(-0.5f);
					else if(index == 1)
						ShootFireBall(0.5f);
					else
						ShootFireBall(0.0f);
				}
				else if(GlobalStorage.m_fireLevel >= 3)
				{				
					int index = UnityEngine.Random.Range(0, 200)	 / 100;
					if(index == 0)
						ShootFireBall(-0.3f);
					else
						ShootFireBall(0.3f);
				}
				else 
				{
					ShootFireBall(0.0f);
				}
			}
			
			
			if(Time.time - m_itemStartTime > m_itemTime)
			{
				EndItemState();
			}
		}
		
		else if(GlobalData.m_itemState == ItemState.E_FLY)
		{
			// A head-start flight ends on distance, not on time. Passing m_HeadStart metres clears
			// it and ends the flight.
			if(m_HeadStart > 0)
			{
				if(GlobalData.m_distance > m_HeadStart)
				{
					m_HeadStart = 0;
					EndItemState();
				}
			}
			else if(Time.time - m_itemStartTime > m_itemTime)
			{
				EndItemState();
			}
		}	
		else if(Time.time - m_itemStartTime > m_itemTime)
		{
			EndItemState();
		}
	}
	
	private ItemState GetItemState()
	{
		return GlobalData.m_itemState;
	}
	
	/// <summary>
	/// An active power-up is ended first, so its speed and scale changes are undone before the new
	/// one saves m_prevSpeed. Without this, the old boost would be kept as the base speed.
	/// </summary>
	private void StartItemState(ItemState state)
	{		
		if(GlobalData.m_itemState != ItemState.E_NONE)
		{			
			EndItemState();
		}

		m_uiManager.PlaySoundPowerUp();
		
		GlobalData.m_itemState	= state;
		m_itemStartTime			= Time.time;	// Measuring the start time of the item
		m_itemTime				= 7.0f;		// Setting the duration of the item.

		int index = 0;
		if(GlobalData.m_itemState == ItemState.E_X2)
		{
			if(GlobalStorage.m_currnetChar == (int)Character.E_DINO4)
				index = 1;
			// X2 lasts 7 + (level − 1 + bonus) seconds and grows the scale by 0.5 + 0.2 per step.
			// Level 1 without the DINO4 bonus gives 7 s and +0.5. Level 3 with the bonus gives 10
			// s and +1.1. EndItemState resets the scale to one.
			m_itemTime = 7.0f + (GlobalStorage.m_x2Level - 1 + index);
			float shake = 0.5f + (GlobalStorage.m_x2Level - 1 + index) * 0.2f;
			transform.localScale += new Vector3(shake, shake, shake);
			
			//Shake camera
			GameObject	cameraObject		= GameObject.FindGameObjectWithTag("MainCamera");
			CameraWork	cameraw				= cameraObject.GetComponent<CameraWork>();
			cameraw.StartShakeCamera(GlobalStorage.m_x2Level);
			
			m_components.runDust.particleEmitter.emit = false;
			m_components.runDustX2.particleEmitter.emit = true;
			
			m_uiHUD.StartX2();
		}
		else if(GlobalData.m_itemState == ItemState.E_FLY)
		{
			if(GlobalStorage.m_currnetChar == (int)Character.E_DINO6)
				index = 1;
			DestroyGhost();
			m_moveState				= MoveState.E_RUNNING;
			m_up					= false;
			m_down					= false;
			
			// The head start flies at speed 70. A normal flight adds 10 + 3 per level step, for
			// example +13 at level 2. The height and base are pinned at 5.
			GlobalData.m_prevSpeed	 = GlobalData.m_speed;
			if(m_HeadStart > 0)
				GlobalData.m_speed	 = 70;
			else
				GlobalData.m_speed	+= 10 + (GlobalStorage.m_flyLevel - 1 + index) * 3;
			
			Vector3 position		= transform.position;
			position.y				= 5.0f;
			transform.position		= position;
			
			m_components.playerAnimation.AnimSlide();
			if(IsWingChar())
				m_components.playerAnimation.AnimWingsFly();
			else
				m_components.wings.renderer.enabled = true;
			
			m_baseHeight = position.y;
			m_components.runDust.particleEmitter.emit = false;
			
			if(m_HeadStart == 0)
				m_uiHUD.StartFly();
			
			// The body collider is flattened as for a slide. Wide-attack characters get a pickup
			// box twice as wide.
			m_components.playerCollision.transform.localScale		= new Vector3(1.0f, 0.5f, 2.0f);
			
			if(IsWideAttackChar())
				m_components.playerItemCollision.transform.localScale		= new Vector3(2.0f, 0.5f, 2.0f);
			else
				m_components.playerItemCollision.transform.localScale		= new Vector3(1.0f, 0.5f, 2.0f);
		}
		else if(GlobalData.m_itemState == ItemState.E_INVINCIBLE)
		{
			if(GlobalStorage.m_currnetChar == (int)Character.E_DINO5)
				index = 1;
			
			GlobalData.m_prevSpeed	 = GlobalData.m_speed;
			// Invincibility adds the level, plus one for DINO5, to the speed. The camera moves
			// back 4 units, and EndItemState moves it forward by the same 4.
			GlobalData.m_speed		+= GlobalStorage.m_invincibleLevel + index;
			
			GameObject cameraObject = GameObject.FindGameObjectWithTag("MainCamera");
			Camera cam = cameraObject.GetComponent<Camera>();
			Vector3 worldPos = cam.transform.position;
			worldPos.z -= 4.0f;
			cam.transform.position = worldPos;			
			
			
			m_components.invincible.enabled			= true;
			
			SkinnedMeshRenderer renderer	= GetComponentInChildren<SkinnedMeshRenderer>();
			renderer.material				= m_invincibleMaterial;
			
			m_uiHUD.StartInvincible();
		}
		else if(GlobalData.m_itemState == ItemState.E_FIRE)
		{
			// Fire lasts 7 + level − 1 seconds. Both colliders return to full size.
			m_itemTime	= 7.0f + (GlobalStorage.m_fireLevel - 1);
			
			m_components.fireAura.renderer.enabled	= true;			
			
			m_components.playerCollision.transform.localScale		= new Vector3(1.0f, 1.0f, 1.0f);
			m_components.playerItemCollision.transform.localScale	= new Vector3(1.0f, 1.0f, 1.0f);
			
			m_uiHUD.StartFire();
		}	

		//Change speed line
		GameObject speedObject	= GameObject.Find("Speedline");
		Speedline	speed		= speedObject.GetComponentInChildren<Speedline>();
		speed.SetTexture(ESpeedline.E_FLY);
	}
	
	/// <summary>
	/// With no power-up active, the final else returns before anything changes: no blink, no
	/// speed-line reset. That is why RestartGame can call this at any time.
	/// </summary>
	public void EndItemState()
	{
		Debug.Log("EndItemState(): " + GlobalData.m_itemState);
		if(GlobalData.m_itemState == ItemState.E_X2)
		{
			m_uiManager.PlaySoundPowerDown();
			transform.localScale = Vector3.one;
			
			//Shake camera
			GameObject	cameraObject;
			cameraObject		= GameObject.FindGameObjectWithTag("MainCamera");
			CameraWork	cameraw = cameraObject.GetComponent<CameraWork>();
			cameraw.StopShakeCamera();
			
			m_components.runDust.particleEmitter.emit = true;
			m_components.runDustX2.particleEmitter.emit = false;
		}
		else if(GlobalData.m_itemState == ItemState.E_FLY)
		{
			m_uiManager.PlaySoundPowerDown(); 
			Debug.Log("GlobalData.m_itemState == ItemState.E_FLY");
			// Flying ends with y forced to 0. PlayerMovement's raycast then finds the real ground
			// from there.
			GlobalData.m_speed		= GlobalData.m_prevSpeed;
			
			Vector3 position		= transform.position;
			position.y				= 0.0f;
			transform.position		= position;
						
			m_components.playerCollision.transform.localScale		= new Vector3(1.0f, 1.0f, 1.0f);
			m_components.playerItemCollision.transform.localScale	= new Vector3(1.0f, 1.0f, 1.0f);
			m_components.playerAnimation.AnimRun();
			if(IsWingChar())
				m_components.playerAnimation.AnimWingsIdle();
			else
				m_components.wings.renderer.enabled = false;
			m_components.runDust.particleEmitter.emit = true;
		}
		else if(GlobalData.m_itemState == ItemState.E_INVINCIBLE)
		{
			GlobalData.m_speed		= GlobalData.m_prevSpeed;			
			m_uiManager.PlaySoundPowerDown();
			
			GameObject cameraObject = GameObject.FindGameObjectWithTag("MainCamera");
			Camera cam = cameraObject.GetComponent<Camera>();
			Vector3 worldPos = cam.transform.position;
			worldPos.z += 4.0f;
			cam.transform.position = worldPos;			
			
			m_components.invincible.enabled			= false;
			
			SkinnedMeshRenderer renderer	= GetComponentInChildren<SkinnedMeshRenderer>();
			renderer.material				= m_components.defaultMaterial;
		}
		else if(GlobalData.m_itemState == ItemState.E_FIRE)
		{
			m_uiManager.PlaySoundPowerDown();
			
			m_components.fireAura.renderer.enabled = false;
		}
		else
			return;
		
		// Every power-up ending starts the 2-second blink, so the player cannot be hit right away.
		GlobalData.m_itemState			 = ItemState.E_NONE;
		
		m_collisionTime					 = Time.time;
		m_collisionBlinkTime			 = Time.time;
		m_playerState					 = PlayerState.E_COLLIDE;
		
		//Change speed line
		GameObject speedObject	= GameObject.Find("Speedline");
		Speedline	speed		= speedObject.GetComponentInChildren<Speedline>();
		speed.SetTexture(ESpeedline.E_NORMAL);
	}
	
	/// <summary>
	/// The flight runs 20 m past the given distance. For example, 500 ends once m_distance passes
	/// 520.
	/// </summary>
	public void StartHead(int distance)
	{
		m_HeadStart = distance + 20;
		StartItemState(ItemState.E_FLY);
	}
	
	public void Fire(GameObject target)
	{
	}
	
	void FireToSkyObject()
	{
		Transform spawnBoom = null;
		// Adding 2 maps lanes −2..2 to spawner slots 0..4.
		int position = m_position + 2;
		
		GameObject spawner = GameObject.FindGameObjectWithTag("skyspawner");
		if(spawner) {
			SkyObjectSpawner script = spawner.GetComponent<SkyObjectSpawner>();
			spawnBoom = script.GetObject(position);
			
			if(!spawnBoom)
				return;
		}
	
		Transform iFire = (Transform)Instantiate(m_fire, transform.position, new Quaternion(0.0f, 0.0f, 0.0f, 1.0f));
		Fire fire = iFire.GetComponent<Fire>();		
		if(fire) {			
			fire.SetTarget(spawnBoom.gameObject);
		}
	}
	
	/// <summary>
	/// Lateral speed is 3·m_speed/16, for example 3 at speed 16. Tilt uses |tilt·12| instead. The
	/// cap of 5 is applied before doubling for targets two or more lanes away, so the result can
	/// reach 10. X2 then scales it by 0.3 and flying by 0.7.
	/// </summary>
	void Movement()
	{
		float speed = 3 * GlobalData.m_speed / 16.0f;
		
		if(GlobalStorage.m_optionControl == 2)
		{
			speed	= Mathf.Abs(m_tilt * 12);
		}		
		
		if(speed > 5.0f)
		   speed = 5.0f;
		
		if(GlobalStorage.m_optionControl != 2 && Mathf.Abs(m_positionNext - m_position) > 1)
		{
			speed *= 2;
		}		
		
		if(GetItemState() == ItemState.E_X2) {
			speed *= 0.3f;
		}
		else if(GetItemState() == ItemState.E_FLY) {
			speed *= 0.7f;
		}
		
		GlobalData.m_moveSpeed = speed;		
		
		if(m_right) {
			transform.Translate(Vector3.right * Time.deltaTime * speed);
			
			// If the player overshoots, x is snapped to the target lane and the lane change ends,
			// which also releases the press latch.
			if(transform.position.x > m_positionNext) {
				Vector3 pos = transform.position;
				pos.x = m_positionNext;
				transform.position = pos;
				m_right = false;
				m_position = m_positionNext;
				m_rightPressed = false;
			}
		}
		else if(m_left) {
			transform.Translate(Vector3.left * Time.deltaTime * speed);
			
			if(transform.position.x < m_positionNext) {
				Vector3 pos = transform.position;
				pos.x = m_positionNext;
				transform.position = pos;
				m_left = false;
				m_position = m_positionNext;
				m_leftPressed = false;
			}
		}
		
		if(m_down)
		{
			if(GetItemState() == ItemState.E_FIRE)
			{
				if(Time.time - m_downTime > 0.5f)
				{
					m_down = false;
					m_moveState = MoveState.E_RUNNING;
					m_components.playerCollision.transform.localScale		= new Vector3(1.0f, 1.0f, 1.0f);
					m_components.playerItemCollision.transform.localScale	= new Vector3(1.0f, 1.0f, 1.0f);					
					m_components.playerAnimation.AnimRun();
				}
			} 
			else if(Time.time - m_downTime > 9.6f/GlobalData.m_speed)
			{
				m_down = false;
				m_moveState = MoveState.E_RUNNING;
				m_components.playerCollision.transform.localScale		= new Vector3(1.0f, 1.0f, 1.0f);
				m_components.playerItemCollision.transform.localScale	= new Vector3(1.0f, 1.0f, 1.0f);
				m_components.playerAnimation.AnimRun();
			}
		}
		
		// In portrait, the camera rig follows the player's x, so the player stays centred.
		if(!GlobalData.m_landscape)
		{
			Vector3 campos = Camera.mainCamera.transform.position;
			campos.x = transform.position.x;
			Camera.mainCamera.transform.root.position = campos;
		}
	}
	
	void SlideMovement()
	{
		// A press records the origin. Once the drag passes m_moveRange, the angle from up is found
		// and negated for leftward drags, giving −180..180. 0 is up, 90 is right, −90 is left and
		// ±180 is down; for example, a drag of (100, 0) gives 90, a right swipe.
		if(Input.GetMouseButtonDown(0) && !m_downForMove)
		{
			m_mouseDown = Input.mousePosition;
			m_downForMove = true;
		}
		
		if(Input.GetMouseButton(0) && m_downForMove)
		{	
			Vector3 mouseMove = Input.mousePosition - m_mouseDown;
			
			if(mouseMove.magnitude < m_moveRange)
				return;
			
			float angle = Vector2.Angle(Vector2.up, mouseMove);
			
			if(mouseMove.x < 0) {
				angle *= -1;
			}				
			
			// Each press allows one lateral action and one vertical action, each guarded by its
			// own bit. Swipe lanes are bounded at ±2, while keys and buttons use
			// GlobalData.m_endLane.
			if((m_swipeMove & 1) != 1)
			{
				if(angle > 45.0f && angle < 135.0f && m_positionNext < 2)
				{
					m_right = true;
					m_left = false;
					m_positionNext++;
					m_mouseDown = Input.mousePosition;
					m_swipeMove |= 1;
				}
				else if(angle < -45.0f && angle > -135.0f && m_positionNext > -2)
				{
					m_left = true;
					m_right = false;
					m_positionNext--;
					m_mouseDown = Input.mousePosition;
					m_swipeMove |= 1;
				}
			}
			
			// Jumps and slides are only allowed with no power-up or with invincibility, the same
			// rule the other control schemes use.
			if(GetItemState() == ItemState.E_NONE || GetItemState() == ItemState.E_INVINCIBLE)
			{
				if((m_swipeMove & 2) != 2)
				{
					if(angle <= 45.0f && angle >= -45.0f)
					{
						m_up = true;
						
						if(m_moveState == MoveState.E_RUNNING)
						{
							m_moveState = MoveState.E_JUMPING;
							m_components.playerAnimation.AnimJump();
						}
						
						if(!m_IsDoubleJump && m_moveState == MoveState.E_ON_TOP)
						{
							m_IsDoubleJump	= true;						
							UpdateMultiplierBar(-5);
							
							m_moveState		= MoveState.E_JUMPING;
							m_components.playerAnimation.AnimDoubleJump();
							PlaySound(m_soundJump);
						}
						
						m_mouseDown = Input.mousePosition;
						m_swipeMove |= 2;
					}
					else if(angle >= 135.0f || angle <= -135.0f && !m_down)
					{
						if(m_moveState == MoveState.E_RUNNING)
						{
							m_down = true;		
							m_downTime = Time.time;
							m_moveState = MoveState.E_SLIDING;
							m_components.playerCollision.transform.localScale		= new Vector3(1.0f, 0.5f, 2.0f);
							if(IsWideAttackChar())
								m_components.playerItemCollision.transform.localScale	= new Vector3(2.0f, 0.5f, 2.0f);
							else
								m_components.playerItemCollision.transform.localScale	= new Vector3(1.0f, 0.5f, 2.0f);
							
							m_components.playerAnimation.AnimSlide();					
						}
						m_mouseDown = Input.mousePosition;
						m_swipeMove |= 2;
					}
				}
			}
			
			if(m_swipeMove == 0x03)
			{
				m_downForMove = false;
				m_swipeMove = 0x00;
			}
		} 
		else if(!Input.GetMouseButton(0) && m_downForMove)
		{
			m_downForMove = false;
			m_swipeMove = 0x00;
		}
		
		Movement();
	}
	
	void KeyMovement()
	{
		// A held key moves only one lane. The latch clears only once the key is released.
		if(!m_rightPressed && Input.GetKey("right") && m_positionNext < GlobalData.m_endLane)
		{
			m_right 		= true;
			m_left 			= false;
			m_positionNext	= m_positionNext + 1;
			m_rightPressed	= true;
		} 
		else if(!Input.GetKey("right"))
			m_rightPressed = false;
		
		if(!m_leftPressed && Input.GetKey("left") && m_positionNext > -GlobalData.m_endLane)
		{
			m_left 			= true;
			m_right 		= false;
			m_positionNext	= m_positionNext - 1;
			m_leftPressed	= true;
		} 
		else if(!Input.GetKey("left"))
			m_leftPressed = false;
		
		// The jump is edge-triggered, so up must be released before another jump or double jump
		// counts.
		if(!Input.GetKey("up") && m_up)
		{
			m_up = false;
		}
		
		if(GetItemState() == ItemState.E_NONE || GetItemState() == ItemState.E_INVINCIBLE)
		{
			if(Input.GetKey("up") && !m_up)
			{
				m_up = true;
				
				if(m_moveState == MoveState.E_RUNNING)
				{
					m_baseHeight = transform.position.y;
					m_moveState = MoveState.E_JUMPING;
					m_components.playerAnimation.AnimJump();
					PlaySound(m_soundJump);
				}
				
				// The same press cannot both jump and double jump, because the first branch leaves
				// the state JUMPING, not ON_TOP.
				if(!m_IsDoubleJump && m_moveState == MoveState.E_ON_TOP)
				{
					m_IsDoubleJump	= true;						
					UpdateMultiplierBar(-5);
					
					m_moveState		= MoveState.E_JUMPING;
					m_components.playerAnimation.AnimDoubleJump();
					PlaySound(m_soundJump);
				}
			} 
			else if(Input.GetKey("down") && !m_down && m_moveState == MoveState.E_RUNNING)
			{			
				m_down = true;		
				m_downTime = Time.time;
				m_moveState = MoveState.E_SLIDING;
				m_components.playerCollision.transform.localScale		= new Vector3(1.0f, 0.5f, 2.0f);
				
				if(IsWideAttackChar())
					m_components.playerItemCollision.transform.localScale	= new Vector3(2.0f, 0.5f, 2.0f);
				else
					m_components.playerItemCollision.transform.localScale	= new Vector3(1.0f, 0.5f, 2.0f);
				
				m_components.playerAnimation.AnimSlide();			
				
				PlaySound(m_soundSlide);
			}
		}
		
		Movement();
	}
	
	void ShootFireBall(float offsetX)
	{
		Vector3 pos = transform.position;
		pos.x += offsetX;
		pos.y += 1.0f;
		pos.z += 0.5f;
		
		// The fireball is taken from the pool and placed one unit up, half a unit forward and
		// offset sideways. Its Actor then gets BounceOff with zero slide time.
		Transform spawnBoom = PoolManager.Spawn(m_fireBall.gameObject).transform;
		spawnBoom.position = pos;
		
		Actor actor = spawnBoom.GetComponentInChildren<Actor>();
		if(actor)
			actor.BounceOff(0.0f);
	}
	
	void HitEffect()
	{
		m_components.attackFx.animation.Play("attackFX_anim");
		Debug.Log("HitEffect()");
	}
	
	void ButtonMovement()
	{
		m_buttonDown	 = false;
		m_buttonLeft	 = false;
		m_buttonRight	 = false;
		m_buttonUp		 = false;
		
		//Button movement
		if(GlobalInput.m_leftButton)
		{
			m_buttonLeft = true;
		}
		if(GlobalInput.m_rightButton)
		{
			m_buttonRight = true;
		}
		if(GetItemState() == ItemState.E_NONE || GetItemState() == ItemState.E_INVINCIBLE)
		{
			// When both buttons are down, slide takes priority over jump.
			if(GlobalInput.m_slideButton)
			{
				m_buttonDown = true;
			}
			else if(GlobalInput.m_jumpButton)
			{
				m_buttonUp = true;
			}

		}
			
		if(!m_rightPressed && m_buttonRight && m_positionNext < GlobalData.m_endLane)
		{
			m_right 		= true;
			m_left 			= false;
			m_positionNext++;
			m_rightPressed	= true;
		}
		if(!m_buttonRight)
			m_rightPressed = false;
		
		if(!m_leftPressed && m_buttonLeft && m_positionNext > -GlobalData.m_endLane)
		{
			m_left 			= true;
			m_right 		= false;
			m_positionNext--;
			m_leftPressed	= true;
		}
		if(!m_buttonLeft)
			m_leftPressed = false;
		
		if(!m_buttonUp && m_up)
		{
			m_up = false;
		}
		
		if(GetItemState() == ItemState.E_NONE || GetItemState() == ItemState.E_INVINCIBLE)
		{
			if(m_buttonUp && !m_up)
			{
				m_up = true;
				
				if(m_moveState == MoveState.E_RUNNING)
				{
					m_baseHeight = transform.position.y;
					m_moveState = MoveState.E_JUMPING;
					m_components.playerAnimation.AnimJump();
					PlaySound(m_soundJump);
				}
			
				if(!m_IsDoubleJump && m_moveState == MoveState.E_ON_TOP)
				{
					m_IsDoubleJump	= true;					
					UpdateMultiplierBar(-5);
					
					m_moveState		= MoveState.E_JUMPING;
					m_components.playerAnimation.AnimDoubleJump();
					PlaySound(m_soundJump);
				}
			} 
			else if(m_buttonUp && m_down)
			{
				GlobalLog.Push("*Jump Log: B m_buttonUp && m_down");
			}
			else if(m_buttonDown && !m_down && !m_up && m_moveState == MoveState.E_RUNNING)
			{				
				m_down = true;	
				m_downTime = Time.time;
				m_moveState = MoveState.E_SLIDING;
				m_components.playerCollision.transform.localScale		= new Vector3(1.0f, 0.5f, 2.0f);
				
				if(IsWideAttackChar())
					m_components.playerItemCollision.transform.localScale	= new Vector3(2.0f, 0.5f, 2.0f);
				else
					m_components.playerItemCollision.transform.localScale	= new Vector3(1.0f, 0.5f, 2.0f);
				
				m_components.playerAnimation.AnimSlide();			
				
				PlaySound(m_soundSlide);
			}
		}
		
		Movement();
	}

	void TiltMovement()
	{
		m_buttonDown	 = false;
		m_buttonLeft	 = false;
		m_buttonRight	 = false;
		m_buttonUp		 = false;
		
		Vector3 dir = Vector3.zero;
		// The device's y acceleration is doubled in portrait. A positive value heads for lane −2
		// and a negative value for lane 2. Within ±0.001 all motion stops, and Movement halts the
		// player wherever x passes the target.
		if(GlobalData.m_landscape)
			dir.x = Input.acceleration.y * 1.0f;
		else
			dir.x = Input.acceleration.y * 2.0f;
		
		m_tilt = dir.x;

		if(dir.x > 0.001f)
		{
			m_buttonLeft	 = true;	// for Mute Button display
			m_right			 = false;
			m_left			 = true;
			m_positionNext	 = -2;
		}
		else if(dir.x < -0.001f)
		{			
			m_buttonRight	 = true;	// for Mute Button display
			m_right			 = true;
			m_left			 = false;
			m_positionNext	 = 2;
		}
		else
		{
			m_right	= false;
			m_left	= false;
		}
		
		if(GetItemState() == ItemState.E_NONE || GetItemState() == ItemState.E_INVINCIBLE)
		{
			if(GlobalInput.m_slideButton)
			{
				m_buttonDown = true;
			}
			else if(GlobalInput.m_jumpButton)
			{
				m_buttonUp = true;
			}
		}
		
		GlobalLog.Push("m_rightPressed: " + m_rightPressed + " m_buttonRight: " + m_buttonRight);
		GlobalLog.Push("m_right: " + m_right + " m_left: " + m_left);
		GlobalLog.Push("m_position: " + m_position + " GlobalData.m_endLane: " + GlobalData.m_endLane);
		
		if(!m_buttonUp && m_up)
		{
			m_up = false;
		}
		
		if(GetItemState() == ItemState.E_NONE || GetItemState() == ItemState.E_INVINCIBLE)
		{
			if(m_buttonUp && !m_up)
			{
				m_up = true;
				
				if(m_moveState == MoveState.E_RUNNING)
				{
					m_baseHeight = transform.position.y;
					m_moveState = MoveState.E_JUMPING;
					m_components.playerAnimation.AnimJump();
					PlaySound(m_soundJump);
				}
				
				if(!m_IsDoubleJump && m_moveState == MoveState.E_ON_TOP)
				{
					m_IsDoubleJump	= true;					
					UpdateMultiplierBar(-5);
					
					m_moveState		= MoveState.E_JUMPING;
					m_components.playerAnimation.AnimDoubleJump();
					PlaySound(m_soundJump);
				}
			}
			else if(m_buttonDown && !m_down && !m_up && m_moveState == MoveState.E_RUNNING)
			{				
				m_down = true;	
				m_downTime = Time.time;
				m_moveState = MoveState.E_SLIDING;
				m_components.playerCollision.transform.localScale		= new Vector3(1.0f, 0.5f, 2.0f);
				
				if(IsWideAttackChar())
					m_components.playerItemCollision.transform.localScale	= new Vector3(2.0f, 0.5f, 2.0f);
				else
					m_components.playerItemCollision.transform.localScale	= new Vector3(1.0f, 0.5f, 2.0f);
				
				m_components.playerAnimation.AnimSlide();			
				
				PlaySound(m_soundSlide);
			}
		}		
		
		Movement();
	}	
	
	void SpecialMovement()
	{
		// An active power-up is restarted with a fresh timer. Otherwise, Range(0,400) gives
		// 0..399: 0–100 is X2 (101 values), 101–200 is fly, 201–300 is invincible, and 301–399 is
		// fire (99 values).
		if(GlobalData.m_itemState != ItemState.E_NONE)
		{
			StartItemState(GlobalData.m_itemState);
			return;
		}
		
		ItemState state = ItemState.E_NONE;
		int val = UnityEngine.Random.Range(0,400);
		if(val <= 100)
		{
			state = ItemState.E_X2;
		}
		else if(val <= 200)
		{
			state = ItemState.E_FLY;
		}
		else if(val <= 300)
		{
			state = ItemState.E_INVINCIBLE;
		}
		else if(val <= 400)
		{
			state = ItemState.E_FIRE;
		}
		
		StartItemState(state);
	}

	
	/// <summary>
	/// Resuming gives half speed while the sand watch is active, otherwise normal speed.
	/// </summary>
	public void Pause()
	{
		m_pause = !m_pause;
		
		if(m_pause == true) 
		{
			Time.timeScale = 0f;		
		} 
		else 
		{
			if(m_usingSandWatch)
			{
				Time.timeScale = 0.5f;		
			}
			else
			{
				Time.timeScale = 1f;		
			}

		}
	}
	
	public void Pause(bool b)
	{
		m_pause = b;
		
		if(m_pause == true) 
		{
			Time.timeScale = 0f;		
		} 
		else 
		{
			if(m_usingSandWatch)
			{
				Time.timeScale = 0.5f;		
			}
			else
			{
				Time.timeScale = 1f;		
			}
		}
	}
	
	public void PrePause()
	{
		Debug.Log("### " + name + ":PrePause() 1");
		
		GlobalData.m_isPlaying = false;
		
		Debug.Log("### " + name + ":PrePause() 2");
	}
	
	public void TutorialOver()
	{
		Time.timeScale = 1f;
		GlobalData.m_isPlaying = false;
		
		Debug.Log("TutorialOver()");
		
		GlobalStorage.TutorialOff();		
		
		m_uiManager.SetActiveGameHUDControl(false);
		m_uiHUD.DisableTutorialSprites();
		
		// The tutorial ending records stars and boss clears only; score and distance are passed as
		// 0.
		GlobalStorage.EndGame(false, GlobalData.m_starCount, 0, 0, GlobalData.m_totalBossClear);

		m_uiManager.PlaySoundGameClear();
	}
	
	public void GameOver()
	{
		Time.timeScale = 1f;
		GlobalData.m_isPlaying = false;
		
		Debug.Log("GameOver()");
		
		GlobalStorage.TutorialOff();		
		
		if(GlobalSNS.m_isFBLoggedIn)
			m_uiManager.FacebookPostScore((int)GlobalData.m_totalScore, false);
			
		m_uiManager.SetGameOverStar(GlobalData.m_starCount);
		m_uiManager.SetGameOverScore((int)GlobalData.m_totalScore);
		m_uiManager.SetGameOverDistance((int)GlobalData.m_distance);
		
		m_uiManager.SetGameOverHiScore(GlobalStorage.m_highScore);
		m_uiManager.SetGameOverMaxDistance(GlobalStorage.m_maxDistance);

		m_uiManager.SetActiveGameOver(true);
		
		m_uiManager.SetGameOverNewTag(true);
		m_uiManager.SetGameOverNewAchievement(true);
		
		m_uiManager.SetActiveGameHUDControl(false);
		m_uiHUD.DisableTutorialSprites();
	}
	
	public void GameClear()
	{
		Time.timeScale = 1f;
		GlobalData.m_isPlaying = false;
		
		Debug.Log("GameClear()");
		
		GlobalStorage.TutorialOff();		
		
		if(GlobalSNS.m_isFBLoggedIn)
			m_uiManager.FacebookPostScore((int)GlobalData.m_totalScore, false);
			
		m_uiManager.SetGameClearStar(GlobalData.m_starCount);
		m_uiManager.SetGameClearScore((int)GlobalData.m_totalScore);
		m_uiManager.SetGameClearDistance((int)GlobalData.m_distance);
		
		m_uiManager.SetGameClearHiScore(GlobalStorage.m_highScore);
		m_uiManager.SetGameClearMaxDistance(GlobalStorage.m_maxDistance);

		m_uiManager.SetActiveGameClear(true);	
		
		m_uiManager.SetGameOverNewTag(false);
		m_uiManager.SetGameOverNewAchievement(false);
		
		m_uiManager.SetActiveGameHUDControl(false);
		m_uiHUD.DisableTutorialSprites();
	}
	
	/// <summary>
	/// The ghost root is destroyed after 0.1 s. The field is not cleared, so a later call targets
	/// the same object.
	/// </summary>
	public void DestroyGhost()
	{		
		if(m_ghostObject != null)
		{
			Destroy(m_ghostObject.root.gameObject, 0.1f);
		}
	}
	
	public void RestartGame()
	{ 
		// Pending invokes such as rebirth or results are dropped. Power-up changes are undone
		// before GlobalData.Reset, so m_prevSpeed and scale are not carried into the new run.
		CancelInvoke();
		EndItemState();
		DestroyGhost();		
		
		// Clean all the boss objects
		GameObject[] bossObjects = GameObject.FindGameObjectsWithTag("boss");
		foreach (GameObject item in bossObjects) {
			Destroy(item.transform.root.gameObject);
		}
		
		// When continuing from the tutorial, actors, position and achievement state are kept.
		// Otherwise they are cleared.
		if(GlobalData.m_passTutorial == false)
			GlobalActorList.RemoveAll();
		
		GlobalData.Reset();
		EnableCamera(true);	

		SetMainPlayer();
		InitializeComponents();

		// The challenge stage uses spawner level and boss type 0, while the other stages use their
		// own stage value.
		if(GlobalStage.m_stageState != EStageState.E_CHALLENGE)		
		{
			GlobalData.m_objectSpawner.SetLevel((int)GlobalStage.m_stageState);
			GlobalData.m_bossType = (int)GlobalStage.m_stageState;
		}
		else
		{
			GlobalData.m_objectSpawner.SetLevel(0);
			GlobalData.m_bossType = 0;
		}
		
		GlobalData.m_objectSpawner.Reset(); 
		
		GameObject trigger = m_uiHUD.m_tutCollision;
		if(trigger != null)
		{
			trigger.collider.enabled = false;
		}
		
		GlobalData.m_isTutorial	 = false;
		m_uiHUD.EnableTutorialCollision(false);
		
		if(GlobalStage.m_stageState == EStageState.E_TUTORIAL)
		{
			GlobalData.m_isTutorial	 = true;
			GlobalData.m_speed		 = GetPlayerInitialSpeed();
			GlobalData.m_nextBossDistance = 500;
			
			if(trigger != null)
			{
				trigger.collider.enabled = true;
			}
			
			m_uiHUD.EnableTutorialCollision(true);
		
			TutorialTrigger tri = m_uiHUD.m_tutCollision.GetComponent<TutorialTrigger>();
			if(tri != null)
			{
				tri.Reset();
			}
		}
		else if(GlobalStage.m_stageState == EStageState.E_BEGINNER)
		{
			GlobalData.m_speed		 = GetPlayerInitialSpeed();
			GlobalData.m_nextBossDistance = 700;		
		}
		else if(GlobalStage.m_stageState == EStageState.E_ADVANCED)
		{
			GlobalData.m_speed			 = GetPlayerInitialSpeed();
			GlobalData.m_nextBossDistance = 1000;
		}
		else if(GlobalStage.m_stageState == EStageState.E_CHALLENGE)
		{
			GlobalData.m_speed			 = GetPlayerInitialSpeed();
			GlobalData.m_nextBossDistance = 500;
		}
		
		AddStarCount(0);
		AddFeverCount(0);	
		
		// Item caps start at 3 and rise by 1, 2 or 3 with the character tier. For example, DINO5
		// with 10 stored helmets brings 6 into the run.
		int itemHelmetMax = 3;
		int itemMaskMax   = 3;
		int itemGlassesMax= 3;
		
		if(GlobalStorage.m_currnetChar == (int)Character.E_FOX 
		|| GlobalStorage.m_currnetChar == (int)Character.E_PANDA 
		|| GlobalStorage.m_currnetChar == (int)Character.E_MOOSE)
		{
			itemHelmetMax += 1;
			itemMaskMax += 1;
			itemGlassesMax += 1;
		}
		else if(GlobalStorage.m_currnetChar == (int)Character.E_DINO1 
			 || GlobalStorage.m_currnetChar == (int)Character.E_DINO2 
			 || GlobalStorage.m_currnetChar == (int)Character.E_DINO3)
		{
			itemHelmetMax += 2;
			itemMaskMax += 2;
			itemGlassesMax += 2;
		}
		else if(GlobalStorage.m_currnetChar == (int)Character.E_DINO4 
			 || GlobalStorage.m_currnetChar == (int)Character.E_DINO5 
			 || GlobalStorage.m_currnetChar == (int)Character.E_DINO6)
		{
			itemHelmetMax += 3;
			itemMaskMax += 3;
			itemGlassesMax += 3;
		}		
		
		m_helmetCount = Mathf.Clamp(GlobalStorage.m_itemHelmet, 0, itemHelmetMax);
		m_maskCount = Mathf.Clamp(GlobalStorage.m_itemMask, 0, itemMaskMax);
		m_glassesCount = Mathf.Clamp(GlobalStorage.m_itemGlasses, 0, itemGlassesMax);
		m_HeadStart			 = 0;
		
		
		if(GlobalData.m_passTutorial == false)
		{
			m_position			 = 0;
			m_positionNext		 = 0;
			transform.position	 = Vector3.zero;
			m_position			 = 0;
		}
		  
		m_collisionTime			         	= 0.0f;
		m_collisionBlinkTime					= 0.0f;
		m_playerState					 		= PlayerState.E_NORMAL;
		
		EnableRenderer(true);
		m_components.playerAnimation.AnimRun();
		
		m_components.runDust.particleEmitter.emit = true;
		
		m_uiManager.SetActiveGameHUDControl(true);		
		m_uiHUD.ResetBossMsgIndex();
		m_uiHUD.DisableTutorialSprites();
		m_uiHUD.UpdateLife();
		m_uiHUD.SetVisibleTimer(false);
		m_uiHUD.UpdateMultiplier(GlobalData.m_feverLevel);
		m_uiHUD.SetDistanceRange(0, (int)GlobalData.m_nextBossDistance);
		m_uiHUD.ResetExtreme();
		m_uiHUD.SetActiveSpecialMove(false);
		m_uiHUD.SetItemIcons();
		m_uiHUD.OpenStartItems();
		m_uiHUD.CloseSubMessage();
		m_uiHUD.SetActiveScore(false);
		
		if(IsHighJumpChar())
			m_jumpHeight	= 1.8f;
		else
			m_jumpHeight	= 1.2f;
		
		m_roadManager.InitCurveStage();		
		GlobalData.m_isPlaying	 = true;

		Time.timeScale			 = 1f;
		
		m_usingMagnet			= false;
		m_usingSandWatch		= false;
		
		GameObject	fadeObject			= GameObject.Find("fade");
		FadeInOut	fade				= fadeObject.GetComponent<FadeInOut>();
		fade.FadeInBlack();
		
		// Set so the fever bar is drawn on the first frame of the new run.
		m_updateFeverTime		= true;
		m_updateExtreme			= false;

		GlobalData.m_isPause	= false;
		m_pause					= false;
		GlobalInput.Reset();
		
		if(GlobalData.m_passTutorial == false)
			GlobalAchievement.StartGame();
			
		RemoveAllParticle();
		// Cleared last, so the next restart is a full one.
		GlobalData.m_passTutorial = false;
		m_firstDeath = true;
	}	
	
	public bool IsUsingGlasses()
	{
		return m_glassesCount > 0;
	}
	
	private void RemoveAllParticle()
	{
		// Each match destroys its whole root hierarchy. This clears leftover explosion, box and
		// star effects from the last run.
		ParticleRenderer[] render = FindSceneObjectsOfType(typeof(ParticleRenderer)) as ParticleRenderer[];
		foreach(ParticleRenderer item in render)
		{
			if(item.transform.root.tag == "explosion"
			|| item.transform.root.tag == "boxeffect"
			|| item.transform.root.tag == "stareffect")
			{
				Debug.Log("RemoveAllParticle: " + item.transform.root.tag);
				Destroy(item.transform.root.gameObject);
			}		
		}
	}
	
	private void RemoveGhost()
	{
		// Uses the same root-tag filter, but searches Ghost components instead of particle
		// renderers.
		Ghost[] render = FindSceneObjectsOfType(typeof(Ghost)) as Ghost[];
		foreach(Ghost item in render)
		{
			if(item.transform.root.tag == "explosion"
			|| item.transform.root.tag == "boxeffect"
			|| item.transform.root.tag == "stareffect")
			{
				Debug.Log("RemoveAllParticle: " + item.transform.root.tag);
				Destroy(item.transform.root.gameObject);
			}		
		}
	}
	
	/// <summary>
	/// The listener is cached in Actor.m_listener, and an AudioSource is added to its object the
	/// first time one is needed. PlayOneShot lets clips overlap. A null clip or no listener returns
	/// null.
	/// </summary>
	public static AudioSource PlaySound(AudioClip clip)
	{
		if(clip != null)
		{
			if(Actor.m_listener == null)
				Actor.m_listener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
			
			if(Actor.m_listener != null)
			{		
				AudioSource source = Actor.m_listener.audio;
				
				if(source == null)
					source = Actor.m_listener.gameObject.AddComponent<AudioSource>();
				
				source.PlayOneShot(clip);
				
				return source;
			}
		}
		
		return null;
	}
	
	void OnApplicationPause(bool pause)
	{
		// When the app goes to the background mid-run, the UI pause is opened unless the game is
		// already paused.
		if(pause && GlobalData.m_isPlaying && !m_pause)
			m_uiManager.Pause();
	}
	
	public bool GetPause()
	{
		return m_pause;
	}
	
	bool IsHighJumpChar()
	{
		if(GlobalStorage.m_currnetChar == (int)Character.E_PANDA
		|| GlobalStorage.m_currnetChar == (int)Character.E_DINO1
		|| GlobalStorage.m_currnetChar == (int)Character.E_DINO3 
		|| GlobalStorage.m_currnetChar == (int)Character.E_DINO4
		|| GlobalStorage.m_currnetChar == (int)Character.E_DINO5
		|| GlobalStorage.m_currnetChar == (int)Character.E_DINO6)
		{
			return true;
		}
		return false; 
	}
	
	bool IsWideAttackChar()
	{
		if(GlobalStorage.m_currnetChar == (int)Character.E_MOOSE 
		|| GlobalStorage.m_currnetChar == (int)Character.E_DINO2 
		|| GlobalStorage.m_currnetChar == (int)Character.E_DINO3 
		|| GlobalStorage.m_currnetChar == (int)Character.E_DINO4
		|| GlobalStorage.m_currnetChar == (int)Character.E_DINO5
		|| GlobalStorage.m_currnetChar == (int)Character.E_DINO6)
		{
			return true;
		}
		return false;
	}
	
	bool IsWingChar()
	{
		if(GlobalStorage.m_currnetChar == (int)Character.E_DINO3 
		|| GlobalStorage.m_currnetChar == (int)Character.E_DINO6)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Starting speed rises with the tier: 12, 13, 14 or 15. An unknown index gets 10.
	/// </summary>
	float GetPlayerInitialSpeed()
	{
		if(GlobalStorage.m_currnetChar == (int)Character.E_DINO)
		{
			return 12.0f;
		}
		else if(GlobalStorage.m_currnetChar == (int)Character.E_FOX 
			 || GlobalStorage.m_currnetChar == (int)Character.E_PANDA
			 || GlobalStorage.m_currnetChar == (int)Character.E_MOOSE)
		{
			return 13.0f;
		}
		else if(GlobalStorage.m_currnetChar == (int)Character.E_DINO1
			 || GlobalStorage.m_currnetChar == (int)Character.E_DINO2 
			 || GlobalStorage.m_currnetChar == (int)Character.E_DINO3)
		{
			return 14.0f;
		}
		else if(GlobalStorage.m_currnetChar == (int)Character.E_DINO4
			 || GlobalStorage.m_currnetChar == (int)Character.E_DINO5 
			 || GlobalStorage.m_currnetChar == (int)Character.E_DINO6)
		{
			return 15.0f;
		}
		
		return 10.0f;
	}
	
	void GUIGame()
	{
		if(!GlobalData.m_isPlaying)
			return;
	}
	
	/// <summary>
	/// Out of play, it shows the social login button grid, with the top-left button hiding the
	/// rest. In play, an FPS, speed, gap and level button toggles a panel that starts power-ups,
	/// adds lives or stars, and resets saved data.
	/// </summary>
	void GUIHelper()
	{
		if(m_pause)
			return;
		
		if(!GlobalData.m_isPlaying)
		{
			string fbLogin = "FB ON";
			if(!GlobalSNS.m_isFBLoggedIn)
				fbLogin = "FB OFF";
			if(GUI.Button(Util.ScreenRect(0.15f, 0.01f, 0.2f, 0.07f), fbLogin))
				m_helper = !m_helper;

			if(m_helper == false)
				return;
			
			if(GUI.Button(Util.ScreenRect(0.35f, 0.01f, 0.2f, 0.07f), "Log-In"))
			{
				GlobalData.m_fbLoginStart = false;
				m_uiManager.FacebookLoginEx();

			}
			if(GUI.Button(Util.ScreenRect(0.55f, 0.01f, 0.2f, 0.07f), "Log-Out"))
			{
				m_uiManager.FacebookLogoutEx();
			}
			if(GUI.Button(Util.ScreenRect(0.75f, 0.01f, 0.2f, 0.07f), "Init"))
			{
				GlobalData.m_fbLoginStart = false;
				m_uiManager.FacebookInitEx();
			}

			if(GUI.Button(Util.ScreenRect(0.15f, 0.08f, 0.2f, 0.07f), "Me"))
			{
				m_uiManager.FacebookMe();
			}
			if(GUI.Button(Util.ScreenRect(0.35f, 0.08f, 0.2f, 0.07f), "Score 1"))
			{
				m_uiManager.FacebookPostScore(1, true);
			}		

			if(GUI.Button(Util.ScreenRect(0.55f, 0.08f, 0.2f, 0.07f), "Login Pub"))
			{
				m_uiManager.FacebookLoginPublishEx();
			}	
			if(GUI.Button(Util.ScreenRect(0.75f, 0.08f, 0.2f, 0.07f), "AccessToken"))
			{
				m_uiManager.FacebookSessionTokenEx();
			}	

			if(GUI.Button(Util.ScreenRect(0.15f, 0.15f, 0.2f, 0.07f), "Scores"))
			{
				m_uiManager.FacebookScores();
			}	
			if(GUI.Button(Util.ScreenRect(0.35f, 0.15f, 0.2f, 0.07f), "Me Ex"))
			{
				m_uiManager.FacebookMeEx();
			}	
			if(GUI.Button(Util.ScreenRect(0.55f, 0.15f, 0.2f, 0.07f), "AppRequestRecv"))
			{
				m_uiManager.FacebookAppRequestReceive();
			}	
			if(GUI.Button(Util.ScreenRect(0.75f, 0.15f, 0.2f, 0.07f), "AppReq 1"))
			{				
				string appId = GlobalSNS.GetFirstRankId();
				Debug.Log("from id: " + GlobalSNS.m_userID);
				Debug.Log("to id: " + appId);
				
				m_uiManager.FacebookAppRequest(appId);
			}
			
			if(GUI.Button(Util.ScreenRect(0.15f, 0.22f, 0.2f, 0.07f), "Open Req1"))
			{
				string appId = GlobalSNS.GetFirstRequestId();
				m_uiManager.FacebookAppRequestOpen(appId);
			}
			
			if(GUI.Button(Util.ScreenRect(0.35f, 0.22f, 0.2f, 0.07f), "Rank Pic"))
			{
				m_uiManager.FacebookLoadRankingPictures();
			}

			if(GUI.Button(Util.ScreenRect(0.55f, 0.22f, 0.2f, 0.07f), "Ping"))
			{
				
			}
			if(GUI.Button(Util.ScreenRect(0.75f, 0.22f, 0.2f, 0.07f), "AppAccessToken"))
			{
			    Facebook.instance.getAppAccessToken(GlobalSNS.m_appID, GlobalSNS.m_appSecret,
					delegate(string appToken)
					{
						Debug.Log("app token reveived");	
					}
				);
			}
		}
		else
		{
			if(GUI.Button(Util.ScreenRect(0.05f, 0.01f, 0.2f, 0.1f) ,"(" + (int)m_fps + ")" + GlobalData.m_speed + "/" + GlobalData.m_obstacleGap + "/" + GlobalData.m_level)) 
			{
				m_showOnGUI = !m_showOnGUI;
				return;
			}
			
			if(m_showOnGUI == true) 
			{
				if(GUI.Button(Util.ScreenRect(0.25f, 0.01f, 0.1f, 0.1f), "X2")) 
				{
					StartItemState(ItemState.E_X2);
				}
				if(GUI.Button(Util.ScreenRect(0.35f, 0.01f, 0.1f, 0.1f), "FLY")) 
				{
					StartItemState(ItemState.E_FLY);
				}
				if(GUI.Button(Util.ScreenRect(0.45f, 0.01f, 0.1f, 0.1f), "INV")) 
				{
					StartItemState(ItemState.E_INVINCIBLE);
				}
				if(GUI.Button(Util.ScreenRect(0.55f, 0.01f, 0.1f, 0.1f), "FIRE")) 
				{
					StartItemState(ItemState.E_FIRE);
				}
				if(GUI.Button(Util.ScreenRect(0.65f, 0.01f, 0.1f, 0.1f), "LIFE+")) 
				{
					GlobalData.m_lives++;
					m_uiHUD.UpdateLife();
				}
				if(GUI.Button(Util.ScreenRect(0.75f, 0.01f, 0.1f, 0.1f), "STAR+")) 
				{
					GlobalData.m_starCount += 1000;
					
					GlobalData.m_feverStar += 100;	
					
					m_uiHUD.UpdateStar();
				}
				if(GUI.Button(Util.ScreenRect(0.25f, 0.11f, 0.1f, 0.1f), "RESET")) 
					m_uiManager.ResetSavedData();
				if(GUI.Button(Util.ScreenRect(0.35f, 0.11f, 0.1f, 0.1f), m_moveState.ToString())) 
				{
				}
				if(GUI.Button(Util.ScreenRect(0.45f, 0.11f, 0.1f, 0.1f), "Shader"))
				{
					m_uiHUD.StartStarBonus(100);
				}
			}
		}
	}
	
	public bool UsingMagnet()
	{
		return m_usingMagnet;
	}
	
	void GUIOption()
	{
		float X	= 0.0f;
		float Y	= Screen.height / 8;
		float W	= 480;
		float H	= Screen.height / 1.5f;
		
		GUI.Box(new Rect(X, Y, W, H), "[OPTIONS]");
		
		GUI.Label(new Rect(X + 10.0f, Y + 70.0f, 460, 25), GlobalLog.GetString(0));
		GUI.Label(new Rect(X + 10.0f, Y + 90.0f, 460, 25), GlobalLog.GetString(1));
		GUI.Label(new Rect(X + 10.0f, Y + 110.0f, 460, 25), GlobalLog.GetString(2));
		GUI.Label(new Rect(X + 10.0f, Y + 130.0f, 460, 25), GlobalLog.GetString(3));
	
		if(GUI.Button(new Rect(X + W * 0.05f, Y + H * 0.9f, W * 0.4f, H * 0.1f), "GAME MENU"))
		{			
			// Pause freezes time, and PrePause then clears m_isPlaying, which stops Update until a
			// restart.
			Pause();
			PrePause();
			return;
		}
		if(GUI.Button(new Rect(X + W * 0.55f, Y + H * 0.9f, W * 0.4f, H * 0.1f), "RESUME"))
			Pause();
	}
	
	void GUIGameOver()
	{
		int X = Screen.width / 8;	
		int Y = 0;
		int W = (int)(Screen.width * 0.75);
		int H = Screen.height;
				
		GUI.Box(new Rect(X, Y, W, H), "[GAME OVER]");
		GUI.Label(new Rect(X + W * 0.05f, Y + H * 0.2f, W * 0.8f, H * 0.2f), "SCORE: " + GlobalData.m_totalScore);
		int max = (int)GlobalData.m_distance;
		GUI.Label(new Rect(X + W * 0.05f, Y + H * 0.2f + 20f, W * 0.8f, H * 0.2f), "DISTANCE: " + max);
		GUI.Label(new Rect(X + W * 0.05f, Y + H * 0.2f + 40f, W * 0.8f, H * 0.2f), "STARS: " + GlobalData.m_starCount);

		GUI.Label(new Rect(X + W * 0.05f, Y + H * 0.2f + 60f, W * 0.8f, H * 0.2f), "HIGH SCORE: " + GlobalStorage.m_highScore);
		GUI.Label(new Rect(X + W * 0.05f, Y + H * 0.2f + 80f, W * 0.8f, H * 0.2f), "MAX DISTANCE: " + GlobalStorage.m_maxDistance);
		GUI.Label(new Rect(X + W * 0.05f, Y + H * 0.2f + 100f, W * 0.8f, H * 0.2f), "TOTAL STARS: " + GlobalStorage.m_star);
		
		GUI.Label(new Rect(X + W * 0.05f, Y + H * 0.2f + 140f, 460, 25), GlobalLog.GetString(0));
		GUI.Label(new Rect(X + W * 0.05f, Y + H * 0.2f + 160f, 460, 25), GlobalLog.GetString(1));
		GUI.Label(new Rect(X + W * 0.05f, Y + H * 0.2f + 180f, 460, 25), GlobalLog.GetString(2));
		GUI.Label(new Rect(X + W * 0.05f, Y + H * 0.2f + 200f, 460, 25), GlobalLog.GetString(3));

		// TRY AGAIN sets play back on and runs the full RestartGame.
		if(GUI.Button (new Rect(X + W * 0.1f, Y + H * 0.1f, W * 0.4f, H * 0.1f), "TRY AGAIN"))
		{
			GlobalData.m_isPlaying 	 = true;
			Time.timeScale = 1f;
			RestartGame();
		}
		else if(GUI.Button (new Rect(X + W * 0.5f, Y + H * 0.1f, W * 0.4f, H * 0.1f), "MENU")) 
		{
		}
	}
	
	/// <summary>
	/// A vibration option of 0 turns vibration off.
	/// </summary>
	void Vibrate() {
		if(GlobalStorage.m_optionVibe == 0)
			return;
		
		Handheld.Vibrate();
	}
	
	void UpdateVibration()
	{
	}
	
	void PlaySoundAttacked()
	{
		// Range(0,1000) modulo the clip count picks a clip. With 3 clips, index 0 gets 334 of the
		// values and the others 333 each.
		int index = UnityEngine.Random.Range(0, 1000) % m_soundAttacked.Length;
		PlaySound(m_soundAttacked[index]);
	}
	
	public int GetHeadStart()
	{
		return m_HeadStart;
	}
	
	public int GetHelmetCount()
	{
		return m_helmetCount;
	}
	
	public int GetMaskCount()
	{
		return m_maskCount;
	}
	
	public int GetGlassesCount()
	{
		return m_glassesCount;
	}
	
	/// <summary>
	/// These setters change only the per-run count; the saved inventory is not touched.
	/// </summary>
	public void SetHelmetCount(int count)
	{ 
		m_helmetCount = count;
	}
	
	public void SetMaskCount(int count)
	{
		m_maskCount = count;
	}
	
	public void SetGlassesCount(int count)
	{ 
		m_glassesCount = count;
	}
	
	private void UpdateExtreme()
	{
		// Nothing happens unless a letter was collected, and never in fever or boss stages.
		if(!m_updateExtreme || GlobalData.m_stageType == StageType.E_FEVER 
		|| GlobalData.m_stageType == StageType.E_BOSS)
			return;
		
		// Once the HUD word is complete, it is reset to blanks of the same length and a random
		// power-up starts through SpecialMovement.
		if(GlobalData.m_extreme == "EXTREME")
		{						
			GlobalData.m_extreme = "_______";
			
			m_uiHUD.ResetExtreme();
			
			SpecialMovement();
			
			m_updateExtreme = false;
		}	
	}
	
	public void CamShop()
	{
		// Puts the player at the fixed menu pose, turned 180°, with run dust off, for the shop
		// view.
		transform.position 		 = new Vector3(-100.0f, 0.9f, -1.2f);
		transform.eulerAngles 	 = new Vector3(0.0f, 180.0f, 0.0f);	
		
		EnableRenderer(true);
		m_components.runDust.particleEmitter.emit = false;
		m_components.playerAnimation.AnimShop();
	}
	
	public void CamGame()
	{
		// When continuing from the tutorial, the player keeps its current position.
		if(GlobalData.m_passTutorial == true)
			return;
		
		transform.position 		 = new Vector3(0.0f, 0.0f, 0.0f);
		transform.eulerAngles	 = new Vector3(0.0f, 0.0f, 0.0f); 
	}
	
	public void CamMain()
	{
		transform.position 		 		= new Vector3(-100.0f, 0.9f, -1.2f);
		transform.eulerAngles 	 		= new Vector3(0.0f, 180.0f, 0.0f); 	

		SetMainPlayer();
		// The animation component is fetched again because SetMainPlayer may have activated a
		// different model.
		m_components.playerAnimation	= GetComponentInChildren<PlayerAnimation>();
		
		EnableRenderer(true);
		m_components.runDust.particleEmitter.emit	= false;
		m_components.playerAnimation.AnimRun();
	}
	
	public void SetShopPlayer(int index)
	{
		// Shows the model for the given index without changing the stored selection. CamMain
		// restores the stored model.
		m_playerDino.SetActiveRecursively(false);
		m_playerFox.SetActiveRecursively(false);
		m_playerPanda.SetActiveRecursively(false);
		m_playerMoose.SetActiveRecursively(false);
		m_playerDino1.SetActiveRecursively(false);
		m_playerDino2.SetActiveRecursively(false);
		m_playerDino3.SetActiveRecursively(false);
		m_playerDino4.SetActiveRecursively(false);
		m_playerDino5.SetActiveRecursively(false);
		m_playerDino6.SetActiveRecursively(false);
		
		switch(index)
		{
		case (int)Character.E_DINO:
			m_playerDino.SetActiveRecursively(true);
			break;
		case (int)Character.E_FOX:
			m_playerFox.SetActiveRecursively(true);
			break;
		case (int)Character.E_PANDA:
			m_playerPanda.SetActiveRecursively(true);
			break;
		case (int)Character.E_MOOSE:
			m_playerMoose.SetActiveRecursively(true);
			break;
		case (int)Character.E_DINO1:
			m_playerDino1.SetActiveRecursively(true);
			break;
		case (int)Character.E_DINO2:
			m_playerDino2.SetActiveRecursively(true);
			break;
		case (int)Character.E_DINO3:
			m_playerDino3.SetActiveRecursively(true);
			break;
		case (int)Character.E_DINO4:
			m_playerDino4.SetActiveRecursively(true);
			break;
		case (int)Character.E_DINO5:
			m_playerDino5.SetActiveRecursively(true);
			break;
		case (int)Character.E_DINO6:
			m_playerDino6.SetActiveRecursively(true);
			break;
		}
		
		m_components.playerAnimation	= GetComponentInChildren<PlayerAnimation>();
		m_components.playerAnimation.AnimShop();
	}

	public void RotateShopPlayer()
	{
		// Turns the player 60° per second, scaled by the frame time.
		float speed = Time.deltaTime * 60.0f;
		transform.Rotate(new Vector3(0.0f, speed, 0.0f));
	}
	
	public void SpawnParticle(int index, Vector3 position)
	{
		m_components.particleManager.GetComponent<ParticleManager>().SpawnParticle(index, position);
	}
	
	private void GameOverRebirth() 
	{
		m_uiManager.SetActiveRebirth(true);
	}
	
	/// <summary>
	/// Resumes with two lives, a blink grace period, every actor exploded and normal time scale.
	/// The sand-watch flag is cleared, but the magnet is left running.
	/// </summary>
	public void RebirthGame()	
	{
		GlobalData.m_gameOver 	= false;
		GlobalData.m_isPlaying	= true;
		GlobalData.m_lives 		= 2;
		
		m_uiHUD.UpdateLife();
		
		EnableRenderer(true);
		m_components.runDust.particleEmitter.emit = true;
		m_collisionTime						= Time.time;
		m_collisionBlinkTime				= Time.time;
		m_playerState						= PlayerState.E_COLLIDE;	
		
		CameraWork cameraw = m_components.mainCamera.GetComponent<CameraWork>();
		cameraw.PunchAtomic();
		
		GlobalActorList.ExplodeAll();
		Time.timeScale			 = 1f;
		m_usingSandWatch		 = false;
		
	}

	public	void	TimeWarpEffect()
	{
		Instantiate (m_timeWarp);
	}
}
