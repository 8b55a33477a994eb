/*
 * Moves an invisible object along a fixed normalised direction at m_speed, and destroys it three
 * seconds after Start.
 */
using UnityEngine;

public class FireBall : MonoBehaviour {
	
	private float m_spawnTime;
	
	public float m_speed = 7.0f;
	public Vector3 m_direction = new Vector3(0,-0.5f,1);
	private float m_lifeSpan = 3.0f;
	
	// Use this for initialization
	void Start () {
		
		renderer.enabled = false;
		
		m_spawnTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Translate without a Space argument moves along the object's local axes.
		Vector3 vecDir = UnityEngine.Vector3.Normalize (m_direction);
		
		vecDir = vecDir * Time.deltaTime * m_speed;
		
		transform.Translate (vecDir);

		if (m_spawnTime + m_lifeSpan < Time.time)
		{
			Destroy(gameObject);
		}
	}
}
