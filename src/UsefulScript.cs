using UnityEngine;

/// <summary>
/// Empty behaviour; attaching it adds no per-frame work beyond Unity's calls.
/// </summary>
public class UsefulScript : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
