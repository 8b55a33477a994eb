/*
 * It publishes itself through GlobalData, then in Start instantiates every background and enemy
 * prefab and keeps each clone's spawner component under its array index. Background spawners are
 * switched through SetRunning so that only the selected one runs, while the first enemy spawner is
 * switched on once. Start needs at least one enemy prefab, and each clone must carry the matching
 * component.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnManager : MonoBehaviour
{
	public Transform[] m_backgroundPrefab;
	public Transform[] m_enemyPrefab;
	public Transform[] m_bossPrefab;
	
	private Dictionary<int, BackgroundSpawner> m_backgroundList;
	private Dictionary<int, ObjectSpawner> m_enemyList;	
	private int m_backgroundIndex;

	// Use this for initialization
	void Awake()
	{
		Debug.Log ("### " + name + ":Awake() 1");
		
		// It is set in Awake so that it is in place before any Start method reads it.
		GlobalData.m_spawnManager = this;
		
		Debug.Log ("### " + name + ":Awake() 2");
	}	
	void Start ()
	{
		Debug.Log ("### " + name + ":Start() 1");
		
		// background
		m_backgroundIndex = 0;
		m_backgroundList = new Dictionary<int, BackgroundSpawner>();
		for(int n=0; n< m_backgroundPrefab.Length; n++)
		{
			Transform item = (Transform)Instantiate(m_backgroundPrefab[n]);
			BackgroundSpawner spawner = item.GetComponent<BackgroundSpawner>();
			m_backgroundList.Add(n, spawner);
		}
		// Background 0 is selected first.
		SetRunning(m_backgroundIndex);
		
		// enemy
		m_enemyList = new Dictionary<int, ObjectSpawner>();
		for(int n=0; n< m_enemyPrefab.Length; n++)
		{
			Transform item = (Transform)Instantiate(m_enemyPrefab[n]);
			ObjectSpawner spawner = item.GetComponent<ObjectSpawner>();
			m_enemyList.Add(n, spawner);		
		}	
		ObjectSpawner enemySpawner = m_enemyList[0];
		enemySpawner.SetRunning(true);		
		
		Debug.Log ("### " + name + ":Start() 2");
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void SetRunning(int index)
	{
		m_backgroundIndex = index;

		// Keys were added as 0..Length-1 in Start, so this loop visits every background spawner.
		for(int n=0; n< m_backgroundPrefab.Length; n++)
		{
			BackgroundSpawner spawner = m_backgroundList[n];
			spawner.SetRunning(false);
		}
		
		// An index with no key throws here, after every background has already been stopped.
		BackgroundSpawner backgroundSpawner = m_backgroundList[index];
		backgroundSpawner.SetRunning(true);
	}
}
