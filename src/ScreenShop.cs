/*
 * Upgrade and item shop drawn with immediate-mode GUI over a draggable horizontal strip. Each
 * label shows the current level or item count and a price, and a click passes the purchase to
 * GlobalStorage. Dragging works as in the game menu: m_x shifts every button, and m_moved blocks a
 * click made at the end of a drag.
 */
using UnityEngine;

public class ScreenShop : MonoBehaviour {
	private float m_x;
	private float m_downX;
	private bool m_buttonDown;
	private bool m_moved;
	
	/// <summary>
	/// Setup runs in Awake so storage and screen size are ready before the first OnGUI reads them.
	/// </summary>
	void Awake()
	{
		m_x = 0f;
		m_buttonDown = false;
		m_moved = false;
		
		Util.InitScreen(Screen.width, Screen.height);
		
		GlobalStorage.Initialize();
	}
	
	// Use this for initialization
	void Start () {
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
				m_downX = Input.mousePosition.x;
			}
		}
		else if (Input.GetMouseButton(0)) {
			Vector3 mousePosition = Input.mousePosition;
			if (mousePosition.x != m_downX) {
				// Dragging from x 300 to x 250 subtracts 50 from m_x, and m_downX then becomes
				// 250.
				m_x += (mousePosition.x - m_downX);
				if (m_x >= 0f) {
					m_x = 0;
				}
				else if (m_x <= Screen.width * -1.5f) {
					m_x = Screen.width * -1.5f;
				}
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
		// BACK returns to the stage-select scene.
		if (GUI.Button(Util.ScreenRect(0.01f, 0.01f, 0.15f, 0.1f), "BACK")) {
			Application.LoadLevel("GameMenu");
			return;
		}
		
		if (GUI.Button(Util.ScreenRect(0.6f, 0.01f, 0.3f, 0.1f), "Stars: " + GlobalStorage.m_star)) {
			return;
		}
		
		Rect r;
		int cost;
		string buttonName;
		
		r = Util.ScreenRect(0.1f, 0.2f, 0.5f, 0.1f);
		r.x += (m_x);
		// The upgrade price grows with the square of the level, so level 3 shows 3*3*1000 = 9000.
		// The value here only builds the label.
		cost = GlobalStorage.m_x2Level * GlobalStorage.m_x2Level * 1000;
		buttonName = "X2 Lv(" + GlobalStorage.m_x2Level + ") Upgrade (" + cost + ")";
		// Each branch returns after a click, so the rest of this OnGUI pass is skipped.
		if (GUI.Button(r, buttonName) && m_moved == false) {
			GlobalStorage.UpgradeX2();
			return;
		}
		
		r = Util.ScreenRect(0.1f, 0.3f, 0.5f, 0.1f);
		r.x += (m_x);
		cost = GlobalStorage.m_flyLevel * GlobalStorage.m_flyLevel * 1000;
		buttonName = "FLY Lv(" + GlobalStorage.m_flyLevel + ") Upgrade (" + cost + ")";
		if (GUI.Button(r, buttonName) && m_moved == false) {
			GlobalStorage.UpgradeFly();
			return;
		}
		
		r = Util.ScreenRect(0.1f, 0.4f, 0.5f, 0.1f);
		r.x += (m_x);
		cost = GlobalStorage.m_invincibleLevel * GlobalStorage.m_invincibleLevel * 1000;
		buttonName = "INVINCIBLE Lv(" + GlobalStorage.m_invincibleLevel + ") Upgrade (" + cost + ")";
		if (GUI.Button(r, buttonName) && m_moved == false) {
			GlobalStorage.UpgradeInvincible();
			return;
		}
		
		r = Util.ScreenRect(0.1f, 0.5f, 0.5f, 0.1f);
		r.x += (m_x);
		cost = GlobalStorage.m_fireLevel * GlobalStorage.m_fireLevel * 1000;
		buttonName = "FIRE Lv(" + GlobalStorage.m_fireLevel + ") Upgrade (" + cost + ")";
		if (GUI.Button(r, buttonName) && m_moved == false) {
			GlobalStorage.UpgradeFire();
			return;
		}
		
		r = Util.ScreenRect(0.1f, 0.6f, 0.5f, 0.1f);
		r.x += (m_x);
		// Minimum-stars upgrades use a factor of 100, so level 3 shows 900.
		cost = GlobalStorage.m_minStarLevel * GlobalStorage.m_minStarLevel * 100;
		buttonName = "Minimum Stars (" + GlobalStorage.m_minStarLevel + ") Upgrade (" + cost + ")";
		if (GUI.Button(r, buttonName) && m_moved == false) {
			GlobalStorage.UpgradeMinStar();
			return;
		}
		
		r = Util.ScreenRect(0.7f, 0.2f, 0.5f, 0.1f);
		r.x += (m_x);
		// Items have a flat price of 500 stars, whatever count is held.
		cost = 500;
		buttonName = "Glasses X " + GlobalStorage.m_itemGlasses + " (" + cost + "Stars)";
		if (GUI.Button(r, buttonName) && m_moved == false) {
			GlobalStorage.BuyGlasses();
			return;
		}
		
		r = Util.ScreenRect(0.7f, 0.3f, 0.5f, 0.1f);
		r.x += (m_x);
		cost = 500;
		buttonName = "Helmet X " + GlobalStorage.m_itemHelmet + " (" + cost + "Stars)";
		if (GUI.Button(r, buttonName) && m_moved == false) {
			GlobalStorage.BuyHelmet();
			return;
		}
		
		r = Util.ScreenRect(0.7f, 0.4f, 0.5f, 0.1f);
		r.x += (m_x);
		cost = 500;
		buttonName = "Mask X " + GlobalStorage.m_itemMask + " (" + cost + "Stars)";
		if (GUI.Button(r, buttonName) && m_moved == false) {
			GlobalStorage.BuyMask();
			return;
		}
	}
}
