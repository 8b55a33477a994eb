using UnityEngine;

/// <summary>
/// Base of every pooled thing on the road: obstacles, stars, letters, items, boss drops and fire
/// balls. It scrolls toward the player with the world and goes back to the pool once behind the
/// player or past its life time. Awake and Start are rerun through AwakeEx and StartEx whenever the
/// piece is reused; the spawner's Set calls come after them.
/// </summary>
public class Actor : MonoBehaviour
{
	/// <summary>
	/// Found on first use by Player.PlaySound; its AudioSource plays every one-shot sound.
	/// </summary>
	public static AudioListener m_listener;

	public float m_lifeTime = 30.0f;	// seconds before it goes back to the pool
	public AudioClip m_sound;			// pickup, note or hit sound
	public Transform m_effect;			// shown where it explodes, or for a star's particle

	// Set by the spawners after each spawn; cleared when the piece is reused.
	public int m_doremi = -1;			// note 0..7 in a star row, -1 for none
	public int m_spellingId;			// letter index of a spelling pickup
	public bool m_bossDrop;				// dropped by a boss: knocked away, it flies back at the boss

	protected bool m_isFirstTime = true;
	protected float m_lifeTimeOriginal;
	protected Vector3 m_positionOriginal;
	protected float m_spawnTime;

	private Vector3 m_scaleOriginal;
	private bool m_falling;
	private float m_fallSpeed;
	private float m_sideSpeed;
	private bool m_bounced;
	private float m_bounceTime;
	private Vector3 m_bounceVelocity;
	private bool m_acquired;
	private float m_acquiredTime;
	private Vector3 m_acquiredTarget;

	private const float BEHIND_PLAYER_Z = -5.0f;	// as Ground
	private const float BOUNCE_SPEED = 30.0f;
	private const float BOUNCE_DURATION = 1.0f;
	private const float FLY_SPEED = 30.0f;			// boss drops and letters flying to a target
	private const float MAGNET_RANGE = 20.0f;
	private const float MAGNET_SPEED = 20.0f;
	private const float EFFECT_LIFE = 2.0f;

	void Awake()
	{
		// The first wake saves the prefab values; later reuse restores them.
		if (m_isFirstTime)
		{
			m_lifeTimeOriginal = m_lifeTime;
			m_positionOriginal = transform.localPosition;
			m_scaleOriginal = transform.localScale;
			m_isFirstTime = false;
		}
		else
		{
			m_lifeTime = m_lifeTimeOriginal;
			transform.localPosition = m_positionOriginal;
			transform.localScale = m_scaleOriginal;
		}

		m_doremi = -1;
		m_spellingId = 0;
		m_bossDrop = false;
		m_falling = false;
		m_sideSpeed = 0;
		m_bounced = false;
		m_acquired = false;
	}

	void Start()
	{
		m_spawnTime = Time.time;
		GlobalActorList.AddObject(transform);
	}

	void OnDestroy()
	{
		// A scene load destroys pooled pieces without a despawn.
		GlobalActorList.RemoveObject(transform);
	}

	public void AwakeEx()
	{
		Awake();
	}

	public void StartEx()
	{
		Start();
	}

	void Update()
	{
		if (m_acquired)
		{
			UpdateAcquired();
			return;
		}

		if (m_bounced)
		{
			UpdateBounced();
			return;
		}

		float deltaTime = Time.deltaTime;
		Vector3 pos = transform.position;
		pos.z -= GlobalData.m_speed * deltaTime;
		// The spawner passes the negative of the side it starts on, so a side piece crosses toward
		// the middle of the road.
		pos.x -= m_sideSpeed * deltaTime;

		if (m_falling)
		{
			pos.y -= m_fallSpeed * deltaTime;
			if (pos.y <= 0)
			{
				pos.y = 0;
				m_falling = false;
			}
		}

		if (tag.Contains("coin") && pos.z < MAGNET_RANGE
			&& GlobalData.m_player != null && GlobalData.m_player.UsingMagnet())
		{
			pos = MoveTowards(pos, GlobalData.m_player.transform.position, MAGNET_SPEED * deltaTime);
		}

		transform.position = pos;

		if (pos.z < BEHIND_PLAYER_Z || Time.time - m_spawnTime > m_lifeTime)
		{
			Despawn();
		}
	}

	/// <summary>
	/// A knocked-away boss drop homes on the current boss and hurts it on arrival; anything else
	/// flies off forward and goes back to the pool after BOUNCE_DURATION.
	/// </summary>
	void UpdateBounced()
	{
		Boss boss = GlobalData.m_currentBoss;
		if (m_bossDrop && boss != null)
		{
			Vector3 target = boss.transform.position;
			transform.position = MoveTowards(transform.position, target, FLY_SPEED * Time.deltaTime);
			if ((transform.position - target).sqrMagnitude < 1.0f)
			{
				boss.Attacked();
				ExplodeDespawn(true, true);
			}
			return;
		}

		transform.position = transform.position + m_bounceVelocity * Time.deltaTime;
		if (Time.time - m_bounceTime > BOUNCE_DURATION)
		{
			Despawn();
		}
	}

