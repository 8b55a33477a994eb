/*
 * Sets the UI root's manual height from the screen's width-to-height ratio on wake.
 */
using UnityEngine;

public class UIRootEx : UIRoot
{
	float m_ratio;
	// Use this for initialization
	void Awake ()
	{
		m_ratio = ((float)Screen.width)/((float)Screen.height);
		// A 4:3 screen gives about 1.333, which gets 768.
		if(m_ratio > 1.34f)
		{
			manualHeight = 640;
		}
		else
		{
			manualHeight = 768;
		}
	}
}
