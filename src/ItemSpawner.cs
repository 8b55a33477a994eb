/*
 * Spawns collectible items from pooled prefabs on timers, offset from the spawner's position by
 * lane. Each frame Update notices the switch into play and calls StartGame to reset the timers.
 * Every 2 seconds it picks a new lane, and every 15 to 39 seconds it spawns a special item, which
 * skips all other spawns that frame. Outside boss and fever stages, rows of stars and letter items
 * follow on their own intervals. The tutorial branch only picks lanes and spawns star rows, on a
 * slower interval. Each spawn method does nothing while the lane is still -1.
 */
using UnityEngine;

public class ItemSpawner : MonoBehaviour 
{
	public Transform[] m_itemPrefab;
	public Transform[] m_spellItemPrefab;
	public Transform[] m_specialItemPrefab;

	float m_lastSpawnTime = 0;
	float m_spawnInterval = 1.0f;

	float m_lastLetterSpawnTime = 0;
	float m_spawnLetterInterval = 1.0f;

	float m_lastChangeTime = 0;
	float m_changeInterval = 2;

	float m_lastItemTime = 0;
	float m_itemInterval = 20;

	int m_lane = 0;
	int m_lane2 = 0;

	/// <summary>
	/// Recorded as false on every frame when not playing, so the first playing frame after that
	/// calls StartGame.
	/// </summary>
	bool m_prevIsPlaying = false;

	// Use this for initialization
	void Start () 
	{
		Debug.Log("### "+name+":Start() 1");

		m_lastSpawnTime = Time.time;
		m_lastChangeTime = Time.time;
		m_lastItemTime = Time.time;
		// -1 means no lane has been picked yet.
		m_lane = -1;
		m_lane2 = -1;

		Debug.Log("### "+name+":Start() 2");
	}

	static public float m_objectSpeed = 16;

