/*
 * During the fever stage, builds a rising chain of pooled ground pieces from a jump pad, laying
 * star items along each piece, and ends fever once the pieces run out and the last end spot has
 * come close. Update gates everything on play state and stage type, and on the first fever frame
 * calls StartFeverMode, which clears actors, places the jump pad and sets how many pieces to
 * spawn. UpdateSpawn then adds one cloud each time the latest end spot's z is at or below 100.
 * m_lastSpot (the end of the newest piece) and m_lastHeight (the height of the next piece) are
 * shared by every spawn method.
 */
using UnityEngine;

public class GroundSpawner : Spawner
{
	public Transform[] m_objectPrefab;
	public Transform[] m_itemPrefab;
	public Transform[] m_levelBlockPrefab;

	float m_lastSpawnTime = 0;
	float m_spawnInterval = 1.5f;
	/// <summary>
	/// End spot of the most recent piece; while it is null, UpdateSpawn does nothing, so clearing
	/// it stops spawning.
	/// </summary>
	Transform m_lastSpot = null;
	/// <summary>
	/// Height for the next cloud; the jump pad resets it to 12 and each cloud raises it.
	/// </summary>
	float m_lastHeight = 0;

	bool m_feverMode = false;
	/// <summary>
	/// Pieces left to spawn in the current fever run, counted down in UpdateSpawn.
	/// </summary>
	int m_feverLevel = 0;

	Transform m_lastBlockSpot = null;
	float m_lastBlockSpawnTime = 0;
	float m_spawnBlockInterval = 20;

	void Start()
	{
		SetRunning(true);
		m_lastSpot = null;
	}
	
	void Update ()
	{
		if (!GlobalData.m_isPlaying)
		{
			return;
		}

		// Leaving fever clears the chain and the mode flag, so the next fever stage starts over
		// through StartFeverMode.
		if (GlobalData.m_stageType != StageType.E_FEVER)
		{
			m_lastSpot = null;
			m_feverMode = false;
			return;
		}

		if (!m_feverMode)
		{
			m_feverMode = true;
			StartFeverMode();
		}
		if (!GlobalData.m_isPlaying)
		{
			return;
		}

		if (!GetRunning())
		{
			return;
		}
		UpdateSpawn();
	}

	void StartFeverMode()
	{
		GlobalActorList.ExplodeAll();

		SpawnJumpPad();
		m_lastSpawnTime = Time.time;
		// Gives 4 to 8 pieces: for example, global fever level 3 gives 2, which stays 2 after
		// clamping to 1..5, plus 3 makes 5.
		m_feverLevel = GlobalData.m_feverLevel-1;
		m_feverLevel = Mathf.Clamp(m_feverLevel, 1, 5);
		m_feverLevel += 3;
	}

	void EndFeverMode()
	{
		m_lastSpot = null;
		GlobalData.EndFeverTime();
	}

	void UpdateSpawn()
	{
		// Stays null before the jump pad exists and after EndFeverMode.
		if (m_lastSpot == null)
		{
			return;
		}

		if (m_feverLevel > 0)
		{
			if (m_lastSpot.position.z <= 100)
			{
				SpawnObject();
				m_feverLevel--;
			}
		}
		else
		{
			// With no pieces left, fever ends once the last end spot's z falls to 10 or below.
			if (m_lastSpot.position.z <= 10)
			{
				EndFeverMode();
				GlobalData.m_player.EndFeverTime();
			}
		}
	}

	void SpawnObject()
	{
		SpawnCloud();
	}

	void Spawn5x20()
	{
		Vector3 pos = transform.position;
		pos.x = 0;
		pos.y = m_lastHeight;
		pos.z += 10;
		m_lastHeight += 2.0f;
		Transform obj = PoolManager.Spawn(m_objectPrefab[1].gameObject).transform;
		obj.position = pos;
		obj.rotation = Quaternion.identity;
		Ground ground = obj.GetComponentInChildren<Ground>();
		if (ground!=null)
		{
			m_lastSpot = ground.m_endSpot;
		}

		// Five lanes from -2 to 2; a lane gets the upper star row when Random.Range(0, 1000) lands
		// above 500 (499 of 1000 values), and lane 2 always gets it.
		for (int xi = -2; xi <= 2; xi++)
		{
			bool hole = false;
			if (Random.Range(0, 1000) > 500)
			{
				hole = true;
			}
			if (!hole)
			{
				if (xi == 2)
				{
					hole = true;
				}
			}
			
			// Lower stars every 2 units from the ground's start z to its end z, with the upper row
			// 1.2 higher in hole lanes.
			for (int zi = (int)ground.m_startSpot.position.z; zi < (int)ground.m_endSpot.position.z; zi+= 2)
			{
				SpawnStars(0, xi, ground.m_startSpot.position.y, zi);
				if (hole)
				{
					SpawnStars(1, xi, ground.m_startSpot.position.y+ 1.2f, zi);
				}				
			}
		}
	}

	void SpawnItems(Vector3 position, int width)
	{
		int x;
		if (width == 1)
		{
			x = (int)position.x;
		}
		else if (width == 3)
		{
			// Shifting by 2 keeps x non-negative, so the division by 100 lands on x-1..x+1 before
			// shifting back; for example, pos.x -1 gives 1, then 0..2, then -2..0.
			x = (int)position.x;
			x += 2;
			x = Random.Range((x-1)*100, (x+2)*100) / 100;
			x -= 2;
		}
		else if (width == 5)
		{
			// Random.Range(0, 400)/100 is 0..3, so the row lands in lanes -2..1.
			x = Random.Range(0, 400) / 100;
			x -= 2;
		}
		else
		{
			return;
		}
		
		// One star every 1.5 units over 20 units, which is 14 stars; widths other than 1, 3 or 5
		// spawn none.
		for (float zi = position.z; zi < position.z + 20; zi += 1.5f)
		{
			SpawnStars(1, x, position.y, zi);
		}
	}

