using UnityEngine;

/// <summary>
/// Sits on each background prefab. While SpawnManager has it running and a run is playing, it
/// spawns one of its background pieces at its own position each time the world has scrolled
/// m_pieceLength, so the pieces follow each other.
/// </summary>
public class BackgroundSpawner : Spawner
{
	public Transform[] m_objectPrefab;
	public float m_pieceLength = 20.0f;

	float m_lastSpawnTime = 0;
	float m_spawnInterval = 0;

	// No Start: SpawnManager sets the running flag after instantiating the prefab, and this must
	// not override it.
	void Update()
	{
		if (!GetRunning() || !GlobalData.m_isPlaying)
			return;

		if (m_objectPrefab == null || m_objectPrefab.Length == 0 || GlobalData.m_speed <= 0)
			return;

		if (m_lastSpawnTime + m_spawnInterval <= Time.time)
		{
			SpawnObject();
			m_lastSpawnTime = Time.time;
			m_spawnInterval = m_pieceLength / GlobalData.m_speed;
		}
	}

	void SpawnObject()
	{
		int index = Random.Range(0, m_objectPrefab.Length);
		Transform obj = PoolManager.Spawn(m_objectPrefab[index].gameObject).transform;
		obj.position = transform.position;
		obj.rotation = transform.rotation;
	}
}
