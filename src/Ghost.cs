using UnityEngine;

public class Ghost : MonoBehaviour {
	
	private float m_spawnTime;
	
	// Use this for initialization
	void Start () {
		m_spawnTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {

		// After 5 s hides and destroys its whole root object, not just this one.
		if (Time.time - m_spawnTime > 5.0f)
		{
			renderer.enabled = false;

			SelfDestroy();
		}
	}
	
	void SelfDestroy()
	{
			Destroy(transform.root.gameObject);
	}
}