	void SpawnCloud()
	{
		// lv picks prefab 1 to 3 (index 0 is the jump pad), and step (0..5) widens gaps and climbs
		// as the fever level rises.
		int lv = Mathf.Clamp(GlobalData.m_feverLevel-1, 1, 3);
		int step = Mathf.Clamp(GlobalData.m_feverLevel-1, 0, 5);

		int x = 0;
		int width = 5;

		if (lv == 2)
		{
			x = Random.Range(0, 300) / 100; x--;
			width = 3;
		}
		else if (lv == 3) // snake
		{
			if (m_lastSpot != null)
			{
				// The +5 offset keeps values positive for the integer division, so x ends within
				// one lane of the last end spot; for example, last x 2 gives 6..8, then 1..3,
				// clamped to 1..2.
				int min = (int)m_lastSpot.position.x + 5;
				x = Random.Range((min-1)*100, (min+2)*100) / 100;
				x = Mathf.Clamp(x-5, -2, 2);
			}
			width = 1;
		}

		Vector3 pos = transform.position;
		pos.x = x;
		pos.y = m_lastHeight;
		// For example, step 3 puts the cloud 8 units ahead in z and raises the next height by 2.9.
		pos.z += 5 + step;
		m_lastHeight += 0.8f + step*0.7f;
		Transform obj = PoolManager.Spawn(m_objectPrefab[lv].gameObject).transform;
		obj.position = pos;
		obj.rotation = Quaternion.identity;
		Ground ground = obj.GetComponentInChildren<Ground>();
		if (ground != null)
		{
			m_lastSpot = ground.m_endSpot;
		}

		SpawnItems(pos, width);
	}

	void SpawnStars(int type, float x, float y, float z)
	{
		Transform obj = PoolManager.Spawn(m_itemPrefab[type].gameObject).transform;
		Vector3 pos = obj.position;
		pos.x = x;
		pos.y = y;
		pos.z = z;
		obj.position = pos;

		Actor actor = obj.GetComponentInChildren<Actor>();
		if (actor != null)
		{
			// Stars from this spawner pass -1, whereas ItemSpawner passes each star's index in its
			// row.
			actor.SetDoremi(-1);
		}
	}
	
	void SpawnJumpPad()
	{
		Vector3 pos = transform.position;
		pos.y = 0.2f;
		Transform obj = PoolManager.Spawn(m_objectPrefab[0].gameObject).transform;
		obj.position = pos;
		obj.rotation = Quaternion.identity;
		// The first cloud after the pad spawns at height 12.
		m_lastHeight = 12;
		Ground ground = obj.GetComponentInChildren<Ground>();
		if (ground != null)
		{
			m_lastSpot = ground.m_endSpot;
		}	
	}

	void SpawnBridge()
	{
		// 0..4 becomes a lane offset of -2..2.
		int x = Random.Range(0, 500) / 100;
		Vector3 pos = transform.position;
		pos.x += (x - 2);
		Transform obj = PoolManager.Spawn(m_objectPrefab[0].gameObject).transform;
		obj.position = pos;
		obj.rotation = Quaternion.identity;
		Ground ground = obj.GetComponentInChildren<Ground>();
		if (ground != null)
		{
			m_lastSpot = ground.m_endSpot;
		}
	}
	
	void SpawnG01()
	{
		Vector3 pos = transform.position;
		Transform obj = PoolManager.Spawn(m_objectPrefab[1].gameObject).transform;
		if (m_lastSpot != null)
		{
			// Matches the previous end spot's height when there is one.
			pos.y = m_lastSpot.position.y;
		}
		obj.position = pos;
		obj.rotation = Quaternion.identity;
		Ground ground = obj.GetComponentInChildren<Ground>();
		if (ground != null)
		{
			m_lastSpot = ground.m_endSpot;
		}
	}

	void UpdateLevelBlock()
	{
		// Fires once per m_spawnBlockInterval seconds (20).
		if (m_lastBlockSpawnTime + m_spawnBlockInterval < Time.time)
		{
			SpawnLevelBlock1();
			m_lastBlockSpawnTime = Time.time;
		}
	}

	void SpawnLevelBlock1()
	{
		int len = Random.Range(200, 600) / 100;
		int width = 0;
		int height = 0;
		int y = 0;
		for (int i = 0; i < len; i++)
		{
			// Each of 2..5 segments takes width and height 1..3, and the first segment's height is
			// forced to 1.
			width = Random.Range(100, 400) / 100;
			height = Random.Range(100, 400) / 100;
			if (i == 0)
			{
				height = 1;
			}

			Vector3 pos = transform.position;
			Transform obj = PoolManager.Spawn(m_levelBlockPrefab[0].gameObject).transform;
			obj.localScale = new Vector3(1, height, width);
			// Each segment is offset in z by 10 times the sum of the earlier widths; for example,
			// widths 2 then 3 give offsets 0 and 20.
			pos.z += y * 10;
			obj.position = pos;
			y += width;

			Ground ground = obj.GetComponentInChildren<Ground>();
			if (ground != null)
			{
				m_lastBlockSpot = ground.m_endSpot;
			}
		}
	}
}
