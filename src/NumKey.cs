using UnityEngine;

public class NumKey : MonoBehaviour
{
	public int m_number = 0;
	
	// Use this for initialization
	void Start ()
	{
		renderer.material = renderer.materials[m_number];
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
