/*
 * Drives a boss that wanders between scene nodes named node01 to node06 and drops random pooled
 * objects beneath itself on a random timer. It ends the boss stage when its life runs out or, in
 * challenge mode, when its 30-second limit passes. Awake places it at node00, sizes its life from
 * the stage and registers it in GlobalData. Update then checks the timeout, fires when the gap has
 * elapsed, and steers it. Once dead it stops firing and flies back to node00 at double speed,
 * where UpdateMovement destroys its root object.
 */
using UnityEngine;

public class Boss : MonoBehaviour {
	
	public enum BossType {E_TYPE1, E_TYPE2, E_TYPE3};
	
	public BossType m_bossType;
	public Transform[] m_FireObject;
	public Transform m_destroyEffect;
	public Transform m_starEffect;
	
	private float m_fireTime;
	private float m_fireTimeGap;
	
	private Vector3 m_dest;
	
	private bool m_findNextDest;
	private bool m_isDead;
	private ParticleRenderer m_smoke;
	private float m_spawnTime;
	
	public int m_life = 5;
	public int m_fullLife = 5;
	
	private float m_speed = 16.0f;
	private float m_bossTime = 30.0f;
	
	private int m_move = 0;
	
	
	private bool m_firstMove = true;
	
	// Use this for initialization
	private void Awake () 
	{
		GameObject findGameObject = GameObject.Find ("node00");
		
		transform.position = findGameObject.transform.position;
		
		m_findNextDest = true;
		
		m_spawnTime = Time.time;
		// Life grows with the stage but stays between 2 and 8: stage 0 gives 2, stage 4 gives 5
		// and stage 10 gives 8.
		m_life = Mathf.Clamp (GlobalData.m_stage + 1, 2, 8);
		m_fullLife = m_life;
		
		m_firstMove = true;
		
		GlobalData.m_currentBoss = this;
		
	}
	
	// Use this for initialization
	void Start () {
		m_fireTimeGap = GetFireTimeGap ();
		m_fireTime = Time.time;
		m_isDead = false;
	}
	
	// Update is called once per frame
	void Update () {

		if (!m_isDead)
		{
			// Only challenge mode has a time limit; the return skips movement for this frame after
			// StageFailure has sent the boss home.
			if (Time.time - m_spawnTime > m_bossTime && GlobalStage.m_stageState == EStageState.E_CHALLENGE)
			{
				StageFailure();
				return;
			}

			if (Time.time - m_fireTime > m_fireTimeGap )
			{
				UpdateBossType1();
			}
		}
	
		
		UpdateMovement ();
		
		
	}
	
	float GetFireTimeGap()
	{
		// The draw is 0 to 3 seconds and the clamp lifts every value under 1.5 up to 1.5, so about
		// half the gaps are exactly 1.5: a draw of 0.8 gives 1.5, while 2.2 stays 2.2.
		float timeGap = (Random.Range(0.0f, 300.0f) / 100.0f);
		
		timeGap = Mathf.Clamp(timeGap, 1.5f, 3.0f);

		return timeGap;
	}
	
	void UpdateBossType1()
	{
		{
			m_fireTime = Time.time;
			m_fireTimeGap = GetFireTimeGap();
			
			// In the tutorial the boss holds fire until it has picked its second destination,
			// though the timer above is still reset.
			if (m_move < 2 && GlobalStage.m_stageState == EStageState.E_TUTORIAL)
			{
				return;
			}
			else
			{
				Vector3 spawnPosition = transform.position;
				spawnPosition.y -= 1.0f;
				// Scaling by 100 and dividing back gives an index from 0 to Length - 1: with three
				// prefabs the draw 0..299 maps to 0, 1 or 2.
				int rnd = Random.Range(0,m_FireObject.Length * 100);
				rnd /= 100;
				Transform trans = PoolManager.Spawn(m_FireObject[rnd].gameObject).transform;
				// Rounds x to the nearest whole unit, with exact halves going toward zero: 2.7
				// truncates to 2 and rises to 3, -2.7 truncates to -2 and drops to -3, and 2.5
				// stays 2.
				int x = (int)spawnPosition.x;
				
				if (spawnPosition.x < 0)
				{
					if (spawnPosition.x - x < -0.5f)
						x -= 1;
				}
				else
				{
					if (spawnPosition.x - x > 0.5f)
						x += 1;
				}
				
				trans.position = new Vector3(x,spawnPosition.y, spawnPosition.z);
				
				Actor actor = trans.GetComponentInChildren<Actor>();
				
				if (actor)
				{
					actor.SetBossDrop(true);
					actor.SetFallingState(2.0f);
				}
			}
		}
	}
	
	void UpdateBossType2()
	{
		{
			m_fireTime = Time.time;
			m_fireTimeGap = GetFireTimeGap();
			
			Vector3 spawnPosition = transform.position;
			spawnPosition.y -= 1.0f;
			int rnd = Random.Range(0,m_FireObject.Length * 100);
			rnd /= 100;
			Transform trans = PoolManager.Spawn(m_FireObject[rnd].gameObject).transform;
			int x = (int)spawnPosition.x;
			
			if (x > 0)
			{
				if (spawnPosition.x - x < -0.5f)
					x -= 1;
			}
			else
			{
				if (spawnPosition.x - x > 0.5f)
					x += 1;
			}
			
			trans.position = new Vector3(x,spawnPosition.y, spawnPosition.z);
			
			Actor actor = trans.GetComponentInChildren<Actor>();
			
			if (actor)
			{
				actor.SetFallingState(2.0f);
			}
		}
	}
	
