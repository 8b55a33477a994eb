/*
 * Shows or hides the lock icons over the three difficulty buttons according to
 * GlobalStorage.m_unlockLevel.
 */
using UnityEngine;

/**
 * メインメニュースクリプト。
 */
public class UIMainMenu : MonoBehaviour {
	public	UISprite		m_lockBeginner;
	public	UISprite		m_lockAdvanced;
	public	UISprite		m_lockChallenge;

	public	UISprite		m_buttonBeginner;
	public	UISprite		m_buttonAdvanced;
	public	UISprite		m_buttonChallenge;

	/// <summary>
	/// 150/255, about 0.59 on each channel, gives a mid grey.
	/// </summary>
	private Color			m_lockedColor = new Color(150.0f / 255.0f, 150.0f / 255.0f, 150.0f / 255.0f);
	private Color			m_unlockedColor = new Color(1.0f, 1.0f, 1.0f);
	
	private void Start()
	{
		// Does nothing at start; the lock icons keep their scene state until InitUnlockLevel runs.
		return;
	}

	// 初期化
	// メインメニューUIのパラメーター初期化
	private void InitUnlockLevel()
	{
		// Each higher level removes one lock: 0 locks all three, 1 frees Beginner, 2 frees
		// Advanced too, and any other value, including a negative one, unlocks all.
		if (GlobalStorage.m_unlockLevel == 0)
		{
			NGUITools.SetActive (m_lockBeginner.gameObject, true);
			NGUITools.SetActive (m_lockAdvanced.gameObject, true);
			NGUITools.SetActive (m_lockChallenge.gameObject, true);
		}
		else if (GlobalStorage.m_unlockLevel == 1)
		{
			NGUITools.SetActive (m_lockBeginner.gameObject, false);
			NGUITools.SetActive (m_lockAdvanced.gameObject, true);
			NGUITools.SetActive (m_lockChallenge.gameObject, true);
		}
		else if (GlobalStorage.m_unlockLevel == 2)
		{
			NGUITools.SetActive (m_lockBeginner.gameObject, false);
			NGUITools.SetActive (m_lockAdvanced.gameObject, false);
			NGUITools.SetActive (m_lockChallenge.gameObject, true);
		}
		else
		{
			NGUITools.SetActive (m_lockBeginner.gameObject, false);
			NGUITools.SetActive (m_lockAdvanced.gameObject, false);
			NGUITools.SetActive (m_lockChallenge.gameObject, false);
		}
	}
}
