/*
 * Moves a homing object that first drifts in a random direction for 0.3 seconds, then flies at its
 * target and destroys both on contact; with no target it removes itself after 0.1 seconds.
 */
using UnityEngine;

public class Fire : MonoBehaviour {

	public float m_speed = 7.0f;
	private GameObject m_target = null;

	private float m_spawnTime;
	private Vector3 m_initialDirection;
	// Use this for initialization
	void Start () {
	
		m_spawnTime = Time.time;

		float x = Random.Range (-100, 100) / 100.0f;
		// y ranges from -0.7 to 0.19 and z from 0 to 0.99, so the drift leans downward and toward
		// positive z.
		float y = Random.Range (-70, 20) / 100.0f;
		float z = Random.Range (0, 100) / 100.0f;

		m_initialDirection = new Vector3 (x, y, z);
	}
	
	// Update is called once per frame
	void Update () {
	
		if (!m_target)
		{
			Destroy(gameObject, 0.1f);
			return;
		}

		if (Time.time - m_spawnTime < 0.3f)
		{
			Vector3 initV = UnityEngine.Vector3.Normalize (m_initialDirection);
			
			initV = initV * Time.deltaTime * m_speed;
			
			transform.Translate (initV);
		}
		else
		{
			Vector3 vecDist = m_target.transform.position - transform.position;
			
			Vector3 vecDir = UnityEngine.Vector3.Normalize (vecDist);
			
			vecDir = vecDir * Time.deltaTime * m_speed;
			
			transform.Translate (vecDir);
			
			// The distance is measured before this frame's step, and contact means within about
			// 0.7 units.
			if (vecDist.sqrMagnitude < 0.5f)
			{
				Destroy(m_target);
				Destroy(gameObject);
			}
		}
	}

	public void Remove()
	{
		Destroy (this);
	}

	public void SetTarget (GameObject obj)
	{
		m_target = obj;
	}

	public GameObject GetTarget()
	{
		return m_target;
	}
}
