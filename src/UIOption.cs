/*
 * Runs the options screen. Each button handler sets the sound, control scheme, vibration or
 * tutorial value in GlobalStorage, writes it under a PlayerPrefsEx key and saves at once.
 * InitOption copies the stored values back into the starting states of the paired checkboxes. A
 * press followed, more than five seconds later, by a release reveals a hidden button. Turning
 * vibration off counts as that release.
 */
using UnityEngine;

public class UIOption : MonoBehaviour
{
	public GameObject panelOption;
	public UICheckbox m_soundOn;
	public UICheckbox m_soundOff;
	public UICheckbox m_controlButton;
	public UICheckbox m_controlTilt;
	public UICheckbox m_vibeOn;
	public UICheckbox m_vibeOff;
	public UICheckbox m_TutorialOn;
	public UICheckbox m_TutorialOff;
	
	float m_prevVolume;
	float m_pressedTime;
	/// <summary>
	/// Set only by DebugPress and cleared by every release and by opening the menu, so an old press
	/// cannot trigger the hidden button later.
	/// </summary>
	bool m_pressed = true;
	// Use this for initialization
	void Start ()
	{
	}
    /// <summary>
    /// Stored control values other than 1 or 2, such as 3 or 4 from the slide and tiltEx handlers,
    /// leave both control boxes unchecked. Only the tutorial pair also gets its current isChecked
    /// state set.
    /// </summary>
    void InitOption()
	{
		int optionSound = GlobalStorage.m_optionSound;
		if(optionSound == 1)
		{
			m_soundOn.startsChecked = true;
			m_soundOff.startsChecked = false;
		}
		else
		{
			m_soundOn.startsChecked = false;
			m_soundOff.startsChecked = true;
		}
		
		int optionControl = GlobalStorage.m_optionControl;
		if(optionControl == 1)
		{
			m_controlButton.startsChecked = true;
			m_controlTilt.startsChecked = false;
		}
		else if(optionControl == 2)
		{
			m_controlButton.startsChecked = false;
			m_controlTilt.startsChecked = true;
		}
		else
		{
			m_controlButton.startsChecked = false;
			m_controlTilt.startsChecked = false;
		}
		
		int optionVibe = GlobalStorage.m_optionVibe;
		if(optionVibe == 1)
		{
			m_vibeOn.startsChecked = true;
			m_vibeOff.startsChecked = false;
		}
		else
		{
			m_vibeOn.startsChecked = false;
			m_vibeOff.startsChecked = true;
		}
		
		int tutorialON = GlobalStorage.m_tutorialON;
		if(tutorialON == 1)
		{
			m_TutorialOn.startsChecked = true;
			m_TutorialOff.startsChecked = false;
			m_TutorialOn.isChecked = true;
			m_TutorialOff.isChecked = false;
		}
		else
		{
			m_TutorialOn.startsChecked = false;
			m_TutorialOff.startsChecked = true;
			m_TutorialOn.isChecked = false;
			m_TutorialOff.isChecked = true;
		}
	}
	public void ResetPosition()
	{
		// Resets the first draggable panel found under panelOption, and does nothing if there is
		// none.
		UIDraggablePanel component = panelOption.GetComponentInChildren<UIDraggablePanel>();
		if(component != null)
		{
			component.ResetPosition();
		}
	}
	
	void ShowOptionButtons(bool b)
	{
	}
	void ShowOptionButtonsForced()
	{
		ShowOptionButtons(true);
	}
	void OpenOptionMenu()
	{
		m_pressed = false;
		m_pressedTime = Time.time;
		
		ShowOptionButtons(false);
		// Invoke calls the method by its name string, so renaming ShowOptionButtonsForced breaks
		// this one-second delayed call.
		Invoke("ShowOptionButtonsForced", 1f);
	}
	void CloseOptionMenu()
	{
		ShowOptionButtons(false);
	}
	void SoundOn()
	{
		GlobalStorage.m_optionSound = 1;
		PlayerPrefsEx.SetInt("OptionSound", 1);
		PlayerPrefsEx.Save();
		
		AudioListener.pause = false;
		AudioListener.volume = 1f;
	}
	void SoundOff()
	{
		GlobalStorage.m_optionSound = 0;
		PlayerPrefsEx.SetInt("OptionSound", 0);
		PlayerPrefsEx.Save();
		
		// Pauses the global listener and also sets its volume to zero.
		AudioListener.pause = true;
		AudioListener.volume = 0f;
	}
	/// <summary>
	/// Control codes are 1 for button, 2 for tilt, 3 for slide and 4 for tiltEx.
	/// </summary>
	void ControlButton()
	{
		GlobalStorage.m_optionControl = 1;
		PlayerPrefsEx.SetInt("OptionControl", 1);
		PlayerPrefsEx.Save();
	}
	void ControlTilt()
	{
		GlobalStorage.m_optionControl = 2;
		PlayerPrefsEx.SetInt("OptionControl", 2);
		PlayerPrefsEx.Save();
	}
	void ControlSlide()
	{
		GlobalStorage.m_optionControl = 3;
		PlayerPrefsEx.SetInt("OptionControl", 3);
		PlayerPrefsEx.Save();
	}
	void ControlTiltEx()
	{
		GlobalStorage.m_optionControl = 4;
		PlayerPrefsEx.SetInt("OptionControl", 4);
		PlayerPrefsEx.Save();
	}
	void VibeOn()
	{
		GlobalStorage.m_optionVibe = 1;
		PlayerPrefsEx.SetInt("OptionVibe", 1);
		PlayerPrefsEx.Save();
	}
	void VibeOff()
	{
		GlobalStorage.m_optionVibe = 0;
		PlayerPrefsEx.SetInt("OptionVibe", 0);
		PlayerPrefsEx.Save();
		
		DebugRelease();
	}
	void TutorialOn()
	{
		GlobalStorage.m_tutorialON = 1;
		PlayerPrefsEx.SetInt("Tutorial", 1);
		PlayerPrefsEx.Save();
		
		// Refreshes the start button label so it matches the new tutorial setting.
		GlobalData.m_player.m_uiManager.RefreshStartButtonLabel();
	}
	
	void TutorialOff()
	{
		GlobalStorage.m_tutorialON = 0;
		PlayerPrefsEx.SetInt("Tutorial", 0);
		PlayerPrefsEx.Save();

		GlobalData.m_player.m_uiManager.RefreshStartButtonLabel();
	}
	
	void DebugPress()
	{
		Debug.Log(" ***** DebugPress() *****");
		m_pressed = true;
		m_pressedTime = Time.time;
	}
	
	void DebugRelease()
	{
		Debug.Log(" ***** DebugRelease() *****");
		if(m_pressed == true)
		{
			// For example, a press at 10.0 and a release at 16.0 give 6 > 5, which shows the
			// button. A second release does nothing, because the flag is cleared below.
			if(Time.time - m_pressedTime > 5f)
			{
				GlobalData.m_player.m_uiManager.ShowHiddenButton();
			}
		}
		
		m_pressed = false;
	}
}
