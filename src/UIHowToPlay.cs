/*
 * Pages through a fixed set of nine how-to-play pages: opening shows page one, and each left mouse
 * press while it is open moves one page forward. The label shows the page as "n/9", and the
 * touch-next hint is hidden on the last page. ResetSavedData clears all PlayerPrefsEx data.
 */
using UnityEngine;


public class UIHowToPlay : MonoBehaviour {
	public GameObject	m_howToPlay;
	
	public GameObject[]	m_page;
	public UILabel		m_pageNumber;
	public UILabel		m_touchNext;
	
	/// <summary>
	/// Zero-based, from 0 to 8, matching the nine entries m_page must hold.
	/// </summary>
	private int			m_currentPage;
	
	private bool		m_opened = false;

	// Use this for initialization
	void Start () {
		m_opened = false;
	}

	// Update is called once per frame
	void Update () {
		
		// Clicks are ignored while the panel is closed.
		if(m_opened && Input.GetMouseButtonDown(0))
		{
			NextPage ();
		}
	}
	
	void OpenHowToPlay()
	{
		m_currentPage = 0;
		NGUITools.SetActive(m_howToPlay, true);
		
		for(int i=0; i<9; ++i) {
			NGUITools.SetActive(m_page[i], false);
		}
		NGUITools.SetActive(m_page[m_currentPage], true);
		NGUITools.SetActive(m_touchNext.gameObject, true);
		SetCurrentPageLable();
		
		m_opened = true;
	}
	
	void CloseHowToPlay()
	{
		NGUITools.SetActive(m_howToPlay, false);
		m_opened = false;
	}
	
	void NextPage()
	{
		// Stops at the last page, so extra clicks do nothing.
		if(m_currentPage >= 8) return;
		
		m_currentPage ++;
		
		for(int i=0; i<9; ++i) {
			NGUITools.SetActive(m_page[i], false);
		}
		NGUITools.SetActive(m_page[m_currentPage], true);
		if(m_currentPage == 8) {
			NGUITools.SetActive(m_touchNext.gameObject, false);
		}
		
		SetCurrentPageLable();
	}
	
	void SetCurrentPageLable()
	{
		// Shown one-based. For example, page index 8 displays "9/9".
		int displayPage = m_currentPage+1;
		m_pageNumber.text = displayPage + "/9";
	}
	
	void ResetGameCenter()
	{
	}
	
	void ResetSavedData()
	{
		PlayerPrefsEx.DeleteAll();
		PlayerPrefsEx.Save();
	}
}
