/*
 * Stage-select menu whose buttons form a horizontal strip the player can drag. Picking a mode sets
 * the stage state in GlobalStage and loads the Game scene.
 */
using UnityEngine;

public class ScreenGameMenu : MonoBehaviour {
	private float m_x;
	private float m_downX;
	private bool m_buttonDown;
	/// <summary>
	/// Any drag during the current press sets this, so a drag does not also count as a button
	/// click.
	/// </summary>
	private bool m_moved;
	
	// Use this for initialization
	void Start () {
		m_x = 0f;
		m_buttonDown = false;
		m_moved = false;
		
		Util.InitScreen(Screen.width, Screen.height);
		
		GlobalStage.Initialize();
		GlobalStorage.Initialize();
	}
	
	// Update is called once per frame
	void Update () {
		UpdateSlide();
	}
	
	void UpdateSlide()
	{
		if (Input.GetMouseButtonDown(0)) {
			if (m_buttonDown == false) {
				m_buttonDown = true;
				m_moved = false;
				// The press frame only records the start x, and movement is read on later frames.
				m_downX = Input.mousePosition.x;
			}
		}
		else if (Input.GetMouseButton(0)) {
			Vector3 mousePosition = Input.mousePosition;
			if (mousePosition.x != m_downX) {
				m_x += (mousePosition.x - m_downX);
				// m_x stays between -1.5 screen widths and 0, which is -1200 to 0 on an 800-pixel
				// screen.
				if (m_x >= 0f) {
					m_x = 0;
				}
				else if (m_x <= Screen.width * -1.5f) {
					m_x = Screen.width * -1.5f;
				}
				// Moving m_downX to the current x means each frame adds only its own delta.
				m_downX = mousePosition.x;
				m_moved = true;
			}
		}
		else if (Input.GetMouseButtonUp(0)) {
			m_buttonDown = false;
		}
	}
	
	void OnGUI()
	{
		// test
		if (GUI.Button(Util.ScreenRect(0.01f, 0.01f, 0.15f, 0.1f), "BACK")) {
			return;
		}
		if (GUI.Button(Util.ScreenRect(0.01f, 0.89f, 0.15f, 0.1f), "SHOP")) {
			Application.LoadLevel("Shop");
			return;
		}
		
		Rect r = Util.ScreenRect(0.3f, 0.2f, 0.4f, 0.5f);
		r.x += (m_x);
		if (GUI.Button(r, "TUTORIAL") && m_moved == false) {
			GlobalStage.SetStageState(EStageState.E_TUTORIAL);
			Application.LoadLevel("Game");
			return;
		}
		
		r = Util.ScreenRect(0.8f, 0.2f, 0.4f, 0.5f);
		r.x += (m_x);
		if (GUI.Button(r, "BEGINNER") && m_moved == false) {
			GlobalStage.SetStageState(EStageState.E_BEGINNER);
			GameObject fade = GameObject.Find("fade");
			if (fade) {
				FadeInOut fio = fade.GetComponent<FadeInOut>();
				if (fio) {
					// Only BEGINNER starts a black fade before loading.
					fio.FadeOutBlack();
				}
			}
			Application.LoadLevel("Game");
			return;
		}
		
		r = Util.ScreenRect(1.3f, 0.2f, 0.4f, 0.5f);
		r.x += (m_x);
		if (GUI.Button(r, "ADVANCED") && m_moved == false) {
			GlobalStage.SetStageState(EStageState.E_ADVANCED);
			Application.LoadLevel("Game");
			return;
		}
		
		r = Util.ScreenRect(1.8f, 0.2f, 0.4f, 0.5f);
		r.x += (m_x);
		if (GUI.Button(r, "CHALLENGE") && m_moved == false) {
			GlobalStage.SetStageState(EStageState.E_CHALLENGE);
			Application.LoadLevel("Game");
			return;
		}									
	}
}
