/*
 * Every few seconds, instantiates a random enemy prefab in one of five lanes around the spawner,
 * waiting longer at lower global speed.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour {

	private float m_lastSpawnTime;
	private float m_spawnInterval = 3.0f;

	public Transform[] m_objectPrefab;

	protected int m_numObject;
	// Use this for initialization
	void Start () {
		
		Debug.Log ("### " + name + ":Start() 1");
		m_lastSpawnTime = Time.time;
		m_numObject = m_objectPrefab.Length;
		Debug.Log ("### " + name + ":Start() 2");
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Time.time - m_lastSpawnTime > m_spawnInterval)
		{
			Spawn();
		}
	}
	
	private void Spawn()
	{
		// The next wait is 20/speed plus 0 to 4 whole seconds: speed 4 gives 5 to 9 seconds.
		m_spawnInterval = (20.0f / GlobalData.m_speed) + Random.Range (0, 5);
		m_lastSpawnTime = Time.time;
		
		int index = Random.Range (0, 100) % m_numObject;
		int side = (Random.Range (0, 100)) % 5;
		
		Vector3 pos = transform.position;
		
		// A side of 0..4 becomes an x offset of -2 to +2 units.
		pos.x += (side - 2) ;
		
		Transform trans = (Transform)Instantiate(m_objectPrefab[index]);
		
		trans.position = pos;
	}

	
}