	public void StartGame()
	{
		m_lastSpawnTime = Time.time;
		m_lastChangeTime = Time.time;
		m_lastItemTime = Time.time;
		// For example, speed 12 gives a star row every 3 seconds, and 16 gives one every 2.25.
		m_spawnInterval = 36.0f/GlobalData.m_speed;
		// The integer range 10..249 gives 0.10 to 2.49 seconds.
		m_spawnLetterInterval = Random.Range(10, 250)/100f;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!GlobalData.m_isTutorial)
		{
			if(!GlobalData.m_isPlaying)
			{
				m_prevIsPlaying = GlobalData.m_isPlaying;
				return;
			}
			
			if (!m_prevIsPlaying && GlobalData.m_isPlaying)
			{
				m_prevIsPlaying = GlobalData.m_isPlaying;
				StartGame();
			}

			if (Time.time - m_lastChangeTime > m_changeInterval)
			{
				m_lane = Random.Range(0, 100) % 5;

				// Adds 0 to 3 lanes and wraps within 0..4, so the second lane can match m_lane.
				m_lane2 = (m_lane + (Random.Range(0, 100) % 4) ) % 5;
				
				m_lastChangeTime = Time.time;
			}
			
			if (m_lastItemTime + m_itemInterval < Time.time)
			{
				SpawnItemEx(m_lane);
				m_lastItemTime = Time.time;
				// Integer overload, so 15 to 39 seconds.
				m_itemInterval = Random.Range(15, 40);
				return;
			}

			if (m_lastSpawnTime + m_spawnInterval < Time.time)
			{
				if (GlobalData.m_stageType != StageType.E_BOSS
					&& GlobalData.m_stageType != StageType.E_FEVER)
				{					
					SpawnItemStar(m_lane);
					m_lastSpawnTime = Time.time;
					m_spawnInterval = 36.0f/GlobalData.m_speed;
				}
			}

			if (m_lastLetterSpawnTime + m_spawnLetterInterval < Time.time)
			{
				if (GlobalData.m_stageType != StageType.E_BOSS
					&& GlobalData.m_stageType != StageType.E_FEVER)
				{
					SpawnItemLetter(m_lane);
					m_lastLetterSpawnTime = Time.time;
					m_spawnLetterInterval = Random.Range(10, 250)/100f;
				}
			}
		}
		else
		{
			if (Time.time - m_lastChangeTime > m_changeInterval)
			{
				m_lane = Random.Range(0, 100) % 5;
				
				m_lane2 = (m_lane + (Random.Range(0, 100) % 4) ) % 5;
				
				m_lastChangeTime = Time.time;
			}
			
			if (m_lastSpawnTime + m_spawnInterval < Time.time)
			{
				if (GlobalData.m_stageType != StageType.E_BOSS
					&& GlobalData.m_stageType != StageType.E_FEVER)
				{					
					SpawnItemStar(m_lane);
					m_lastSpawnTime = Time.time;
					// Tutorial rows use 90/speed, which is 7.5 seconds at speed 12.
					m_spawnInterval = 90.0f/GlobalData.m_speed;
				}
			}	
		}
	}
	void SpawnItem(int lane)
	{
		if (lane == -1)
		{
			return;
		}
		Transform obj;
		Vector3 pos = transform.position;
		// Values 70..99 (30%) give a spell item, and a head start forces regular items.
		int ran = Random.Range(0, 100);
		if (GlobalData.m_player.GetHeadStart() > 0)
		{
			ran = 0;
		}
		if (ran >= 70)
		{
			int x = Random.Range(0, 500) / 100;
			pos.x += (x-2);
			
			ran = Random.Range(0, 700) / 100;
			// The index 0..6 is also passed on as the spelling id.
			obj = PoolManager.Spawn(m_spellItemPrefab[ran].gameObject).transform;
			Actor actor = obj.GetComponentInChildren<Actor>();
			if (actor)
			{
				actor.SetSpellingId(ran);
				if (GlobalData.m_player.IsUsingGlasses())
				{
					// With glasses, items whose character in m_extreme is '_' keep full size and
					// the rest shrink to half.
					if (GlobalData.m_extreme[ran] == '_')
					{
						actor.SetScale(1.0f);
					}
					else
					{
						actor.SetScale(0.5f);
					}
				}
				else
				{
					actor.SetScale(1.0f);
				}
				
				if (GlobalData.m_itemState == ItemState.E_FLY)
				{
					pos.y = 5;
				}
			}
		}
		else
		{
			int type = 0;
			// Values 0..2, so type 1 has a one-in-three chance where a branch checks for 0.
			ran = Random.Range(0, 300) / 100;
			if (GlobalData.m_itemState == ItemState.E_FLY)
			{
				pos.y = 5;
				if (ran == 0)
				{
					type = 1;
					lane = Random.Range(0, 500) / 100;
				}
			}
			else if (GlobalData.m_itemState == ItemState.E_INVINCIBLE
			         || GlobalData.m_itemState == ItemState.E_FIRE)
			{
				pos.y = 0;
				if (ran == 0)
				{
					type = 1;
					lane = Random.Range(0, 500) / 100;
				}
			}
			else if (lane != 2)
			{
				if (ran == 0)
				{
					pos.y = 1.8f;
					type = 1;
				}
			}
			
			pos.x += (lane-2);
			
			obj = PoolManager.Spawn(m_itemPrefab[type].gameObject).transform;
		}
		
		obj.gameObject.transform.position = pos;	
	}

	void SpawnItemStar(int lane)
	{
		if (lane == -1)
		{
			return;
		}
		Transform obj;
		Vector3 pos = transform.position;
		if (GlobalData.m_player.GetHeadStart() > 0)
		{
			// do nothing
		}
		
		int type = 0;
		int ran = Random.Range(0, 300) / 100;
		ran = 1;
		if (GlobalData.m_itemState == ItemState.E_FLY)
		{
			pos.y = 5;
			if (ran == 0)
			{
				type = 1;
				lane = Random.Range(0, 500) / 100;
			}
		}
		else if (GlobalData.m_itemState == ItemState.E_INVINCIBLE
		         || GlobalData.m_itemState == ItemState.E_FIRE)
		{
			pos.y = 0;
			if (ran == 0)
			{
				type = 1;
				lane = Random.Range(0, 500) / 100;
			}
		}
		else if (lane != 2)
		{
			if (ran == 0)
			{
				pos.y = 1.8f;
				type = 1;
			}
		}
		
		pos.x += (lane-2);
		
		// Index in the row from which items switch to type 1 at height 1.8; for example, stage 2
		// gives 400, so hidden_lane is 4..8, and 8 raises none of the 8.
		int hidden = Mathf.Max(8 - GlobalData.m_stage * 2, 0)*100;
		int hidden_lane = Random.Range(hidden, 900) / 100;
		
		for (int i = 0; i < 8; i++)
		{
			if (i != 0)
			{
				// Spacing scales with speed: 1.5 units at speed 12, 2 at 16.
				pos.z += 1.5f * (GlobalData.m_speed / 12f);
			}
			if (i >= hidden_lane)
			{
				pos.y = 1.8f;
				type = 1;
			}
			else
			{
				type = 0;
			}
			obj = PoolManager.Spawn(m_itemPrefab[type].gameObject).transform;
			obj.gameObject.transform.position = pos;	
			Actor actor = obj.GetComponentInChildren<Actor>();
			if (actor!=null)
			{
				// Passes each star's position 0..7 in the row.
				actor.SetDoremi(i);
			}
		}
	}

	void SpawnItemLetter(int lane)
	{
		if (lane == -1)
		{
			return;
		}
		Transform obj;
		Vector3 pos = transform.position;
		// No letters during a head start.
		if (GlobalData.m_player.GetHeadStart() > 0)
		{
			return;
		}
		
		// Picks a random lane offset of -2..2 rather than using the given lane.
		int x = Random.Range(0, 500) / 100;
		pos.x += (x-2);
		
		int ran = Random.Range(0, 700) / 100;
		obj = PoolManager.Spawn(m_spellItemPrefab[ran].gameObject).transform;
		Actor actor = obj.GetComponentInChildren<Actor>();
		if (actor)
		{
			actor.SetSpellingId(ran);
			if (GlobalData.m_player.IsUsingGlasses())
			{
				if (GlobalData.m_extreme[ran] == '_')
				{
					actor.SetScale(1.0f);
				}
				else
				{
					actor.SetScale(0.5f);
				}
			}
			else
			{
				actor.SetScale(1.0f);
			}			
			if (GlobalData.m_itemState == ItemState.E_FLY)
			{
				pos.y = 5;
			}
		}
		
		obj.gameObject.transform.position = pos;	
	}

	void SpawnItemEx(int lane)
	{
		if (lane == -1)
		{
			return;
		}
		Transform obj;
		Vector3 pos = transform.position;
		int type = 0;
		// Picks special prefab 0, 1 or 2.
		type = Random.Range(0, 300) / 100;
		obj = PoolManager.Spawn(m_specialItemPrefab[type].gameObject).transform;

		pos.x += (lane-2);
		
		obj.gameObject.transform.position = pos;	
	}
}
