/*
 * Every spawn interval, during rescue stages, it takes an object from PoolManager, places it in
 * one of five lanes around this spawner's x position, and queues it under that lane's index. Other
 * code then takes objects out per lane, in spawn order, with GetObject. GetObject returns null
 * once a lane is empty. The lane queues are only built in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SkyObjectSpawner : MonoBehaviour
{	
	public float m_spawnInterval = 3.0f;
	public Transform m_object;  
	public Transform m_dropObject;

	private float m_lastSpawnTime;
	private Dictionary<int, Queue<Transform>> m_objectDic;
	// Use this for initialization
	void Start ()
	{	
		Debug.Log ("### " + name + ":Start() 1");
	
		m_objectDic = new Dictionary<int, Queue<Transform>>();
		for(int i=0; i<5; i++)
		{
			Queue<Transform> queue = new Queue<Transform>();
			m_objectDic.Add(i, queue);			
		}
		m_lastSpawnTime = Time.time;
		
		Debug.Log ("### " + name + ":Start() 2");
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The timer resets even when the stage is not a rescue stage. Example: with interval 3 and
		// a last spawn at 10, the check first passes near 13.02 and the next window ends after
		// 16.02.
		if(m_lastSpawnTime + m_spawnInterval < Time.time)
		{
			if(GlobalData.m_stageType == StageType.E_RESCUE)
				SpawnObject();
			
			m_lastSpawnTime = Time.time;
		}
	}
	
	void SpawnObject()
	{
		// A random lane 0..4; the int Range excludes its maximum.
		int posx = Random.Range(0, 5);
		
		Vector3 pos = this.transform.position;
		// Lane 0 lands at x-2 and lane 4 at x+2, one unit apart.
		pos.x += posx-2;
		
		Transform trans = PoolManager.Spawn (m_object.gameObject).transform;
		trans.position = pos;
		trans.rotation = this.transform.rotation;
		
		// Queues exist only for keys 0..4, which the Range always lands in.
		Queue<Transform> queue = m_objectDic[posx];
		queue.Enqueue(trans);
	}
	
	public Transform GetDropObject()
	{
		return m_dropObject;
	}
	
	public Transform GetObject(int index)
	{
		// An index outside 0..4 has no queue, so the lookup throws KeyNotFoundException.
		Queue<Transform> queue = m_objectDic[index];
		if(queue.Count > 0)
		{
			Transform transform = queue.Dequeue();
			return transform;
		}
		
		return null;
		
	}
	
	public void RemoveObject(Transform obj)
	{
		for(int i=0; i<5; i++)
		{
		}
	}	
}
