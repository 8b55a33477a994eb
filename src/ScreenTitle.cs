using UnityEngine;

/// <summary>
/// Any release of a touch or mouse button leaves for the game menu.
/// </summary>
public class ScreenTitle : MonoBehaviour
{
	
	// Use this for initialization
	void Start ()
	{	
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonUp(0)) {
			Application.LoadLevel("GameMenu");
		}
	}
}
