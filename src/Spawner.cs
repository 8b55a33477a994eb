using UnityEngine;

public class Spawner : MonoBehaviour
{	
	bool m_running;
	
	// Use this for initialization
	void Start ()
	{	
		
	}
	
	// Update is called once per frame
	void Update ()
	{
				
	}
	
	/// <summary>
	/// Only stores the flag; nothing in this class acts on it.
	/// </summary>
	public void SetRunning(bool running)
	{
		m_running = running;
	}

	public bool GetRunning()
	{
		return m_running;
	}
}
