/*
 * Spawns obstacles and bosses ahead of the player on timers while a stage runs. Awake registers
 * the spawner globally and applies the stage level. Start sizes the first interval and builds the
 * lane-pattern tables. Each Update runs three steps in order: normal and extra spawning on two
 * independent clocks, the boss trigger check based on distance, and the HUD timer for the current
 * boss. Most obstacle methods pick a five-character lane mask and place one pooled object at x =
 * lane - 2 relative to the spawner for every '1', so lanes span -2..+2.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectSpawner : Spawner 
{
	// prefabs.
	public Transform[]	objectPrefab;					// BigBlock3, Block1-3, slider, stickman
	public Transform[]	m_specialItemPrefab;
	public Transform[]	m_bossPrefab;

	// external variables.
	public string[]		m_spawnList;
	/// <summary>
	/// Start overwrites this, and UpdateNormalStage recomputes it every frame, so an inspector
	/// value has no lasting effect.
	/// </summary>
	public float		m_spawnInterval 	= 3;
	/// <summary>
	/// Starts at 20 seconds and is re-rolled after each extra spawn from a range that narrows as
	/// the level rises.
	/// </summary>
	public float		m_spawnExInterval 	= 20;

	// internal variables.
	private float				m_lastSpawnTime;
	private float				m_lastSpawnTimeEx;
	private int					m_spawnCount;
	private Boss				m_boss;
	/// <summary>
	/// True when the previous Update ended in a boss stage; Update uses it to restart the spawn
	/// clocks.
	/// </summary>
	private bool				m_isBossStagePrev;

	/// <summary>
	/// Key n maps to every five-lane mask with exactly n blocked lanes (1, 5, 10, 10, 5, 1 entries
	/// for n = 0..5), so callers must pass a key in 0..5.
	/// </summary>
	Dictionary<int, string[]> 	m_caseBlockList;
	Dictionary<int, string[]> 	m_caseBigBlockList;
	float						m_height;

	/////////////////////////////////////////////////////////////////////////////

	void Awake () 
	{
		Debug.Log ("### " + name + ":Awake() 1");
		GlobalData.m_objectSpawner = this;

		// Challenge mode skips SetLevel here; other modes use the stage state's integer value as
		// both the level and the first boss index.
		if (GlobalStage.m_stageState == EStageState.E_CHALLENGE) 
		{
		}
		else 
		{
			// SetLevel reads GlobalData.m_player, so the player must already be registered when
			// this Awake runs.
			GlobalData.m_objectSpawner.SetLevel((int)GlobalStage.m_stageState);
			GlobalData.m_bossType = (int)GlobalStage.m_stageState;
		}

		Debug.Log ("### " + name + ":Awake() 2");
	}
	// Use this for initialization
	void Start () 
	{
		Debug.Log ("### " + name + ":Start() 1");
		m_lastSpawnTime = Time.time;

		// Challenge and any other state keep the 40 default.
		float distance = 40.0f;
		if (GlobalStage.m_stageState == EStageState.E_TUTORIAL) 
		{
			distance = 40.0f;
		} 
		else if (GlobalStage.m_stageState == EStageState.E_BEGINNER) 
		{
			distance = 30.0f;
		} 
		else if (GlobalStage.m_stageState == EStageState.E_ADVANCED) 
		{
			distance = 25.0f;
		}

		// Example: beginner with an obstacle gap of 20 gives 30 - 20 = 10, which is raised to the
		// 15 floor, and at speed 5 the interval is 3 seconds.
		float distanceGap = distance - GlobalData.m_obstacleGap;
		if (distanceGap < 15.0f) 
		{
			distanceGap = 15.0f;
		}

		m_spawnInterval = distanceGap / GlobalData.m_speed;
		// offset for the spawn object ex.
		m_lastSpawnTimeEx = Time.time + m_spawnInterval / 2.0f;

		InitBlockCases();
		InitBigBlockCases ();

		Debug.Log ("### " + name + ":Start() 2");
	}

	public void Reset()
	{
		m_isBossStagePrev = false;

		m_lastSpawnTimeEx = Time.time;
		m_spawnInterval = Time.time;
	}

	private void InitBlockCases()
	{
		m_caseBlockList = new Dictionary<int, string[]> ();

		m_caseBlockList.Add (0, new string[] 
		{
			"00000"
		});

		m_caseBlockList.Add (1, new string[] 
		{
			"10000",
			"01000",
			"00100",
			"00010",
			"00001"
		});

		m_caseBlockList.Add (2, new string[] 
		{
			"11000",
			"10100",
			"10010",
			"10001",
			"01100",
			"01010",
			"01001",
			"00110",
			"00101",
			"00011"
		});

		m_caseBlockList.Add (3, new string[] 
		{
			"11100",
			"11010",
			"11001",
			"10110",
			"10101",
			"10011",
			"01110",
			"01101",
			"01011",
			"00111"
		});

		m_caseBlockList.Add (4, new string[] 
		{
			"01111",
			"10111",
			"11011",
			"11101",
			"11110"
		});

		m_caseBlockList.Add (5, new string[] 
		{
			"11111"
		});
	}

	private void InitBigBlockCases()
	{
		m_caseBigBlockList = new Dictionary<int, string[]> ();

		m_caseBigBlockList.Add (0, new string[] 
		{
			"00000"
		});

		m_caseBigBlockList.Add (1, new string[] 
		{
			"01000",
			"00100",
			"00010",
			"00001",
			"10000"
		});

		m_caseBigBlockList.Add (2, new string[] 
		{
			"10100",
			"10001",
			"00101"
		});
	}

	// Update is called once per frame
	void Update () 
	{
		// Both the global play flag and this spawner's running state must be set before anything
		// spawns.
		if (GlobalData.m_isPlaying == false) 
		{
			return;
		}

		if (GetRunning () == false) 
		{
			return;
		}

		// While the stage stays boss, the spawn clocks restart every frame in challenge mode and
		// every second frame elsewhere, because Reset clears the flag and the next full pass sets
		// it again; the normal interval therefore does not come due during a boss.
		if (m_isBossStagePrev) 
		{
			Reset();
			m_lastSpawnTime = Time.time;

			if (GlobalStage.m_stageState == EStageState.E_CHALLENGE)
			{
				// do nothing.
			}
			else
			{
				return;
			}
		}

		UpdateNormalStage ();	
		UpdateBossStage ();
		UpdateBoss ();

		if (GlobalData.m_stageType == StageType.E_BOSS) 
		{
			m_isBossStagePrev = true;
		}
		else 
		{
			m_isBossStagePrev = false;
		}
	}

	void UpdateNormalStage()
	{
		// Unlike Start, the default is 20, the floor is 10 and speed is scaled by 0.75. Example:
		// advanced, gap 5, speed 8 gives 20 / 6 = 3.33 seconds.
		float distance = 20.0f;
		if (GlobalStage.m_stageState == EStageState.E_TUTORIAL) 
		{
			distance = 40.0f;
			if (GlobalData.m_isTutorial) 
			{
				distance = 80.0f;
			}
			
		} 
		else if (GlobalStage.m_stageState == EStageState.E_BEGINNER) 
		{
			distance = 30.0f;
		} 
		else if (GlobalStage.m_stageState == EStageState.E_ADVANCED) 
		{
			distance = 25.0f;
		}
		
		float distanceGap = distance - GlobalData.m_obstacleGap;
		if (distanceGap < 10.0f) 
		{
			distanceGap = 10.0f;
		}
		
		m_spawnInterval = distanceGap / (GlobalData.m_speed * 0.75f);

		if (m_lastSpawnTime + m_spawnInterval
			< Time.time) 
		{
			m_lastSpawnTime = Time.time;
			// The main clock advances even when the stage type blocks spawning, such as during
			// fever, so no queued spawn fires when play returns to normal.
			if (GlobalData.m_stageType == StageType.E_NORMAL 
			    || GlobalData.m_stageType == StageType.E_BOSS) 
			{
				SpawnObject ();
			}
		}
		
		if (m_lastSpawnTimeEx + m_spawnExInterval < Time.time) 
		{
			if (GlobalData.m_stageType == StageType.E_NORMAL) 
			{
				SpawnObjectEx ();
			}
			m_lastSpawnTimeEx = Time.time;

			// Example: level 9 gives div 3 and Random.Range(7, 13), an integer from 7 to 12
			// seconds; level 15 or above gives 5 or 6 seconds.
			int level = Mathf.Clamp (GlobalData.m_level, 0, 15);
			int div = level / 3;
			m_spawnExInterval = Random.Range (10 - div, 22 - level);
		}	
	}

	void UpdateBossStage()
	{
		// During a boss the trigger distance keeps moving 40 speed-units ahead, so the check below
		// cannot re-enter while the boss is alive.
		if (GlobalData.m_stageType == StageType.E_BOSS) 
		{
			GlobalData.m_nextBossDistance = GlobalData.m_distance + 40.0f * GlobalData.m_speed;
		}
		
		// boss stage.
		if (GlobalData.m_distance >= GlobalData.m_nextBossDistance) 
		{
			// Fever or an active item delays the boss until the distance check passes on a later
			// frame, unless a head start is running.
			if (GlobalData.m_stageType == StageType.E_FEVER
				|| GlobalData.m_itemState != ItemState.E_NONE)
			{
				if (GlobalData.m_player.GetHeadStart() == 0)
				{
					return;	
				}
				
			}

			// 챌린지이고 그리고 head start가 살아있는 상태라면...
			if (GlobalData.m_player.GetHeadStart() > 0
			    && GlobalStage.m_stageState == EStageState.E_CHALLENGE)
			{
				// 보스 스테이지 다시 설정.
				GlobalData.m_nextBossDistance = GlobalData.m_distance + 40.0f * GlobalData.m_prevSpeed;
				
				// update stage level.
				GlobalData.ChangeStageLevel();
				
				// die가 아닌 상태의 보스 스테이지에서는 다음 보스 progress bar 적용을 그다음 보스로 가게 미리 +1 통해 예정시킴
				GlobalData.m_bossType++;
				// The index is advanced here because no boss is instantiated on this path, while
				// SpawnBoss advances it after each instantiation.
				GlobalData.m_bossType %= m_bossPrefab.Length;

				Debug.Log ("GlobalData.m_nextBossDistance: " + GlobalData.m_nextBossDistance);
				return;
			}

			GlobalData.m_bossType %= m_bossPrefab.Length;
			GlobalData.m_stageType = StageType.E_BOSS;

			float time = 0.0F;
			// A zero delay still defers SpawnBoss to Unity's Invoke scheduling rather than calling
			// it inline.
			Invoke ("SpawnBoss", time);
			
			if (GlobalStage.m_stageState == EStageState.E_TUTORIAL) 
			{
				GlobalData.m_isEndDistance = true;
				
				// Fixed modes pin the distance to their end value and raise the end flag when
				// their boss appears.
				GlobalData.m_distance = 500.0f;
				
			} 
			else if (GlobalStage.m_stageState == EStageState.E_BEGINNER) 
			{
				GlobalData.m_isEndDistance = true;
				
				GlobalData.m_distance = 700.0f;
				
			} 
			else if (GlobalStage.m_stageState == EStageState.E_ADVANCED) 
			{
				GlobalData.m_isEndDistance = true;
				
				GlobalData.m_distance = 1000.0f;
			} 
		}
	}

	void UpdateBoss()
	{
		if (GlobalData.m_stageType == StageType.E_BOSS) 
		{
			// Uses Unity's object bool conversion, so a destroyed Boss also counts as missing and
			// is looked up again under the object tagged "boss".
			if (m_boss == false) 
			{
				GameObject bossParent = GameObject.FindGameObjectWithTag("boss");
				if(bossParent)
				{
					m_boss = bossParent.GetComponentInChildren<Boss>();	
				}
			}

			if (m_boss && GlobalStage.m_stageState == EStageState.E_CHALLENGE) 
			{
				float time = m_boss.GetBossTime();
				
				GlobalData.m_player.m_uiHUD.SetVisibleTimer (true);
				GlobalData.m_player.m_uiHUD.UpdateTimer (time);
			}
		}
		else 
		{
			// Dropping the cached Boss makes the next boss stage find its own instance.
			m_boss = null;

			GlobalData.m_player.m_uiHUD.SetVisibleTimer (false);
		}
	}

	void SpawnBoss()
	{
		GlobalData.m_stageType = StageType.E_BOSS;
				
		if (GlobalStage.m_stageState == EStageState.E_TUTORIAL) 
		{
			GlobalData.m_player.m_uiHUD.OpenTutorialBossTip ();

			// The tutorial shows its tip first and instantiates the boss 8 seconds later.
			Invoke ("SpawnBossTutorial", 8.0f);
			return;
		}
		
		// The modulo keeps the index valid even if m_bossType grew past the array since the last
		// wrap.
		int index = GlobalData.m_bossType % m_bossPrefab.Length;
		Instantiate (m_bossPrefab [index]);
				
		GlobalData.m_bossType++;
	}

	void SpawnBossTutorial()
	{
		int index = GlobalData.m_bossType % m_bossPrefab.Length;
		Instantiate (m_bossPrefab [index]);
		
		GlobalData.m_bossType++;
	}

	void SpawnObject()
	{
		// Random.Range with int bounds excludes the upper bound, so dividing by 100 gives an even
		// pick of 0..Count-1; an empty level list would make the index access below fail.
		int i = Random.Range (0, GlobalStage.GetCurrentLevel ().Count * 100) / 100;
		EObjectType type = (EObjectType)(int) (GlobalStage.GetCurrentLevel())[i];

		if (GlobalData.m_isTutorial
		    && GlobalData.m_tutorialIndex < GlobalStage.GetCurrentLevel().Count) 
		{
			// In the tutorial the level list is read in order, and the index is incremented before
			// the spawners run, so they test m_tutorialIndex - 1 for the entry just used.
			i = GlobalData.m_tutorialIndex;
			type = (EObjectType)(int) (GlobalStage.GetCurrentLevel())[i];
			
			GlobalData.m_tutorialIndex++;
		}

		if (type == EObjectType.ENEMY) 
		{
			SpawnObjectEnemy ();
		}
		else if (type == EObjectType.BLOCK) 
		{
			if (GlobalStage.m_stageState == EStageState.E_TUTORIAL
			    && GlobalData.m_isTutorial) 
			{
				SpawnObjectBlockTutorial ();
			}
			else 
			{
				SpawnObjectBlock ();
			}
		}
		else if(type == EObjectType.SLIDER)
		{
			SpawnObjectSlider();
		}
		else if(type == EObjectType.BIGBLOCK)
		{
			if (GlobalData.m_stageType == StageType.E_BOSS) 
			{
				// Zeroing the timestamp makes the interval check pass on the next frame, so
				// another type is drawn immediately instead of waiting a full interval.
				m_lastSpawnTime = 0.0f;
				return;
			}
			
			SpawnObjectBigBlock();
		}
		else if(type == EObjectType.DROPSHIP)
		{
			if (GlobalData.m_stageType == StageType.E_BOSS) 
			{
				m_lastSpawnTime = 0.0f;
				return;
			}
			
			SpawnObjectDropShip();
		}
		else if(type == EObjectType.BOMB)
		{
			SpawnObjectBomb();
		}
		else if (type == EObjectType.SLIDERUPDOWN) 
		{
			SpawnObjectSliderUpDown();
		}
		else if (type == EObjectType.SLIDERLEFTRIGHT) 
		{
			SpawnObjectSliderLeftRight();
		}
		else if (type == EObjectType.SLIDERCOMBINED) 
		{
			SpawnObjectSliderCombined();
		}
		else if (type == EObjectType.DESCRIPTION) 
		{
			
		}
		else
		{
			Debug.Log ("HIGHER RANDOM: " + i);
		}
	}

	void SpawnObjectEx()
	{
		// Returning here avoids indexing into an empty list, since Random.Range(0, 0) returns 0.
		if (GlobalStage.GetCurrentLevelEx ().Count == 0) 
		{
			return;
		}

		int i = Random.Range (0, GlobalStage.GetCurrentLevelEx ().Count * 100) / 100;
		EObjectTypeEx type = (EObjectTypeEx)(int) (GlobalStage.GetCurrentLevelEx())[i];

		// In challenge mode the stage number overrides the random pick: none before stage 2, then
		// saw, saw ex and roll ufo for stages 2, 3 and 4; from stage 5 on the random pick stands.
		if (GlobalStage.GetStageState () == EStageState.E_CHALLENGE) 
		{
			if (GlobalData.m_stage < 2) 
			{
				return;
			}
			else if(GlobalData.m_stage < 3)
			{
				type = EObjectTypeEx.SAW;
			}
			else if(GlobalData.m_stage < 4)
			{
				type = EObjectTypeEx.SAWEX;
			}
			else if(GlobalData.m_stage < 5)
			{
				type = EObjectTypeEx.ROLLUFO;
			}
		}

		if (type == EObjectTypeEx.SAW) 
		{
			SpawnObjectSaw ();
		}
		else if(type == EObjectTypeEx.SAWEX)
		{
			SpawnObjectSawEx();
		}
		else if(type == EObjectTypeEx.ROLLUFO)
		{
			SpawnObjectRollUfo();
		}
		else
		{
			Debug.Log ("HIGHER RANDOM EX: " + i);
		}
	}

	void SpawnObjectBlock()
	{
		// The result is used directly as a key into m_caseBlockList, so it must be 0..5.
		int n = GlobalStage.GetSpawnNum (2);

		string[] s = m_caseBlockList [n];

		int index = Random.Range (0, s.Length * 100) / 100;
		string str = s [index];

		int count = 0;
		for (int l = 0; l < str.Length; l++) 
		{
			if (str [l] == '1') 
			{
				int randBool = Random.Range (0, 100);

				// At most two lanes per row get prefab 2; each other '1' lane gets prefab 1, with
				// a 50% chance per lane until that cap is reached.
				if (count >= 2) // max 2
				{
					randBool = 1;
				} 
				else 
				{
					if (randBool < 50) 
					{
						randBool = 1;
					} 
					else 
					{
						randBool = 2;
						count++;
					}
				}

				Vector3 pos = transform.position;
				pos.x += (l - 2);
				pos.y += m_height;

				Transform t = PoolManager.Spawn (objectPrefab [randBool].gameObject).transform;


				// Odd draws push the object back by 0, 2 or 4 units (draw / 1000 * 2), and even
				// draws leave it at the spawner's depth, so about half the row is staggered.
				int randZ = Random.Range (0, 3000);
				if (randZ % 2 == 1) 
				{
					randZ /= 1000;
					pos.z += (randZ * 2);
				}

				t.position = pos;
			}
		}
	}

	void SpawnObjectBlockTutorial()
	{
		int n = 1;

		// After the increment in SpawnObject this is tutorial entry 7, which gets a full five-lane
		// row.
		if (GlobalData.m_tutorialIndex == 8) 
		{
			n = 5;
		}

		string[] s = m_caseBlockList [n];
		
		int index = Random.Range (0, s.Length * 100) / 100;
		string str = s [index];

		for (int l = 0; l < str.Length; l++) 
		{
			if (str [l] == '1') 
			{
				int type = 1;
				
				// Tutorial entry 0 uses prefab 1 and every later entry uses prefab 2.
				if ((GlobalData.m_tutorialIndex - 1) == 0) 
				{
					type = 1;
				} 
				else 
				{
					type = 2;
				}
				
				Vector3 pos = transform.position;
				pos.x += (l - 2);
				
				Transform t = PoolManager.Spawn (objectPrefab [type].gameObject).transform;
				t.position = pos;
			}
		}
	}
	
	void SpawnObjectBigBlock()
	{
		// Only spawn level 3 matters here: above 10 it picks key 1 or 2 with equal chance,
		// otherwise always one big block.
		int level = (int)GlobalData.m_spawnLevels [3];
		if (level > 10) 
		{
			int bigblock = Random.Range (0, 200) / 100;
			
			level = bigblock + 1;
		}
		else 
		{
			level = 1;
		}
		
		if (level > 0) 
		{
			string[] s = m_caseBigBlockList [level];
			
			int index = Random.Range (0, s.Length);
			string str = s [index];
			
			for (int k = 0; k < str.Length; k++) 
			{
				if (str [k] == '1') 
				{
					Vector3 pos = transform.position;
					pos.x += (k - 2);
					pos.y += m_height;
					
					Transform t = PoolManager.Spawn (objectPrefab [3].gameObject).transform;
					t.position = pos;
				}
			}
		}
	}

	void SpawnObjectSlider()
	{
		// Gives 4 or 5 with equal chance; the tutorial uses prefab 5 for entry 1 and prefab 4 for
		// any other.
		int random = Random.Range (400, 600) / 100;

		if (GlobalData.m_isTutorial) 
		{
			if ((GlobalData.m_tutorialIndex - 1) == 1) 
			{
				random = 5;
			}
			else
			{
				random = 4;	
			}
		}
		
		Transform t = PoolManager.Spawn(objectPrefab [random].gameObject).transform;
		
		Vector3 pos = transform.position;
		pos.y += m_height;
		
		t.position = pos;
		t.rotation = Quaternion.identity;
	}
	
	void SpawnObjectSliderUpDown()
	{
		// Integer draw 0..3999 divided by 1000, so the height offset runs from 0 up to 3.999.
		float random = Random.Range(0, 4000) / 1000.0f;
		
		Transform t = PoolManager.Spawn(objectPrefab [10].gameObject).transform;
		
		t.position = new Vector3 (transform.position.x,
			transform.position.y + random,
			transform.position.z);
		
		
	}

	void SpawnObjectSliderLeftRight()
	{
		// Gives an absolute world x of -2..2, not an offset from the spawner's x.
		int x = Random.Range(0, 5000) / 1000;
		x -= 2;
		
		Transform t = PoolManager.Spawn(objectPrefab [6].gameObject).transform;
		
		t.position = new Vector3(x, transform.position.y, transform.position.z);
	}

	void SpawnObjectSliderCombined()
	{
		SpawnObjectSliderLeftRight ();
		SpawnObjectSliderUpDown ();
	}

	void SpawnObjectEnemy()
	{
		int n = GlobalStage.GetSpawnNum (2);
		if (GlobalStage.m_stageState == EStageState.E_TUTORIAL
		    && GlobalData.m_isTutorial) 
		{
			n = 5;
		}
		else 
		{
			// Outside the tutorial, enemies fill at most three lanes; the tutorial uses key 5,
			// which blocks all five.
			n = Mathf.Clamp(n, 0, 3);
		}

		string[] s = m_caseBlockList [n];
		
		int index = Random.Range (0, s.Length * 100) / 100;
		string str = s [index];
		
		for (int o = 0; o < str.Length; o++) 
		{
			if (str [o] == '1') 
			{
				Vector3 pos = transform.position;
				pos.x += (o - 2);

				Transform t = PoolManager.Spawn (objectPrefab [7].gameObject).transform;

				pos.y += m_height;
				
				int randz = Random.Range (0, 3000);
				if (randz % 2 == 1) 
				{
					randz /= 1000;
					pos.z += (randz * 2);
				}
				
				t.position = pos;
			}
		}
	}

	void SpawnObjectDropShip()
	{
		int n = GlobalStage.GetSpawnNum (2);

		string[] s = m_caseBlockList [n];

		int index = Random.Range (0, s.Length);
		string str = s [index];
		
		for (int o = 0; o < str.Length; o++) 
		{
			if (str [o] == '1') 
			{
				Vector3 pos = transform.position;
				pos.x += (o - 2);
				// Drop ships appear 5 units above the spawner instead of at m_height.
				pos.y += 5.0f;
				
				Transform t = PoolManager.Spawn (objectPrefab [8].gameObject).transform;
				
				int randz = Random.Range (0, 3000);
				if (randz % 2 == 1) 
				{
					randz /= 1000;
					pos.z += (randz * 2);
				}
				
				t.position = pos;
			}
		}
	}

	void SpawnObjectBomb()
	{
		int n = GlobalStage.GetSpawnNum (2);
		// if tutorial mode.
		if (GlobalStage.m_stageState == EStageState.E_TUTORIAL
		    && GlobalData.m_isTutorial) 
		{
			n = 5;
		}
		else 
		{
			n = Mathf.Clamp(n, 0, 3);
		}
		
		
		string[] s = m_caseBlockList [n];
		
		int index = Random.Range (0, s.Length * 100) / 100;
		string str = s [index];
		
		for (int o = 0; o < str.Length; o++) 
		{
			if (str [o] == '1') 
			{
				Vector3 pos = transform.position;
				pos.x += (o - 2);
				
				Transform t = PoolManager.Spawn (objectPrefab [9].gameObject).transform;
				
				int randz = Random.Range (0, 3000);
				if (randz % 2 == 1) 
				{
					randz /= 1000;
					pos.z += (randz * 2);
				}
				
				t.position = pos;
			}
		}
	}

	void SpawnObjectSaw()
	{
		int n = 1;

		if (n > 0) 
		{
			string[] s = m_caseBlockList [n];

			int index = Random.Range (0, s.Length);
			string str = s [index];
			
			for (int k = 0; k < str.Length; k++) 
			{
				if (str [k] == '1') 
				{
					// Lane index 4 (x = +2) is skipped, so in one draw out of five no saw appears.
					if (k == 4) 
					{
						// left sword 위치에는 생성하지 않는다.
						continue;
					}

					Vector3 pos = transform.position;
					pos.x += (k - 2);
					
					Transform t = PoolManager.Spawn (objectPrefab [11].gameObject).transform;
					t.position = pos;
				}
			}
		}
	}

	void SpawnObjectSawEx()
	{
		int n = 1;
		
		if (n > 0) 
		{
			string[] s = m_caseBlockList [n];
			
			int index = Random.Range (0, s.Length);
			string str = s [index];
			
			for (int k = 0; k < str.Length; k++) 
			{
				if (str [k] == '1') 
				{
					Vector3 pos = transform.position;
					pos.x += (k - 2);
					
					Transform t = PoolManager.Spawn (objectPrefab [12].gameObject).transform;
					t.position = pos;
				}
			}
		}
	}
	
	void SpawnObjectRollUfo()
	{
		// Picks a lane 0..4 evenly and centres it to -2..+2.
		int random = Random.Range (0, 500) / 100;
		Vector3 pos = transform.position;
		pos.x += (random - 2);
		
		Transform t = PoolManager.Spawn (objectPrefab [13].gameObject).transform;
		t.position = pos;
	}

	void SpawnObjectSideBar()
	{
		// Draw 0..198 divided by 100 gives 0 or 1, so prefab 14 or 15.
		int random = Random.Range (0, 199) / 100;
		random += 14;
		
		Vector3 pos = transform.position;
		
		Transform t = PoolManager.Spawn (objectPrefab [random].gameObject).transform;
		
		// k is the time to cover 20 units and c = 15 / k = 0.75 * speed; at speed 10, k is 2 and c
		// is 7.5.
		float k = 20.0f / GlobalData.m_speed;
		float c = 15 / k;
		
		int random2 = Random.Range (200, 399) / 100;
		
		// Draw 200..398 divided by 100 gives 2 or 3, so each side is chosen with equal chance, and
		// the sign of the value passed to SetRight differs by side.
		if (random2 > 2) 
		{
			pos.x = -15.0f;
			t.GetComponentInChildren<Actor>().SetRight(-c);
		}
		else
		{
			pos.x = 15.0f;
			t.GetComponentInChildren<Actor>().SetRight(c);
		}
		
		// The float overload includes 400, so the depth runs from 18 to 22.
		float random3 = Random.Range (0, 400);
		random3 /= 100.0f;
		
		pos.z = 18.0f + random3;
		
		t.position = pos;
	}

	void SpawnObjectTrap(int n)
	{
		for (int i = 0; i < n; i++) 
		{
			Vector3 pos = transform.position;
			
			Transform t = PoolManager.Spawn (objectPrefab [16].gameObject).transform;
			// Traps form a single column, one every 2 units in depth starting at the spawner.
			pos.z += (i * 2.0f);
			
			t.position = pos;
		}
	}
	
	/// <summary>
	/// Passes the level to the spawn manager, the road and the camera background so all three match
	/// the stage.
	/// </summary>
	public void SetLevel(int level)
	{
		Debug.Log ("SetLevel(): " + level);
		GameObject spawner = GameObject.Find ("SpawnManager");
		SpawnManager spawnManager = spawner.GetComponentInChildren<SpawnManager> ();
		if (spawnManager) 
		{
			spawnManager.SetRunning(level);
		}
		
		GlobalData.m_player.m_roadManager.SetRoad(level);

		GameObject frame = GameObject.FindGameObjectWithTag ("MainCamera");
		if (frame) 
		{
			CameraWork camera = frame.GetComponentInChildren<CameraWork> ();
			camera.SetBackgroundColor (level);
		}
	}
}
