using UnityEngine;

public class NumKey : MonoBehaviour
{
	public int m_number = 0;
	
	// Use this for initialization
	void Start ()
	{
		// Overrides the Inspector value, so the renderer needs at least eight materials.
		m_number = 7;
		renderer.material = renderer.materials[m_number];
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
