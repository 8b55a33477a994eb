/*
 * A star counts as captured once it is within squared distance 20 of the object named "player",
 * about 4.47 units. Once captured, it moves a fixed 6 units toward the player on each
 * UpdateCaptured call, regardless of frame time.
 */
using UnityEngine;

public class Star : MonoBehaviour
{
	private bool m_captured;
	
	// Use this for initialization
	void Start ()
	{
		m_captured = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void UpdateStar()
	{
		GameObject player = GameObject.Find("player");
		if((transform.position - player.transform.position).sqrMagnitude < 20)
		{
			m_captured = true;
		}
	}
	
	void UpdateCaptured()
	{
		GameObject player = GameObject.Find("player");
		Vector3 vec = player.transform.position- transform.position;
		vec.Normalize();
		
		vec = transform.position + vec * 6;
		transform.position = vec;
	}
}
