/*
 * Drives the in-game HUD: it turns the shared GlobalData and GlobalStorage values into digit
 * sprites, sliders and labels, and it shows timed messages, tutorial hints and the pre-run booster
 * panel. Many steps are chained by name through MonoBehaviour.Invoke, so a method often shows
 * something and schedules its own close. The private Down/Up handlers pass button presses into the
 * GlobalInput flags. Purchases and item use go through GlobalStorage, and hand off to the player's
 * UI manager when a purchase fails.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class UIGameHUD : MonoBehaviour {
	public UIImageButton	m_left;
	public UIImageButton	m_right;
	public UIImageButton 	m_jump;
	public UIImageButton 	m_slide;
	
	public GameObject[]		m_score;
	public GameObject[]		m_star;
	public GameObject[]		m_life;
	
	public UISprite[]		m_extreme;
	
	public GameObject[]		m_time;
	public UISlider			m_bossHP;
	
	public UISprite			m_multiNum;
	public UISlider			m_multiBar;
	public UIAnchor			m_multiAnchor;
	
	public UISlider			m_marker;
	public UILabel			m_distance;
	
	public GameObject		m_tutorial;
	public UILabel			m_tutorialText;
	
	public GameObject		m_tutorialLabel;	
	
	public GameObject		m_tutorialEndPopup;
		
	public GameObject		m_x2;
	public GameObject		m_fly;
	public GameObject		m_fire;
	public GameObject		m_invincible;
	
	public GameObject		m_glassesIcon;
	public GameObject		m_helmetIcon;
	public GameObject		m_maskIcon;
	public UILabel			m_helmetCount;
	public UILabel			m_maskCount;
	public UILabel			m_glassesCount;
	
	public GameObject		m_lifeBonus;
	public GameObject		m_hiScore;
	
	public bool				m_showBooster = false;
	public GameObject		m_boosterItems;
	
	public UIImageButton 	m_extraLife;
	public UIImageButton 	m_head500;
	public UIImageButton 	m_head1000;
	public UILabel			m_warpCount;
	public UILabel 			m_head500Count;
	public UILabel 			m_head1000Count;
	
	public UISprite			m_warpButton;
	public UILabel			m_warpDist;
	
	public UISprite			m_tutLeft;
	public UISprite			m_tutRight;
	public UISprite			m_tutJump;
	public UISprite			m_tutSlide;
	public UISprite			m_tutTilt;
	public UISprite			m_tutTiltJump;
	public UISprite			m_tutTiltSlide;
	
	public GameObject		m_tutSwipeLeft;
	public GameObject		m_tutSwipeRight;
	public GameObject		m_tutSwipeJump;
	public GameObject		m_tutSwipeSlide;
	
	public UILabel			m_gameMessage;
	public UILabel			m_subMessage;
	public GameObject[]		m_bonusIcons;
	public GameObject		m_safeZone;
	public GameObject		m_tutCollision;
	                     
	public string[]			m_bossMsg;
	
	private int				m_distanceBegin;
	private int				m_distanceEnd;

	/// <summary>
	/// Keeps the high-score notice to one showing per run. It is cleared only in OpenStartItems.
	/// </summary>
	private bool			m_hiScoreSuccess = false;
	/// <summary>
	/// Position in m_bossMsg for the self-rescheduling OpenTutorialBossTip chain.
	/// </summary>
	private int				m_bossMsgIndex = 0;

	// Use this for initialization
	void Start () {
		SetActiveSpecialMove(false);
		NGUITools.SetActive(m_lifeBonus, false);
		NGUITools.SetActive(m_hiScore, false);
		DisableTutorialSprites();
	}
	
	public void EnableTutorialCollision(bool b)
	{
		// Uses SetActiveRecursively so child objects follow the root's state.
		m_tutCollision.SetActiveRecursively(b);
	}
	
	public void DisableTutorialSprites()
	{
		NGUITools.SetActive(m_tutLeft.gameObject,	false);
		NGUITools.SetActive(m_tutRight.gameObject,	false);
		NGUITools.SetActive(m_tutJump.gameObject,	false);
		NGUITools.SetActive(m_tutSlide.gameObject,	false);
		NGUITools.SetActive(m_tutTilt.gameObject,	false);
		NGUITools.SetActive(m_tutTiltJump.gameObject,	false);
		NGUITools.SetActive(m_tutTiltSlide.gameObject,	false);
		NGUITools.SetActive(m_tutSwipeLeft.gameObject,	false);
		NGUITools.SetActive(m_tutSwipeRight.gameObject,	false);
		NGUITools.SetActive(m_tutSwipeJump.gameObject,	false);
		NGUITools.SetActive(m_tutSwipeSlide.gameObject,	false);
		// The shared game message is hidden here too, so the delayed call from OpenTutorialTip
		// clears both the hint and its text.
		NGUITools.SetActive(m_gameMessage.gameObject,	false);
		
		m_safeZone.SetActiveRecursively(false);
	}
	
	public void OpenTutorialTip(int index, string msg)
	{
		OpenGameMessage(msg);
		// Indices 0, 3 and 4 show the movement hint, 1 and 7 the jump hint, and 2, 5 and 6 the
		// slide hint. Any other index shows only the message.
		if(index == 0) SetActiveTutorialMovement(true);
		else if(index == 1) SetActiveTutorialJump(true);
		else if(index == 2) SetActiveTutorialSlide(true);
		else if(index == 3) SetActiveTutorialMovement(true);
		else if(index == 4) SetActiveTutorialMovement(true);
		else if(index == 5) SetActiveTutorialSlide(true);
		else if(index == 6) SetActiveTutorialSlide(true);
		else if(index == 7) SetActiveTutorialJump(true);
		
		// The hint lasts longer at low speed. For example, at GlobalData.m_speed 10 the delay is
		// 70 / 10 = 7 s, and at 35 it is 2 s.
		float delay = 70.0f / GlobalData.m_speed;
		Invoke("DisableTutorialSprites", delay);
	}
	
	void ShowAdditionalTip()
	{
		OpenGameMessage("Double Jump reduces\nMultiplier Meter.");
		Invoke("HideAdditionalTip", 3.0f);
	}
	
	void HideAdditionalTip()
	{
		OpenGameMessage(string.Empty);
	}
	
	public void ResetBossMsgIndex()
	{
		m_bossMsgIndex = 0;
	}
	
	public void OpenTutorialBossTip()
	{
		// Ends the chain once every entry has been shown. ResetBossMsgIndex starts it again from
		// the first entry.
		if(m_bossMsgIndex >= m_bossMsg.Length) return;
		
		float time = 4.0f;
		// Entry 3 turns the safe-zone marker on and entry 5 turns it off, so the marker is visible
		// while entries 3 and 4 are shown.
		if(m_bossMsgIndex == 3) SetActiveTutorialSafeZone(true);
		if(m_bossMsgIndex == 5) SetActiveTutorialSafeZone(false);
		
		// An empty entry acts as a 2 s pause instead of a 4 s message.
		if(m_bossMsg[m_bossMsgIndex] == string.Empty)
		{
			time = 2.0f;
		}
		OpenGameMessage(m_bossMsg[m_bossMsgIndex]);
		
		m_bossMsgIndex++;
		
		// Calls itself again, so one call plays the whole list with 4 s or 2 s between entries.
		Invoke("OpenTutorialBossTip", time);
	}
	
	public void SetActiveTutorialSafeZone(bool b)
	{
		m_safeZone.SetActiveRecursively(b);
	}

	public void OpenGameMessage(string msg)
	{
		// The parent is activated too, so the label shows even when its container was turned off.
		m_gameMessage.transform.parent.gameObject.active = true;
		NGUITools.SetActive(m_gameMessage.gameObject, true);
		m_gameMessage.text = msg;
	}
	
	public void CloseGameMessage()
	{
		NGUITools.SetActive(m_gameMessage.gameObject, false);
		m_gameMessage.text = string.Empty;
		// Bonus icons belong to the notification area, so closing either message hides all of
		// them.
		for(int i=0; i<m_bonusIcons.Length; ++i)
		{
			NGUITools.SetActive(m_bonusIcons[i], false);
		}
	}
	
	/// <summary>
	/// Any earlier pending CloseGameMessage still fires at its own time, and that can cut this
	/// message short.
	/// </summary>
	public void OpenNotification(string msg, float time=1.5f)
	{
		OpenGameMessage(msg);
		Invoke("CloseGameMessage", time);
	}
	
	public void OpenSubMessage(string msg)
	{
		m_subMessage.transform.parent.gameObject.active = true;
		NGUITools.SetActive(m_subMessage.gameObject, true);
		m_subMessage.text = msg;
	}
	
	public void CloseSubMessage()
	{
		NGUITools.SetActive(m_subMessage.gameObject, false);
		m_subMessage.text = string.Empty;
		for(int i=0; i<m_bonusIcons.Length; ++i)
		{
			NGUITools.SetActive(m_bonusIcons[i], false);
		}
	}
	
	public void OpenSubNotification(string msg, float time=1.5f, int iconIndex=-1)
	{
		OpenSubMessage(msg);
		// An index of -1, or one past the end of m_bonusIcons, shows the text with no icon.
		if(iconIndex >= 0 && iconIndex < m_bonusIcons.Length)
		{
			NGUITools.SetActive(m_bonusIcons[iconIndex], true);
		}
		Invoke("CloseSubMessage", time);
	}
	
	public void SetActiveTutorialMovement( bool b )
	{
		// GlobalStorage.m_optionControl picks the hint set: 1 touch buttons, 2 tilt, 3 swipe. Any
		// other value shows nothing.
		if(GlobalStorage.m_optionControl == 1 /*ETouch*/) {
			m_tutLeft.transform.parent.gameObject.active = b;
			NGUITools.SetActive(m_tutLeft.gameObject, b);
		} else if(GlobalStorage.m_optionControl == 2 /*EAccel*/) {
			m_tutTilt.transform.parent.gameObject.active = b;
			NGUITools.SetActive(m_tutTilt.gameObject, b);
		} else if(GlobalStorage.m_optionControl == 3 /*ESwipe*/) {
			m_tutSwipeLeft.transform.parent.gameObject.active = b;
			NGUITools.SetActive(m_tutSwipeLeft.gameObject, b);
		}
		
		// The right-side hint comes on 0.25 s later whatever b is. Only DisableTutorialSprites
		// hides it again.
		Invoke("SetActiveTutorialMovementEx", 0.25f);
	}
	
	public void SetActiveTutorialMovementEx()
	{
		// Tilt has no separate right-side hint, so value 2 does nothing here.
		if(GlobalStorage.m_optionControl == 1 /*ETouch*/) {
			m_tutRight.transform.parent.gameObject.active = true;
			NGUITools.SetActive(m_tutRight.gameObject, true);
		} else if(GlobalStorage.m_optionControl == 3 /*ESwipe*/) {
			m_tutSwipeRight.transform.parent.gameObject.active = true;
			NGUITools.SetActive(m_tutSwipeRight.gameObject, true);
		}
	}
	
	public void SetActiveTutorialJump( bool b )
	{
		if(GlobalStorage.m_optionControl == 1) {
			m_tutJump.transform.parent.gameObject.active = b;
			NGUITools.SetActive(m_tutJump.gameObject, b);
		} else if(GlobalStorage.m_optionControl == 2 /*EAccel*/) {
			m_tutTiltJump.transform.parent.gameObject.active = b;
			NGUITools.SetActive(m_tutTiltJump.gameObject, b);
		} else if(GlobalStorage.m_optionControl == 3 /*ESwipe*/) {
			m_tutSwipeJump.transform.parent.gameObject.active = b;
			NGUITools.SetActive(m_tutSwipeJump.gameObject, b);
		}
	}
	
	public void SetActiveTutorialSlide( bool b )
	{
		if(GlobalStorage.m_optionControl == 1) {
			m_tutSlide.transform.parent.gameObject.active = b;
			NGUITools.SetActive(m_tutSlide.gameObject, b);
		} else if(GlobalStorage.m_optionControl == 2 /*EAccel*/) {
			m_tutTiltSlide.transform.parent.gameObject.active = b;
			NGUITools.SetActive(m_tutTiltSlide.gameObject, b);
		} else if(GlobalStorage.m_optionControl == 3 /*ESwipe*/) {
			m_tutSwipeSlide.transform.parent.gameObject.active = b;
			NGUITools.SetActive(m_tutSwipeSlide.gameObject, b);
		}
	}
	
	public void SetActiveTutorialMultiplier()
	{
		// Centres the multiplier widget for 3 s to draw attention to it, then moves it back to the
		// left edge.
		m_multiAnchor.side = UIAnchor.Side.Center;
		Invoke("SetActiveTutorialMultiplierEnd", 3.0f);
	}
	
	void SetActiveTutorialMultiplierEnd()
	{
		m_multiAnchor.side = UIAnchor.Side.Left;
	}
	
	public void OpenStartItems()
	{
		// Cleared before the stage check, so every run, challenge or not, can show the high-score
		// notice again.
		m_hiScoreSuccess = false;
		
		// The booster panel appears only in challenge stages.
		if(GlobalStage.m_stageState != EStageState.E_CHALLENGE) return;
		GlobalData.m_buyType = BuyType.E_BOOSTER;
		
		m_showBooster = true;
		NGUITools.SetActive(m_boosterItems, true);
		
		// When the player owns warps the count is shown. Otherwise the label shows the price with
		// a prefix glyph, and head starts below follow the same pattern.
		if(GlobalStorage.m_itemWarp > 0){
			m_warpCount.text = GlobalStorage.m_itemWarp.ToString();
		} else {
			m_warpCount.text = "%"+GlobalStorage.m_priceWarp.ToString();
		}
		
		// Warp needs a stored distance of at least 1000 m. Below that the button is dimmed to half
		// alpha, and UseItemWarp refuses with the same threshold.
		if(GlobalStorage.m_warpDistance < 1000) {
			m_warpButton.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			m_warpDist.text = "< 1000m";
		} else {
			m_warpButton.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			m_warpDist.text = GlobalStorage.m_warpDistance.ToString()+"m";
		}
		
		if(GlobalStorage.m_itemHead500 > 0) {
			m_head500Count.text = GlobalStorage.m_itemHead500.ToString();
		} else {
			m_head500Count.text = "@"+GlobalStorage.m_priceHead500.ToString();
		}
		if(GlobalStorage.m_itemHead1000 > 0) {
			m_head1000Count.text = GlobalStorage.m_itemHead1000.ToString();
		} else {
			m_head1000Count.text = "@"+GlobalStorage.m_priceHead1000.ToString();
		}
		
		// The panel closes itself after 3 s if nothing is chosen.
		Invoke("CloseStartItems", 3.0f);
	}
	
	public void CloseStartItems()
	{
		NGUITools.SetActive(m_boosterItems, false);
		m_showBooster = false;
	}
	
	void MoveLeftDown()
	{
		Debug.Log("* MoveLeft down");
		// The Down/Up pairs hold the shared GlobalInput flag true for as long as the button is
		// pressed.
		GlobalInput.m_leftButton = true;
	}
	
	void MoveLeftUp()
	{
		Debug.Log("* MoveLeft up");
		GlobalInput.m_leftButton = false;
	}
	
	void MoveRightDown()
	{
		Debug.Log("* MoveRight down");
		GlobalInput.m_rightButton = true;
	}
	
	void MoveRightUp()
	{
		Debug.Log("* MoveRight up");
		GlobalInput.m_rightButton = false;
	}
	
	void JumpDown()
	{
		Debug.Log("* Jump down");
		GlobalInput.m_jumpButton = true;
	}
	void JumpUp()
	{
		Debug.Log("* Jump up");
		GlobalInput.m_jumpButton = false;
	}
	
	void SlideDown()
	{
		Debug.Log("* Slide ");
		GlobalInput.m_slideButton = true;
	}

	void SlideUp()
	{
		Debug.Log("* Slide ");
		GlobalInput.m_slideButton = false;
	}
	
	public void SetActiveScore( bool b )
	{
		for(int i=0; i<m_score.Length; ++i)
		{
			UISprite uiSprite = m_score[i].GetComponent<UISprite>();
			uiSprite.enabled = b;
		}
	}
	
	public void UpdateScore()
	{
		// update score
		int totalScore = (int)GlobalData.m_totalScore;
		// Digit count of the score. Sprites at this index or beyond are hidden, so no leading
		// zeros appear.
		int len = totalScore.ToString().Length;
		for(int i=0; i<m_score.Length; ++i)
		{
			// Digits are written least significant first: m_score[0] is the ones digit. For
			// example, 305 sets slots 0, 1 and 2 to 5, 0 and 3 and hides the rest. A score of 0
			// shows a single "0".
			int remain = totalScore%10;
			UISprite uiSprite = m_score[i].GetComponent<UISprite>();
			if(i >= len) {
				uiSprite.enabled = false;
			} else {
				uiSprite.enabled = true;
			}
			
			uiSprite.spriteName = "Score_" + remain.ToString();
			totalScore = totalScore/10;
		}
		
		// Needs a stored high score above 0, so a first run with no record never shows the notice.
		if( !m_hiScoreSuccess && GlobalData.m_totalScore > GlobalStorage.m_highScore && GlobalStorage.m_highScore > 0 )
		{
			m_hiScoreSuccess = true;
			StartHiScore();
		}
	}

	public void UpdateStar()
	{
		// update star
		int starCount = GlobalData.m_starCount;
		// Same least-significant-first digit layout as UpdateScore.
		int len = starCount.ToString().Length;
		for(int i=0; i<m_star.Length; ++i)
		{
			int remain = starCount%10;
			UISprite uiSprite = m_star[i].GetComponent<UISprite>();
			if(i >= len) {
				uiSprite.enabled = false;
			} else {
				uiSprite.enabled = true;
			}
			
			uiSprite.spriteName = "Score_" + remain.ToString();
			starCount = starCount/10;
		}
	}
	
	public void UpdateLife()
	{
		int lives = GlobalData.m_lives;
		// Same digit layout as UpdateScore, applied to the life count.
		int len = lives.ToString().Length;
		for(int i=0; i<m_life.Length; ++i)
		{
			int remain = lives%10;
			UISprite uiSprite = m_life[i].GetComponent<UISprite>();
			if(i >= len) {
				uiSprite.enabled = false;
			} else {
				uiSprite.enabled = true;
			}
			
			uiSprite.spriteName = "Score_" + remain.ToString();
			lives = lives/10;
		}
	}

	
	public void SetVisibleTimer( bool b )
	{
		for(int i=0; i<m_time.Length; ++i)
		{
			UISprite uiSprite = m_time[i].GetComponent<UISprite>();
			if(b) uiSprite.enabled = true;
			else uiSprite.enabled = false;
		}
		NGUITools.SetActive(m_bossHP.gameObject, b);
	}
	
	public void UpdateTimer(float time)
	{
		// Keeps two decimal places as an integer. Slot 2 is the decimal point, so digits go to
		// slots 0, 1, 3 and 4.
		int timex = (int)(time * 100);
		// The +1 counts the point slot. For example, 12.34 gives 1234 and len 5, so slots 0, 1, 3
		// and 4 show 4, 3, 2 and 1. With 1.5 the value is 150 and len 4, so slot 4 is hidden.
		int len = timex.ToString().Length + 1; // add for '.'
		for(int i=0; i<5; ++i) // remove '.'
		{
			// Skips the point without dividing, so the next digit goes to slot 3.
			if(i==2) continue;
			int remain = timex%10;
			UISprite uiSprite = m_time[i].GetComponent<UISprite>();
			if(i >= len) {
				uiSprite.enabled = false;
			} else {
				uiSprite.enabled = true;
			}
			
			uiSprite.spriteName = "Score_" + remain.ToString();
			timex = timex/10;
		}
		
		// Boss health as a 0–1 fraction of m_fullLife.
		m_bossHP.sliderValue = (float)GlobalData.m_currentBoss.m_life/(float)GlobalData.m_currentBoss.m_fullLife;
	}
	
	public void UpdateMultiplier(int multi)
	{
		m_multiNum.spriteName = "multiplier_" + multi.ToString();
	}
	
	public void UpdateMultiplierBar(float percent)
	{
		m_multiBar.sliderValue = percent;
	}
	
	public void SetDistanceRange(int begin, int end)
	{
		m_distanceBegin = begin;
		m_distanceEnd = end;
	}
	
	public void UpdateDistance()
	{
		// SetDistanceRange must be called first to set the segment bounds.
		float total = m_distanceEnd - m_distanceBegin;
		float dist = GlobalData.m_distance - m_distanceBegin;
		float percent = dist/total;
		
		// Maps progress onto 0.1–0.9 of the bar, and only the top is clamped. For example, with
		// range 0–1000 at 500 m the value is 0.5×0.8+0.1 = 0.5. At 1200 m it is 1.06, which
		// becomes 0.9.
		percent = percent*0.8f + 0.1f;
		if(percent > 0.9f) percent = 0.9f;
		
		m_marker.sliderValue = percent;
		m_distance.text = ((int)GlobalData.m_distance).ToString()+"m";
	}
	
	public void UpdateExtreme(int spelling)
	{
		// Each collected slot replaces the matching character of the seven-character
		// GlobalData.m_extreme, which ResetExtreme sets up, with its letter and lights that
		// sprite. Slots 0, 4 and 6 all take "E". Other values change nothing.
		if(spelling == 0) {
			GlobalData.m_extreme = GlobalData.m_extreme.Remove(0, 1);
			GlobalData.m_extreme = GlobalData.m_extreme.Insert(0, "E");
			
			m_extreme[0].enabled = true;
		} else if(spelling == 4) {
			GlobalData.m_extreme = GlobalData.m_extreme.Remove(4, 1);
			GlobalData.m_extreme = GlobalData.m_extreme.Insert(4, "E");
			
			m_extreme[4].enabled = true;
		} else if(spelling == 6) {
			GlobalData.m_extreme = GlobalData.m_extreme.Remove(6, 1);
			GlobalData.m_extreme = GlobalData.m_extreme.Insert(6, "E");
			
			m_extreme[6].enabled = true;
		} else if(spelling == 1) {
			GlobalData.m_extreme = GlobalData.m_extreme.Remove(1, 1);
			GlobalData.m_extreme = GlobalData.m_extreme.Insert(1, "X");
			
			m_extreme[1].enabled = true;
		} else if(spelling == 2) {
			GlobalData.m_extreme = GlobalData.m_extreme.Remove(2, 1);
			GlobalData.m_extreme = GlobalData.m_extreme.Insert(2, "T");
			
			m_extreme[2].enabled = true;
		} else if(spelling == 3) {
			GlobalData.m_extreme = GlobalData.m_extreme.Remove(3, 1);
			GlobalData.m_extreme = GlobalData.m_extreme.Insert(3, "R");
			
			m_extreme[3].enabled = true;
		} else if(spelling == 5) {
			GlobalData.m_extreme = GlobalData.m_extreme.Remove(5, 1);
			GlobalData.m_extreme = GlobalData.m_extreme.Insert(5, "M");
			
			m_extreme[5].enabled = true;
		}
		
	}
	
	public void ResetExtreme()
	{
		// Exactly seven letter sprites are assumed, matching the seven-character placeholder
		// string.
		for(int i=0; i<7; ++i) {
			m_extreme[i].enabled = false;
		}
		GlobalData.m_extreme = "_______";
	}
	
	public void TimeControl()
	{
		// Toggles half-speed. Any time scale other than 1 goes back to 1.
		if(Time.timeScale == 1.0f) {
			Time.timeScale = 0.5f;
		} else {
			Time.timeScale = 1.0f;
		}
	}
	
	public void StartTutorial()
	{
		// Defers the banner by 0.01 s through Invoke instead of showing it in the same call.
		Invoke("StartTutorialEx", 0.01f);
	}
	
	public void StartTutorialEx()
	{
		m_tutorialText.text = "TUTORIAL\nSTART !";
		NGUITools.SetActive(m_tutorial, true);
		m_tutorial.animation.Play("powerup_fire_appear");
		Invoke("StartTutorialClose", 1.8f);
	}
	
	void StartTutorialClose()
	{
		NGUITools.SetActive(m_tutorial, false);
	}
	
	public void StartTutorialCompleted()
	{
		m_tutorialText.text = "TUTORIAL\nCOMPLETED !";
		NGUITools.SetActive(m_tutorial, true);
		m_tutorial.animation.Play("powerup_fire_appear");
		// The banner closes at 1.8 s and the end popup opens at 2.5 s, so the popup appears after
		// the banner is gone.
		Invoke("StartTutorialClose", 1.8f);
		Invoke("OpenTutorialEndPopup", 2.5f);
	}
	
	public void StartX2()
	{
		NGUITools.SetActive(m_x2, true);
		m_x2.animation.Play("powerup_megasize_appear");
	}
	
	public void StartFly()
	{
		NGUITools.SetActive(m_fly, true);
		m_fly.animation.Play("powerup_fly_appear");
	}
	
	public void StartFire()
	{
		NGUITools.SetActive(m_fire, true);
		m_fire.animation.Play("powerup_fire_appear");
	}
	
	public void StartInvincible()
	{
		NGUITools.SetActive(m_invincible, true);
		m_invincible.animation.Play("powerup_invincible_appear");
	}
	
	public void SetActiveSpecialMove(bool b)
	{
		NGUITools.SetActive(m_x2, b);
		NGUITools.SetActive(m_fly, b);
		NGUITools.SetActive(m_fire, b);
		NGUITools.SetActive(m_invincible, b);
	}
	
	void InactiveSpecialMove()
	{
		NGUITools.SetActive(m_x2, false);
		NGUITools.SetActive(m_fly, false);
		NGUITools.SetActive(m_fire, false);
		NGUITools.SetActive(m_invincible, false);
	}
	
	public void SetItemIcons()
	{
		// Glasses show whenever the player is using them. Helmet and mask also need a stored count
		// above 0 as well as a player count above 0.
		if(GlobalData.m_player.IsUsingGlasses())
		{
			NGUITools.SetActive(m_glassesIcon, true);
			m_glassesCount.text = GlobalData.m_player.GetGlassesCount().ToString();
		} else {
			NGUITools.SetActive(m_glassesIcon, false);
			m_glassesCount.text = string.Empty;
		}
		
		if(GlobalStorage.m_itemHelmet > 0 && GlobalData.m_player.GetHelmetCount() > 0)
		{
			NGUITools.SetActive(m_helmetIcon, true);
			m_helmetCount.text = GlobalData.m_player.GetHelmetCount().ToString();
		} else {
			NGUITools.SetActive(m_helmetIcon, false);
			m_helmetCount.text = string.Empty;
		}
		
		if(GlobalStorage.m_itemMask > 0 && GlobalData.m_player.GetMaskCount() > 0)
		{
			NGUITools.SetActive(m_maskIcon, true);
			m_maskCount.text = GlobalData.m_player.GetMaskCount().ToString();
		} else {
			NGUITools.SetActive(m_maskIcon, false);
			m_maskCount.text = string.Empty;
		}
	}
	
	public void StartLifeBonus()
	{
		OpenSubNotification("Life Bonus !", 2.0f, 4);
	}
	
	public void StartItemBonus()
	{
		string t = "Boss Clear Bonus !";
		// Random.Range(0, 4000) with integers gives 0–3999, and integer division by 1000 gives a
		// type from 0 to 3. For example, 2750 gives 2, the mask bonus.
		int type = Mathf.FloorToInt( UnityEngine.Random.Range(0, 4000) / 1000 );
		if(type == 0) {
			t = "Glasses Bonus !";
			GlobalData.m_player.SetGlassesCount( GlobalData.m_player.GetGlassesCount() + 1);
			// Each branch raises both the in-run count and the stored total, then saves it right
			// away.
			GlobalStorage.m_itemGlasses ++;
			PlayerPrefsEx.SetInt("ItemGlasses", GlobalStorage.m_itemGlasses);
			PlayerPrefsEx.Save();
			
			SetItemIcons();
		}
		else if(type == 1) {
			t = "Helmet Bonus !";
			GlobalData.m_player.SetHelmetCount( GlobalData.m_player.GetHelmetCount() + 1);
			GlobalStorage.m_itemHelmet ++;
			PlayerPrefsEx.SetInt("ItemHelmet", GlobalStorage.m_itemHelmet);
			PlayerPrefsEx.Save();
			
			SetItemIcons();
		}
		else if(type == 2) {
			t = "Mask Bonus !";
			GlobalData.m_player.SetMaskCount( GlobalData.m_player.GetMaskCount() + 1);
			GlobalStorage.m_itemMask ++;
			PlayerPrefsEx.SetInt("ItemMask", GlobalStorage.m_itemMask);
			PlayerPrefsEx.Save();
			
			SetItemIcons();
		}
		else if(type == 3) {
			t = "HeadStart Bonus !";
			// A head-start bonus only adds to storage and has no in-run count, so no icon refresh
			// is needed.
			GlobalStorage.m_itemHead500 ++;
			PlayerPrefsEx.SetInt("ItemHead500", GlobalStorage.m_itemHead500);
			PlayerPrefsEx.Save();
		}
		
		// The type doubles as the bonus icon index, so m_bonusIcons[0..3] must line up with
		// glasses, helmet, mask and head start.
		OpenSubNotification(t, 2.0f, type);
	}
	
	public void StartStarBonus(int star)
	{
		OpenSubNotification("Star Bonus +"+star.ToString()+" !", 2.0f, 5);
	}
	
	public void StartMultiplierBonus(int mul)
	{
		OpenNotification("MULTI BONUS +"+mul.ToString()+" !");
	}
	
	public void StartHiScore()
	{
		OpenNotification("NEW HIGH SCORE !");
	}
	
	void UseItemExtraLife()
	{
		// Returns without touching anything if GlobalStorage.UseExtraLife reports failure.
		// Otherwise the button is hidden, so the item is offered once per showing.
		if(!GlobalStorage.UseExtraLife()) return;
		NGUITools.SetActive(m_extraLife.gameObject, false);
		
		GlobalData.m_lives ++;
		UpdateLife();
		
		OpenNotification("EXTRA LIFE ADDED");
	}
	
	void UseItemWarp()
	{
		if(GlobalStorage.m_warpDistance < 1000) return;
		
		// With no warp owned it first tries to buy one. If that fails, the panel closes and the
		// egg purchase screen opens instead.
		if(GlobalStorage.m_itemWarp == 0) {
			if(!GlobalStorage.BuyWarp()){
				CloseStartItems();
				GlobalData.m_buyType = BuyType.E_BOOSTER;
				GlobalData.m_player.m_uiManager.OpenDirectEggBuy();
				return;
			}
		}
		
		if(GlobalStorage.UseWarp()) {
			GlobalData.m_player.TimeWarpEffect();
			// Warp mode starts 1 s after the effect begins playing.
			Invoke("UseItemWarpEx", 1.0f);
		}
		
		CloseStartItems();
	}
	
	void UseItemWarpEx()
	{
		GlobalData.m_player.m_uiManager.StartWarpMode();
	}
	
	void UseItemHead500()
	{
		// Same buy-or-fail flow as warp, but a failed purchase opens the star purchase screen.
		if(GlobalStorage.m_itemHead500 == 0) {
			if(!GlobalStorage.BuyHead500()){
				CloseStartItems();
				GlobalData.m_player.m_uiManager.OpenDirectStarBuy();
				return;
			}
		}
		
		// Both head-start buttons are hidden, so only one head start can be taken.
		NGUITools.SetActive(m_head500.gameObject, false);
		NGUITools.SetActive(m_head1000.gameObject, false);
		// StartHead runs before UseHead500 consumes the item, including an item just bought.
		GlobalData.m_player.StartHead(500);
		
		GlobalStorage.UseHead500();
		OpenNotification("START FROM 500m");
		CloseStartItems();
	}
	
	void UseItemHead1000()
	{
		if(GlobalStorage.m_itemHead1000 == 0) {
			if(!GlobalStorage.BuyHead1000()){
				CloseStartItems();
				GlobalData.m_player.m_uiManager.OpenDirectStarBuy();
				return;
			}
		}
		
		// Mirrors UseItemHead500 with the 1000 m start.
		NGUITools.SetActive(m_head500.gameObject, false);
		NGUITools.SetActive(m_head1000.gameObject, false);
		GlobalData.m_player.StartHead(1000);
		
		GlobalStorage.UseHead1000();
		OpenNotification("START FROM 1,000m");
		CloseStartItems();
	}
	
	public void OpenTutorialEndPopup()
	{
		NGUITools.SetActive(m_tutorialEndPopup, true);
	}
	
	public void CloseTutorialEndPopup()
	{
		NGUITools.SetActive(m_tutorialEndPopup, false);
	}
}