	/// <summary>
	/// A picked-up letter flies to the spelling point and goes back to the pool there, or after
	/// one second.
	/// </summary>
	void UpdateAcquired()
	{
		transform.position = MoveTowards(transform.position, m_acquiredTarget, FLY_SPEED * Time.deltaTime);
		if ((transform.position - m_acquiredTarget).sqrMagnitude < 0.25f || Time.time - m_acquiredTime > 1.0f)
		{
			Despawn();
		}
	}

	/// <summary>
	/// A knocked-away actor explodes the actors it flies into, except coins and letters.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (!m_bounced)
			return;

		Actor actor = other.GetComponentInChildren<Actor>();
		if (actor != null && actor != this && !actor.m_bounced && !actor.m_acquired
			&& !actor.tag.Contains("coin") && !actor.tag.Contains("spelling"))
		{
			actor.ExplodeDespawn(true, true);
		}
	}

	/// <summary>
	/// Falls to the road (height 0) in fallTime seconds from where it is now.
	/// </summary>
	public void SetFallingState(float fallTime)
	{
		float height = transform.position.y;
		if (height <= 0)
			return;

		m_falling = true;
		m_fallSpeed = fallTime > 0 ? height / fallTime : height;
	}

	/// <summary>
	/// Moves sideways at speed units per second; see Update for the direction.
	/// </summary>
	public void SetRight(float speed)
	{
		m_sideSpeed = speed;
	}

	public void SetBossDrop(bool bossDrop)
	{
		m_bossDrop = bossDrop;
	}

	public void SetDoremi(int note)
	{
		m_doremi = note;
	}

	public void SetSpellingId(int id)
	{
		m_spellingId = id;
	}

	public int GetSpellingId()
	{
		return m_spellingId;
	}

	/// <summary>
	/// Scales the prefab's own size; 1 restores it.
	/// </summary>
	public void SetScale(float scale)
	{
		transform.localScale = m_scaleOriginal * scale;
	}

	/// <summary>
	/// Knocked away forward, harder the longer the slide; a boss drop flies at the boss instead.
	/// </summary>
	public void BounceOff(float slideTime)
	{
		m_bounced = true;
		m_falling = false;
		m_bounceTime = Time.time;
		m_bounceVelocity = new Vector3(0, 0.1f, 1.0f) * (BOUNCE_SPEED * (1.0f + slideTime));
	}

	/// <summary>
	/// A picked-up letter stops scrolling and flies to the given point.
	/// </summary>
	public void StarAcquired(Vector3 target)
	{
		m_acquired = true;
		m_acquiredTime = Time.time;
		m_acquiredTarget = target;
	}

	/// <summary>
	/// Plays the pickup sound and, if asked, the star particle, then passes the note to the do-re-mi
	/// run. Returns true only when this note completes the run.
	/// </summary>
	public bool PlayStarParticleSoundEffect(bool showParticle)
	{
		if (showParticle)
			ShowEffect();

		PlaySoundEffect();

		return GlobalData.SetDoremi(m_doremi) && m_doremi == 7;
	}

	public void PlaySoundEffect()
	{
		Player.PlaySound(m_sound);
	}

	/// <summary>
	/// Goes back to the pool, with the explosion effect and the sound if asked.
	/// </summary>
	public void ExplodeDespawn(bool showEffect, bool playSound)
	{
		if (showEffect)
			ShowEffect();

		if (playSound)
			PlaySoundEffect();

		Despawn();
	}

	/// <summary>
	/// Explodes every listed actor except coins and letters, then this item goes too.
	/// </summary>
	public void ItemAtomicBomb()
	{
		PlaySoundEffect();
		GlobalActorList.ExplodeAll();
		Despawn();
	}

	/// <summary>
	/// The player starts the magnet itself; the pickup sounds and goes.
	/// </summary>
	public void ItemMagent()
	{
		ExplodeDespawn(false, true);
	}

	/// <summary>
	/// The player starts the slow time itself; the pickup sounds and goes.
	/// </summary>
	public void ItemSandWatch()
	{
		ExplodeDespawn(false, true);
	}

	void ShowEffect()
	{
		if (m_effect == null)
			return;

		Transform effect = (Transform)Instantiate(m_effect);
		effect.position = transform.position;
		Destroy(effect.gameObject, EFFECT_LIFE);
	}

	void Despawn()
	{
		PoolManager.Despawn(transform.root.gameObject);
	}

	static Vector3 MoveTowards(Vector3 from, Vector3 to, float step)
	{
		Vector3 diff = to - from;
		float distance = diff.magnitude;
		if (distance <= step)
			return to;

		return from + diff * (step / distance);
	}
}