	void UpdateMovement()
	{
		if(m_findNextDest)
		{
			// Integer Random.Range excludes its upper bound, so 100..699 divided by 100 picks node
			// 1 to 6; for example 457 gives node04.
			int nodeNumber = Random.Range(100,700);
			nodeNumber /= 100;

			// The first tutorial destination is always node06.
			if (m_firstMove  && GlobalStage.m_stageState == EStageState.E_TUTORIAL)
			{
				m_firstMove = false;
				nodeNumber = 6;
			}
			
			GameObject findGameObject = GameObject.Find ("node0" + nodeNumber);
			m_dest = findGameObject.transform.position;
			
			m_findNextDest = false;
			
			m_move++;
			
			
		}
		
		Vector3 vecDest = m_dest - transform.position;
		
		// Arrival means within about 0.7 units (squared distance 0.5). A dead boss is removed on
		// reaching node00, and a living one picks a new node next frame.
		if (vecDest.sqrMagnitude < 0.5f)
		{
			if (m_isDead)
			{
				Destroy(transform.root.gameObject);
				return;
			}
			else
			{
			m_findNextDest = true;
			}
		}
		
		vecDest.Normalize ();
		
		transform.Translate (vecDest * Time.deltaTime * m_speed);
		
		
	}
	
	
	public void Attacked () 
	{
		if (m_isDead == true)
			return;
		
		
		m_life--;
		
		// At zero life, a challenge kill ends the stage, advances the level and grants the reward;
		// any other state counts as clearing the game and also leaves the tutorial.
		if (m_life <= 0)
		{
			if (GlobalStage.m_stageState == EStageState.E_CHALLENGE)
			{
				EndBossStage();
				
				ChangeStageLevel();
				
				Reward();
				
			}
			else
			{
				if (GlobalStage.m_stageState == EStageState.E_TUTORIAL)
				{
					GlobalData.m_isTutorial = false;
				}
				
				GlobalData.m_gameClear = true;
				
				EndBossStage();
			}
		}
		
		// The punch plays on every hit that reaches here, including the killing one.
		iTween.PunchPosition (gameObject, iTween.Hash("x", 2.0f, "y", 2.0f,"time", 2.0f));
	}
	
	void ChangeStageLevel()
	{
		Debug.Log ("ChangeLevel()");
		
		GlobalData.ChangeStageLevel();
	}
	
	
	void EndBossStage()
	{
		
		// Only a kill explodes; a timeout through StageFailure arrives with life left and ends the
		// stage without the effect.
		if (m_life <= 0)
		{
			Explode();
		}
		GlobalData.m_stageType = StageType.E_NORMAL;
		
		m_isDead = true;
		GameObject findGameObject = GameObject.Find("node00");
		m_dest = findGameObject.transform.position;
		m_speed *= 2.0f;
		// Clearing this flag stops UpdateMovement from choosing a new node, so the boss heads
		// straight for node00.
		m_findNextDest = false;
		

	}
	
	void Reward()
	{
		// Rewards apply only when life is exactly 0, so the StageFailure path, which still has
		// life, grants none.
		if (m_life == 0)
		{
			GlobalData.m_totalBossClear ++;
			
			// GetBossTime returns the time remaining, so a kill with 10 or fewer seconds left
			// earns Boss10 and one with 10 to 20 seconds left earns Boss20.
			if (GetBossTime () <= 10.0f)
			{
				GlobalAchievement.AchievementSuccess((int)EArchievement.Boss10);
			}
			else if (GetBossTime () <= 20.0f)
			{
				GlobalAchievement.AchievementSuccess((int)EArchievement.Boss20);
			}
			
			if (GlobalData.m_lives <= 1)
			{
				GlobalData.m_lives ++;
				GlobalData.m_player.m_uiHUD.UpdateLife();
				GlobalData.m_player.m_uiHUD.StartLifeBonus ();
				
			}
			else
			{
				// With two or more lives, draws 601 to 999 (about 40%) give an item bonus. The
				// rest give stars from speed*5 up to speed*10 - 1, for example 20 to 39 at speed
				// 4.
				int rnd = Random.Range(0, 1000);
				
				if (rnd > 600)
				{
					GlobalData.m_player.m_uiHUD.StartItemBonus ();
				}
				else
				{
					int star = Random.Range(((int)GlobalData.m_speed * 5), ((int)GlobalData.m_speed * 10));
					GlobalData.m_player.AddStarCount(star);
					GlobalData.m_player.m_uiHUD.StartStarBonus(star);
				}
				
			}
		}
		
		
		
	}
	
	public float GetBossTime()
	{
		// Each call during the fly item moves the spawn time to now, restarting the countdown that
		// the timeout check in Update also reads.
		if (GlobalData.m_itemState == ItemState.E_FLY)
		{
			m_spawnTime = Time.time;
		}
		
		return m_bossTime - (Time.time - m_spawnTime);
	}
	
	public void StageFailure()
	{
		EndBossStage();
		
		ChangeStageLevel();
		
		Reward ();
	}
	
	
	
	
	public void Explode()
	{
		if (m_destroyEffect)
		{
			Vector3 pos = transform.position;
			pos.z -= 2.0f;
			// Parenting to the boss makes the effect follow it home and be destroyed along with
			// its root.
			Transform explode = (Transform)Instantiate(m_destroyEffect, pos, Quaternion.identity);
			explode.parent = transform;
		}
	}
	
	
}
