/*
 * Main menu drawn with immediate-mode GUI, where START loads the GameMenu scene.
 */
using UnityEngine;

public class ScreenMenu : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Runs in Start so the screen size is set before OnGUI lays out buttons with
		// Util.ScreenRect.
		Util.InitScreen(Screen.width, Screen.height);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI()
	{
		if (GUI.Button(Util.ScreenRect(0.6f, 0.05f, 0.3f, 0.3f), "START")) {
			Application.LoadLevel("GameMenu");
			return;
		}
		
		if (GUI.Button(Util.ScreenRect(0.6f, 0.4f, 0.3f, 0.15f), "STORE")) {
			return;
		}
		
		if (GUI.Button(Util.ScreenRect(0.6f, 0.6f, 0.3f, 0.15f), "HIGH SCORE")) {
			return;
		}
		
		if (GUI.Button(Util.ScreenRect(0.6f, 0.8f, 0.3f, 0.15f), "RULE")) {
			return;
		}
			
	}
}
