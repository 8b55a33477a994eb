using UnityEngine;

public class CameraObject : MonoBehaviour {
	
	
	private GameObject m_player;
	
	// Use this for initialization
	void Start () {
		
		Debug.Log ("### " + name + ":Start() 1");
		m_player = GameObject.FindGameObjectWithTag("Player");
		Debug.Log ("### " + name + ":Start() 2");
		
	}
	
	// Update is called once per frame
	void Update () {
		
		// Follows the player's x only; nothing happens if no Player-tagged object existed at
		// Start.
		if (m_player)
		{
			Vector3 pos = transform.position;
			pos.x = m_player.transform.position.x;
			
			transform.position = pos;
			
		}
		
	}
}
