/*
 * Pooled flying actor that moves toward negative z at game speed. It drops one object when it
 * passes a random z, then despawns after its lifetime.
 */
using UnityEngine;

public class SkyActor : Actor
{
	private float m_dropTime;
	private float m_dropDistance;

	public Transform[] m_DropObject;

	void Awake()
	{
		// The first Awake saves lifetime and position. Later calls, through AwakeEx on reuse,
		// restore them.
		if (m_isFirstTime) {
			m_lifeTimeOriginal = m_lifeTime;
			m_positionOriginal = transform.localPosition;
			m_isFirstTime = false;
		}
		else {
			m_lifeTime = m_lifeTimeOriginal;
			transform.localPosition = m_positionOriginal;
		}
	}
	
	private void Start()
	{
		// Random.Range with ints excludes the max, so the drop distance is 20.0 to 59.9.
		m_dropDistance = Random.Range(200, 600) / 10f;
		m_dropTime = Random.Range(10, 40) / 10f;
		// time
		m_spawnTime = Time.time;
	}
	
	public void AwakeEx()
	{
		Awake();
	}

	public void StartEx()
	{
		Start();
	}
	
	void OnDestroy()
	{
	}
	
	void Update()
	{
		if (Time.time - m_spawnTime > m_lifeTime)	{
			PoolManager.Despawn(transform.root.gameObject);
			return;
		}

		// Speed
		float speed = GlobalData.m_speed;
		transform.Translate(-Vector3.forward * speed * Time.deltaTime);
		
		if (transform.position.z <= m_dropDistance) {
			m_dropTime = 777777f;
			// Setting the distance far negative keeps the drop from firing again.
			m_dropDistance = -100000f;

			Vector3 position = transform.position;
			position.y--;
			Transform actor = PoolManager.Spawn(m_DropObject[0].gameObject).transform;
			actor.position = position;
			
			// Get Actor component in children
			Actor actorComponent = actor.GetComponentInChildren<Actor>();
			if (actorComponent) {
				actorComponent.SetFallingState(1f);
			}
		}
	}
}
