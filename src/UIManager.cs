/*
 * Drives the game's whole screen flow. It decides which NGUI panels are visible and which music
 * plays. It manages the hand-off between main menu, shop, loading, play, pause, revive, game-over
 * and game-clear screens, reading and writing the shared GlobalData, GlobalStorage and GlobalStage
 * state. Start hides every panel and begins an update check, which leads into a chain of
 * asynchronous Facebook calls (session, profile, scores, gift requests, name lookups, pictures)
 * that each end in FacebookCheckDone. Many steps are reached by method name, through NGUI button
 * messages, Invoke with a delay, or BroadcastMessage to this object and its children, so renaming
 * a method can silently break a flow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Prime31;

public class UIManager : MonoBehaviour {
	public float m_version;
	public UILabel m_versionLabel;
	public AudioSource m_soundMainMenu;
	public AudioSource[] m_soundGamePlay;
	public AudioSource m_soundGameClear;
	public AudioSource m_soundGameOver;
	public AudioSource m_soundPowerUp;
	public AudioSource m_soundPowerDown;
	public AudioSource m_soundBoxOpen;
	public AudioSource m_soundBoxStart;
	public AudioSource m_soundBoxStop;

	/// <summary>
	/// Shared by all instances for the life of the process; values 0 to 3 choose which like request
	/// FacebookPostLike sends, and once it passes 3 further calls do nothing.
	/// </summary>
	private static int like = 0;

	public GameObject m_gamemode;
	public GameObject m_mainmenu;
	public GameObject m_background;
	public UILabel m_mainmenu_star;
	public UILabel m_mainmenu_egg;
	public GameObject m_option;
	public GameObject m_shop;
	public GameObject m_how;
	public GameObject m_facebookLoadingScreen;
	public GameObject m_control;

	public GameObject m_loading;

	public GameObject m_popUp;
	public GameObject m_popUpYes;
	public GameObject m_popUpNo;
	public GameObject m_popUpOK;
	public UILabel m_popUpTitle;
	public UILabel m_popUpMessage;
	public GameObject m_rankingPanel;
	public GameObject m_msgBoxPanel;
	public GameObject m_statPanel;
	public GameObject m_fbLoginButton;
	public GameObject m_fbLoginLabel;
	public UILabel m_msgCount;

	public UILabel m_stat_hiScore;
	public UILabel m_stat_longestRun;
	public UILabel m_stat_mostStars;
	public UILabel m_stat_totalPlay;
	public UILabel m_stat_totalDistance;
	public UILabel m_stat_totalStars;
	public UILabel m_stat_totalBossClear;

	public UILabel m_gameCenter_Achievements;

	public GameObject m_game_move;
	public GameObject m_game_jump;
	public GameObject m_game_slidemove;
	public GameObject m_game_slidejump;
	public GameObject m_game_bottom;
	public GameObject m_game_left;
	public GameObject m_game_topLeft;
	public GameObject m_game_topRight;

	public GameObject m_gameOver;
	public UILabel m_gameOver_score;
	public UILabel m_gameOver_distance;
	public UILabel m_gameOver_star;
	public UILabel m_gameOver_hiScore;
	public UILabel m_gameOver_maxDistance;

	public GameObject m_gameClear;
	public UILabel m_gameClear_score;
	public UILabel m_gameClear_distance;
	public UILabel m_gameClear_star;
	public UILabel m_gameClear_hiScore;
	public UILabel m_gameClear_maxDistance;

	public UISprite[] m_tagHighScore;
	public UISprite[] m_tagLongDistance;
	public UISprite[] m_tagMostStars;
	public UILabel[] m_newAchievement;
	public UILabel[] m_newAchievementTitle;
	public UISprite[] m_newAchievementTag;

	public GameObject m_pause;

	/// <summary>
	/// Record flags for the finished run, set outside this class; SetGameOverNewTag turns them into
	/// NEW tags, and FacebookRankingChange runs only when m_isHighScore is true.
	/// </summary>
	public bool m_isHighScore = false;
	public bool m_isLongDistance = false;
	public bool m_isMostStars = false;

	public GameObject m_rankChange;
	public Rank m_rankFriend;
	public Rank m_rankMe;

	public GameObject m_rebirth;
	public UILabel m_rebirthEgg;
	public UILabel m_rebirthEggCount;

	public GameObject m_directEggBuy;
	public GameObject m_directStarBuy;

	public GameObject m_startWindow;
	public UILabel m_startButtonLabel;

	public CameraWork m_camera;

	public UILabel m_facebookMsg;
	public UILabel m_loadingTip;
	public string[] m_tips;


public GameObject m_fbHighScorePostButton;

public Texture2D m_twitterPic;





	/// <summary>
	/// True when the next challenge run should start from the saved warp checkpoint instead of from
	/// zero; set by LoadGameWarp and StartWarpMode, cleared by LoadGame and every retry path.
	/// </summary>
	public bool			m_warpMode = false;

	/// <summary>
	/// Gameplay track picked at random when a run starts; it stays assigned after being stopped so
	/// retry and resume can replay the same track, and it is null until the first run, which is why
	/// every use checks for null.
	/// </summary>
	AudioSource m_currentBGM;
	/// <summary>
	/// While true, neither the menu music nor a gameplay track is started.
	/// </summary>
	bool m_muteBGM = false;


	/// <summary>
	/// Caps the frame rate at 30 and keeps the screen awake. It hides every panel except the main
	/// menu and removes the object tagged nowloading if one exists.
	/// </summary>
	void Start () {
		Application.targetFrameRate = 30;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;


m_versionLabel.text = "Ver. "+m_version.ToString();
		SetActiveMainMenu(true);
		NGUITools.SetActive(m_gamemode,false);

		SetActiveControl(false);
		SetActiveOption(false);
		SetActiveShop(false);
		SetActiveStat(false);

		SetActiveGameHUDControl(false);
		SetActiveGameOver(false);
		SetActiveGameClear(false);
		SetActivePause(false);

		SetActiveRankingChange(false);

		GameObject preload = GameObject.FindGameObjectWithTag("nowloading");
		if (preload != null) {
			GameObject.Destroy(preload);
		}


		// Starts the network chain; the Facebook loading screen shown there stays up until
		// FacebookCheckDone or the update popup hides it.
		CheckUpdate();

	}
	/// <summary>
	/// Escape (the Android back key) pauses a running game, leaves the shop, or otherwise asks to
	/// quit; if the game is playing but already paused it does nothing. UpdateRebirth runs every
	/// frame but returns at once unless the revive panel is open.
	/// </summary>
	void Update() {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			if (GlobalData.m_isPlaying) {
				if (!GlobalData.m_player.GetPause()) {
					Pause();
				}
			} else {
				if (m_inShop) {
					CloseShopMenu();
				} else {
					ShowPopUpMsgBox(true, "QUIT", "Would you like to quit?", "QuitYes", "QuitNo", string.Empty);
				}
			}
		}


		UpdateRebirth();
	}

	void QuitYes() {
		Application.Quit();
	}
	void QuitNo() {
		ShowPopUpMsgBox(false, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
	}

	/// <summary>
	/// One popup serves every dialog. A button is shown only when its function name is non-empty,
	/// and that name goes into the button's UIButtonMessage so a tap sends a message by that name,
	/// such as QuitYes. Pass string.Empty rather than null for an unused button, since Length is
	/// read. Title and message are written even when hiding, while button names are set only when
	/// showing.
	/// </summary>
	public void ShowPopUpMsgBox(bool show, string title, string message, string yesFunc, string noFunc, string okFunc) {
		NGUITools.SetActive(m_popUp, show);
		m_popUpTitle.text = title;
		m_popUpMessage.text = message;

		if (show) {
			UIButtonMessage btn;
			if (yesFunc.Length > 0) {
				NGUITools.SetActive(m_popUpYes, true);
				btn = m_popUpYes.GetComponentInChildren<UIButtonMessage>();
				btn.functionName = yesFunc;
			} else {
				NGUITools.SetActive(m_popUpYes, false);
			}
			if (noFunc.Length > 0) {
				NGUITools.SetActive(m_popUpNo, true);
				btn = m_popUpNo.GetComponentInChildren<UIButtonMessage>();
				btn.functionName = noFunc;
			} else {
				NGUITools.SetActive(m_popUpNo, false);
			}
			if (okFunc.Length > 0) {
				NGUITools.SetActive(m_popUpOK, true);
				btn = m_popUpOK.GetComponentInChildren<UIButtonMessage>();
				btn.functionName = okFunc;
			} else {
				NGUITools.SetActive(m_popUpOK, false);
			}
		}
	}

	void ClosePopUp() {
		ShowPopUpMsgBox(false, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
	}

	public void SetActiveFacebookLoadingScreen(bool b) {
		NGUITools.SetActive(m_facebookLoadingScreen, b);
		if (b == false) {
			Debug.Log("*** SetActiveFacebookLoadingScreen()  false ");
		}
	}

	void SetActiveLoading(bool b) {
		NGUITools.SetActive(m_loading, b);
	}

	/// <summary>
	/// Logged in with internet hides the login prompt, and the two logged-out cases show the button
	/// with a message fitting the connection. Logged in without internet matches no branch and
	/// leaves both objects as they were.
	/// </summary>
	void SetActiveFBInternet(bool fb, bool internet) {
		if (fb && internet) {
			NGUITools.SetActive(m_fbLoginButton, false);
			NGUITools.SetActive(m_fbLoginLabel, false);
		} else if (!fb && internet) {
			m_fbLoginLabel.GetComponent<UILabel>().text = "Log in to Facebook to compete with\nfriends and get free stars.";
			NGUITools.SetActive(m_fbLoginButton, true);
			NGUITools.SetActive(m_fbLoginLabel, true);
		} else if (!fb && !internet) {
			m_fbLoginLabel.GetComponent<UILabel>().text = "Connect to the internet\nto log in to Facebook";
			NGUITools.SetActive(m_fbLoginButton, true);
			NGUITools.SetActive(m_fbLoginLabel, true);
		}
	}

	/// <summary>
	/// The hint under the start button is shown only while the tutorial flag equals 1.
	/// </summary>
	public void RefreshStartButtonLabel() {
		if (GlobalStorage.m_tutorialON == 1) {
			NGUITools.SetActive(m_startButtonLabel.gameObject, true);
		} else {
			NGUITools.SetActive(m_startButtonLabel.gameObject, false);			
		}
	}

	/// <summary>
	/// Showing the menu hides the stats, options and message panels and brings back the ranking. It
	/// also refreshes star and egg counts, has children rebuild unlocked levels, and swaps any
	/// gameplay track for the menu music. The game-mode object is hidden in both directions, and
	/// the player's rank is refreshed on hide as well.
	/// </summary>
	void SetActiveMainMenu(bool b) {
		NGUITools.SetActive(m_mainmenu, b);
		NGUITools.SetActive(m_gamemode, false);

		if (b) {
			NGUITools.SetActive(m_statPanel, false);
			NGUITools.SetActive(m_option, false);
			NGUITools.SetActive(m_msgBoxPanel, false);
			SetActiveRanking(true);
			RefreshStartButtonLabel();
			GlobalData.m_player.m_uiHUD.CloseTutorialEndPopup();
		}

		m_background.active = b;
		if (b) {
			UpdateStar();
			
			BroadcastMessage("InitUnlockLevel");
			if (m_currentBGM != null) {
				if (m_currentBGM.isPlaying) {
					m_currentBGM.Stop();
				}
			}

			if (!m_soundMainMenu.isPlaying && !m_muteBGM) {
				m_soundMainMenu.Play();
			}
		}

		GlobalData.m_player.m_rankManager.UpdateUserRank();
	}
	
	void SetActiveMsgBox(bool b) {
		NGUITools.SetActive(m_msgBoxPanel, b);
	}

	/// <summary>
	/// Opening the ranking first has the rank manager refresh gift-send state, so this runs every
	/// time the main menu is shown.
	/// </summary>
	void SetActiveRanking(bool b) {
		if (b) {
			Debug.Log("UIMananger::SetActiveRanking(true)");
			GlobalData.m_player.m_rankManager.UpdateUserRankGiftSend();
		}
		NGUITools.SetActive(m_rankingPanel, b);
	}

	void SetActiveOption(bool b) {
		NGUITools.SetActive(m_option, b);
	}

	void SetActiveShop(bool b) {
		NGUITools.SetActive(m_shop, b);
	}

	void SetActiveStat(bool b) {
		NGUITools.SetActive(m_statPanel, b);
	}

	/// <summary>
	/// All four movement control groups are hidden first, and ControlSetting then turns on only the
	/// group for the chosen option, so changing the option never leaves two groups visible.
	/// </summary>
	public void SetActiveGameHUDControl(bool b) {
		NGUITools.SetActive(m_game_move, false);
		NGUITools.SetActive(m_game_jump, false);
		NGUITools.SetActive(m_game_slidemove, false);
		NGUITools.SetActive(m_game_slidejump, false);

		if (b) {
			ControlSetting();
		}
		NGUITools.SetActive(m_game_bottom, b);
		NGUITools.SetActive(m_game_left, b);
		NGUITools.SetActive(m_game_topLeft, b);
		NGUITools.SetActive(m_game_topRight, b);
	}



	/// <summary>
	/// Option 1 shows the on-screen move and jump buttons. Option 2 shows the slide controls only
	/// in landscape, leaving none in portrait. Any other value, 3 included, shows none of them.
	/// </summary>
	void ControlSetting() {
		if (GlobalStorage.m_optionControl == 1) {
			NGUITools.SetActive(m_game_move, true);
			NGUITools.SetActive(m_game_jump, true);
			NGUITools.SetActive(m_game_slidemove, false);
			NGUITools.SetActive(m_game_slidejump, false);
		} else if (GlobalStorage.m_optionControl == 2) {
			NGUITools.SetActive(m_game_move, false);
			NGUITools.SetActive(m_game_jump, false);
			if (GlobalData.m_landscape) {
				NGUITools.SetActive(m_game_slidemove, true);
				NGUITools.SetActive(m_game_slidejump, true);
			}
		} else {
			NGUITools.SetActive(m_game_move, false);
			NGUITools.SetActive(m_game_jump, false);
			NGUITools.SetActive(m_game_slidemove, false);
			NGUITools.SetActive(m_game_slidejump, false);
		}
	}


	/// <summary>
	/// Takes a roll of 0 to 99 modulo the tip count; with 7 tips a roll of 85 gives index 1. m_tips
	/// needs at least one entry, since a zero count makes the modulo throw. When the count does not
	/// divide 100, lower indices come up slightly more often.
	/// </summary>
	void SetLoadingTip() {
		int num = Random.Range(0, 100);
		int tip = num % m_tips.Length;

		m_loadingTip.text = m_tips[tip];
	}

	/// <summary>
	/// Both load paths show the loading screen with a tip, record whether this run is a warp run,
	/// and hand off to EndLoadGame after three seconds.
	/// </summary>
	void LoadGame() {
		CloseStartWindow();
		SetLoadingTip();
		SetActiveLoading(true);
		m_warpMode = false;
		Invoke("EndLoadGame", 3.0f);
	}
	void LoadGameWarp() {
		CloseStartWindow();
		SetLoadingTip();
		SetActiveLoading(true);
		m_warpMode = true;
		Invoke("EndLoadGame", 3.0f);
	}
	/// <summary>
	/// Stops the menu music and clears the tutorial-passed flag. It starts the tutorial while
	/// m_tutorialON is above zero, ignoring the warp flag, and starts challenge mode otherwise.
	/// </summary>
	void EndLoadGame() {
		if (m_soundMainMenu.isPlaying) {
			m_soundMainMenu.Stop();
		}

		GlobalData.m_passTutorial = false;
		SetActiveLoading(false);

		if (GlobalStorage.m_tutorialON > 0) {
			StartTutorialMode();
		} else {
			StartChallengeMode();
		}
	}
	Vector3 m_downPosition;

	void GameModeDown() {
		m_downPosition = Input.mousePosition;
	}
	/// <summary>
	/// Compares the pointer with the position stored by GameModeDown; moving less than a 48th of
	/// the screen width counts as a tap. The division is integer, so a 1280-pixel-wide screen gives
	/// a 26-pixel threshold.
	/// </summary>
	bool IsDragged() {
		if ((Input.mousePosition-m_downPosition).magnitude < Screen.width/48) {
			return false;
		}

		return true;
	}
	/// <summary>
	/// Cameras switch and the stage state is set before RestartGame; then the menu is hidden and
	/// the HUD shown before the tutorial popups start.
	/// </summary>
	void StartTutorialMode() {
		m_camera.CamGame();
		GlobalData.m_player.CamGame();
		GlobalStage.m_stageState = EStageState.E_TUTORIAL;
		GlobalData.m_player.RestartGame();

		SetActiveMainMenu(false);
		SetActiveGameHUDControl(true);

		GlobalData.m_player.m_uiHUD.SetItemIcons();
		GlobalData.m_player.m_uiHUD.CloseSubMessage();
		GlobalData.m_player.m_uiHUD.StartTutorial();

		// A new track is chosen only when none is playing. A roll of 0 to 499 divided by 100 gives
		// an index from 0 to 4, so 347 gives 3, and m_soundGamePlay needs at least five entries.
		if (m_currentBGM == null || !m_currentBGM.isPlaying) {
			int num = UnityEngine.Random.Range(0,500);
			int song = num/100;
			m_currentBGM = m_soundGamePlay[song];
			if (!m_muteBGM) {
				m_currentBGM.Play();
			}
		}
	}

	void StartBeginnerMode() {
	}
	void StartAdvancedMode() {
	}
	
	/// <summary>
	/// Cameras switch to game view before the lock check. With m_unlockLevel below 3 the method
	/// returns after changing cameras, without starting a run or leaving the menu.
	/// </summary>
	void StartChallengeMode() {
		m_camera.CamGame();
		GlobalData.m_player.CamGame();

		if (GlobalStorage.m_unlockLevel < 3) {
			// is Locked!
			return;
		}

		GlobalStage.m_stageState = EStageState.E_CHALLENGE;
		GlobalData.m_player.RestartGame();

		// A warp run copies the saved checkpoint into the live run and puts the next boss 40 speed
		// units ahead, so distance 1000 at speed 5 gives a boss at 1200. The stage is lowered by
		// one just before ChangeStageLevel, so that call sees the lowered value.
		if (m_warpMode) {
			GlobalData.m_distance = GlobalStorage.m_warpDistance;
			GlobalData.m_score = GlobalStorage.m_warpScore;
			GlobalData.m_coinTimes = GlobalStorage.m_warpMultiplier;
			GlobalData.m_stage = GlobalStorage.m_warpStage;
			GlobalData.m_speed = GlobalStorage.m_warpSpeed;
			
			GlobalData.m_nextBossDistance = GlobalData.m_distance + 40 * GlobalData.m_speed;
			GlobalData.m_stage--;
			
			GlobalData.ChangeStageLevel();
		}

		SetActiveMainMenu(false);
		SetActiveGameHUDControl(true);
		
		GlobalData.m_player.m_uiHUD.SetItemIcons();
		GlobalData.m_player.m_uiHUD.CloseSubMessage();


		if (m_currentBGM == null || !m_currentBGM.isPlaying) {
			int num = UnityEngine.Random.Range(0,500);
			int song = num/100;
			m_currentBGM = m_soundGamePlay[song];
			if (!m_muteBGM) {
				m_currentBGM.Play();
			}
		}
	}

	public void StartWarpMode() {
		m_warpMode = true;
		StartChallengeMode();
	}




	/// <summary>
	/// Options take over the area shared with the ranking, stats and message box. Children load
	/// option values before the panel appears and reset scroll positions after.
	/// </summary>
	void OpenOptionMenu() {
		BroadcastMessage("InitOption");
		SetActiveRanking(false);
		SetActiveStat(false);
		SetActiveMsgBox(false);
		SetActiveOption(true);
		BroadcastMessage("ResetPosition");
	}

	/// <summary>
	/// Restores the main view on the scene camera and the player and re-enables the player camera
	/// before hiding the panel.
	/// </summary>
	void CloseOptionMenu() {
		m_camera.CamMain();
		GlobalData.m_player.CamMain();
		GlobalData.m_player.EnableCamera(true);
		NGUITools.SetActive(m_option, false);
	}
	



	/// <summary>
	/// True from OpenShopMenu until CloseShopMenu; Update reads it so Escape closes the shop
	/// instead of asking to quit.
	/// </summary>
	bool m_inShop = false;
	public bool IsInShop() {
		return m_inShop;
	}

	/// <summary>
	/// SetActiveMainMenu(false) skips its music handling, so the shop stops any gameplay track and
	/// starts the menu music itself.
	/// </summary>
	void OpenShopMenu() {
		m_camera.CamShop();
		GlobalData.m_player.CamShop();

		SetActiveMainMenu(false);
		NGUITools.SetActive(m_shop, true);

		if (m_currentBGM != null) {
			if (m_currentBGM.isPlaying) {
				m_currentBGM.Stop();
			}
		}
		
		if (!m_soundMainMenu.isPlaying && !m_muteBGM) {
			m_soundMainMenu.Play();
		}

		m_inShop = true;
	}
	/// <summary>
	/// The flag is cleared first; then the home menu is rebuilt, the shop hidden and the main
	/// camera restored.
	/// </summary>
	void CloseShopMenu() {
		m_inShop = false;
		OpenHomeMenu();
		NGUITools.SetActive(m_shop, false);
		m_camera.CamMain();
		GlobalData.m_player.CamMain();
		GlobalData.m_player.EnableCamera(true);
	}





	
	void BuyItem() {

	}




	
	/// <summary>
	/// Shows the menu and matches the login prompt to the current Facebook and connection state. It
	/// scrolls the ranking list back to the top when it has a draggable panel.
	/// </summary>
	void OpenHomeMenu() {
		SetActiveMainMenu(true);
			SetActiveFBInternet(GlobalSNS.m_isFBLoggedIn, GlobalData.m_internetConnection);
UIDraggablePanel panel = m_rankingPanel.GetComponentInChildren<UIDraggablePanel>();
		if (panel != null) {
			panel.ResetPosition();
		}
	}

	/// <summary>
	/// The message box takes the shared panel area, and the rank manager rebuilds the list of
	/// received requests.
	/// </summary>
	void OpenMessageBoxMenu() {
		SetActiveRanking(false);
		SetActiveOption(false);
		SetActiveStat(false);
		SetActiveMsgBox(true);
		GlobalData.m_player.m_rankManager.UpdateAppRequest();
	}

	/// <summary>
	/// Copies lifetime totals from GlobalStorage into the stats labels and hides the panels that
	/// share the area. Children then refresh medals, and the stats panel is shown and scrolled back
	/// to the top.
	/// </summary>
	void OpenStatMenu() {
		m_stat_hiScore.text = GlobalStorage.m_highScore.ToString();
		m_stat_longestRun.text = GlobalStorage.m_maxDistance.ToString();
		m_stat_mostStars.text = GlobalStorage.m_mostStars.ToString();
		m_stat_totalBossClear.text = GlobalStorage.m_totalBossClear.ToString();
		m_stat_totalDistance.text = GlobalStorage.m_totalDistance.ToString();
		m_stat_totalPlay.text = GlobalStorage.m_totalPlay.ToString();
		m_stat_totalStars.text = GlobalStorage.m_totalStars.ToString();

		SetActiveRanking(false);
		SetActiveOption(false);
		SetActiveMsgBox(false);
		BroadcastMessage("UpdateMedal");
		NGUITools.SetActive(m_statPanel, true);

UIDraggablePanel panel = m_statPanel.GetComponentInChildren<UIDraggablePanel>();
		if (panel != null) {
			panel.ResetPosition();
		}
	}






	/// <summary>
	/// Opening the panel refills the countdown slider to 1. It shows the price from m_rebirthEgg at
	/// index m_rebirthCount along with the player's eggs. m_showRebirth mirrors visibility so
	/// UpdateRebirth counts down only while the panel is open.
	/// </summary>
	public void SetActiveRebirth(bool b) {
		NGUITools.SetActive(m_rebirth, b);

		if (b) {
			UISlider slider = m_rebirth.GetComponentInChildren<UISlider>();
			slider.sliderValue = 1.0f;

			int num = GlobalData.m_rebirthCount;
			m_rebirthEgg.text = "Revive for "+GlobalStorage.m_rebirthEgg[num];
			m_rebirthEggCount.text = GlobalStorage.m_egg.ToString();
		}
		m_showRebirth = b;
	}
	/// <summary>
	/// If a revive is affordable, the run resumes and then GlobalStorage.Rebirth is called.
	/// Otherwise the buy type is set to revive and the egg shop opens; closing that shop reopens
	/// this panel with a full countdown.
	/// </summary>
	void RebirthOK() {
		SetActiveRebirth(false);
		if (GlobalStorage.CanRebirth()) {
			GlobalData.m_player.RebirthGame();
			GlobalStorage.Rebirth();
		} else {
			GlobalData.m_buyType = BuyType.E_REBIRTH;
			OpenDirectEggBuy();
		}

	}
	/// <summary>
	/// Declining, or letting the timer run out, ends the run through GameOverFinal.
	/// </summary>
	void RebirthNo() {
		SetActiveRebirth(false);
		GlobalData.m_player.GameOverFinal();
	}

	bool m_showRebirth = false;
	/// <summary>
	/// Lowers the slider by deltaTime/5 each frame, so a full bar empties in about five seconds; at
	/// 30 frames per second each frame removes about 0.0067. Reaching zero declines the revive
	/// automatically.
	/// </summary>
	void UpdateRebirth() {
		if (!m_showRebirth) {
			return;
		}

		UISlider slider = m_rebirth.GetComponentInChildren<UISlider>();
		
		slider.sliderValue -= Time.deltaTime/5.0f;
		if (slider.sliderValue <= 0.0f) {
			RebirthNo();
		}
		
	}


	/// <summary>
	/// For a booster purchase the run halts by clearing m_isPlaying while the egg shop is open.
	/// CloseDirectEggBuy sets it back for boosters, or reopens the revive panel for a revive
	/// purchase.
	/// </summary>
	public void OpenDirectEggBuy() {
		SetActiveDirectEggBuy(true);

		if (GlobalData.m_buyType == BuyType.E_BOOSTER) {
			GlobalData.m_isPlaying = false;
		}
	}	

	public void CloseDirectEggBuy() {
		SetActiveDirectEggBuy(false);

		if (GlobalData.m_buyType == BuyType.E_BOOSTER) {
			GlobalData.m_isPlaying = true;
		} else if (GlobalData.m_buyType == BuyType.E_REBIRTH) {
			SetActiveRebirth(true);
		}
	}

	
	/// <summary>
	/// GlobalData.m_directEgg mirrors the egg shop's visibility so other code can tell it is open.
	/// </summary>
	public void SetActiveDirectEggBuy(bool b) {
		NGUITools.SetActive(m_directEggBuy, b);
		GlobalData.m_directEgg = b;
	}


	/// <summary>
	/// For a booster purchase the star shop pauses the player, while the egg shop clears
	/// m_isPlaying instead.
	/// </summary>
	public void OpenDirectStarBuy() {
		SetActiveDirectStarBuy(true);

		if (GlobalData.m_buyType == BuyType.E_BOOSTER) {
			GlobalData.m_player.Pause(true);
		}
	}
	
	public void CloseDirectStarBuy() {
		SetActiveDirectStarBuy(false);

		if (GlobalData.m_buyType == BuyType.E_BOOSTER) {
			GlobalData.m_player.Pause(false);
		}
	}
	
	
	public void SetActiveDirectStarBuy(bool b) {
		NGUITools.SetActive(m_directStarBuy, b);
	}






	
	public void SetActiveStartWindow(bool b) {
		NGUITools.SetActive(m_startWindow, b);
	}

	public void OpenStartWindow() {
		SetActiveStartWindow(true);
	}

	public void CloseStartWindow() {
		SetActiveStartWindow(false);
	}





	/// <summary>
	/// Showing the result stops the gameplay track without clearing it, so retry can replay the
	/// same track, and starts the game-over jingle unless it is already playing.
	/// </summary>
	public void SetActiveGameOver(bool b) {
		NGUITools.SetActive(m_gameOver, b);
		
		if (b) {
			UIDraggablePanel panel = m_gameOver.GetComponentInChildren<UIDraggablePanel>();
			if (panel != null) {
				panel.ResetPosition();
			}

			if (m_currentBGM != null) {
				if (m_currentBGM.isPlaying) {
					m_currentBGM.Stop();
				}
			}
			
			if (!m_soundGameOver.isPlaying) {
				m_soundGameOver.Play();
			}
		}
	}

	/// <summary>
	/// Retry always starts a normal run, never a warp, and plays the current track from the
	/// beginning.
	/// </summary>
	public void GameOverRetry() {
		NGUITools.SetActive(m_gameOver, false);
		m_warpMode = false;
		GlobalData.m_player.RestartGame();
		if (m_currentBGM != null) {
			if (m_currentBGM.isPlaying) {
				m_currentBGM.Stop();
			}

			m_currentBGM.Play();
		}

		GlobalData.m_player.DestroyGhost();
	}

	/// <summary>
	/// Opens the shop here, then broadcasts OpenShopMenu so child components run their own handlers
	/// of that name; the player camera stays disabled while in the shop.
	/// </summary>
	public void GameOverShop() {
		OpenShopMenu();
		BroadcastMessage("OpenShopMenu");
		NGUITools.SetActive(m_gameOver, false);
		GlobalData.m_player.DestroyGhost();
		GlobalData.m_player.EnableCamera(false);
	}

	public void GameOverMenu() {
		OpenHomeMenu();
		NGUITools.SetActive(m_gameOver, false);
		GlobalData.m_player.DestroyGhost();
		m_camera.CamMain();
		GlobalData.m_player.CamMain();
		GlobalData.m_player.EnableCamera(true);
	}
	
	public void SetGameOverScore(int arg) {
		m_gameOver_score.text = arg.ToString();
	}
	public void SetGameOverDistance(int arg) {
		m_gameOver_distance.text = arg.ToString();
	}
	public void SetGameOverStar(int arg) {
		m_gameOver_star.text = arg.ToString();
	}
	public void SetGameOverHiScore(int arg) {
		m_gameOver_hiScore.text = arg.ToString();
	}
	public void SetGameOverMaxDistance(int arg) {
		m_gameOver_maxDistance.text = arg.ToString();
	}

	/// <summary>
	/// Index 0 addresses the game-over panel's NEW tags and index 1 the game-clear panel's, so each
	/// tag array needs two entries. Each tag's visibility follows its record flag.
	/// </summary>
	public void SetGameOverNewTag(bool isGameOver) {
		int index = 0;
		if (isGameOver)
			index = 0;
		else
			index = 1;

		if (m_isHighScore) {
			NGUITools.SetActive(m_tagHighScore[index].gameObject, true);
		} else {
			NGUITools.SetActive(m_tagHighScore[index].gameObject, false);
		}

		if (m_isLongDistance) {
			NGUITools.SetActive(m_tagLongDistance[index].gameObject, true);
		} else {
			NGUITools.SetActive(m_tagLongDistance[index].gameObject, false);
		}

		if (m_isMostStars) {
			NGUITools.SetActive(m_tagMostStars[index].gameObject, true);
		} else {
			NGUITools.SetActive(m_tagMostStars[index].gameObject, false);
		}
	}

	/// <summary>
	/// Lists each newly earned achievement on its own line, looking up the name by the id stored in
	/// m_newArchieved. With none earned the label reads None and the unlocked tag is hidden.
	/// </summary>
	public void SetGameOverNewAchievement(bool isGameOver) {
		int index = 0;
		if (isGameOver)
			index = 0;
		else
			index = 1;

		m_newAchievement[index].text = "";
		for (int n= 0 ; n < GlobalAchievement.m_newArchieved.Count ; n++) {
			int num = (int)GlobalAchievement.m_newArchieved[n];
			string name = (string)GlobalAchievement.m_ArchieveName[num];
			m_newAchievement[index].text += name;
			m_newAchievement[index].text += "\n";
		}

		if (GlobalAchievement.m_newArchieved.Count > 0) {
			SetAchievementUnlocked(isGameOver, true);
		} else {
			m_newAchievement[index].text = "None";
			SetAchievementUnlocked(isGameOver, false);
		}
	}

	void SetAchievementUnlocked(bool isGameOver, bool isExist) {
		int index = 0;
		if (isGameOver)
			index = 0;
		else
			index = 1;
		
		if (isExist) {
			NGUITools.SetActive(m_newAchievementTag[index].gameObject, true);
		} else {
			NGUITools.SetActive(m_newAchievementTag[index].gameObject, false);
		}
	}
	
	
	
	
	/// <summary>
	/// Does for the game-clear panel what SetActiveGameOver does for the game-over panel, with the
	/// clear jingle.
	/// </summary>
	public void SetActiveGameClear(bool b) {
		NGUITools.SetActive(m_gameClear, b);
		
		if (b) {
			UIDraggablePanel panel = m_gameClear.GetComponentInChildren<UIDraggablePanel>();
			if (panel != null) {
				panel.ResetPosition();
			}

			if (m_currentBGM != null) {
				if (m_currentBGM.isPlaying) {
					m_currentBGM.Stop();
				}
			}
			
			if (!m_soundGameClear.isPlaying) {
				m_soundGameClear.Play();
			}
		}
	}

	public void GameClearRetry() {
		NGUITools.SetActive(m_gameClear, false);
		m_warpMode = false;
		GlobalData.m_player.RestartGame();
		if (m_currentBGM != null) {
			if (m_currentBGM.isPlaying) {
				m_currentBGM.Stop();
			}

			m_currentBGM.Play();
		}

		GlobalData.m_player.DestroyGhost();
	}

	public void GameClearShop() {
		OpenShopMenu();
		BroadcastMessage("OpenShopMenu");
		NGUITools.SetActive(m_gameClear, false);
		GlobalData.m_player.DestroyGhost();
		GlobalData.m_player.EnableCamera(false);
	}
	
	public void GameClearMenu() {
		OpenHomeMenu();
		NGUITools.SetActive(m_gameClear, false);
		GlobalData.m_player.DestroyGhost();
		m_camera.CamMain();
		GlobalData.m_player.CamMain();
		GlobalData.m_player.EnableCamera(true);
	}
	
	
	public void SetGameClearScore(int arg) {
		m_gameClear_score.text = arg.ToString();
	}
	public void SetGameClearDistance(int arg) {
		m_gameClear_distance.text = arg.ToString();
	}
	public void SetGameClearStar(int arg) {
		m_gameClear_star.text = arg.ToString();
	}
	public void SetGameClearHiScore(int arg) {
		m_gameClear_hiScore.text = arg.ToString();
	}
	public void SetGameClearMaxDistance(int arg) {
		m_gameClear_maxDistance.text = arg.ToString();
	}










	/// <summary>
	/// The rank-change banner plays its animation once and schedules SwapRank three seconds later.
	/// SwapRank schedules the end three more seconds on, and the end asks the player to run
	/// GameClear one second after that, about seven seconds in all.
	/// </summary>
	void SetActiveRankingChange(bool b) {
		Debug.Log("SetActiveRankingChange()");
		NGUITools.SetActive(m_rankChange, b);

		if (b) {
			m_rankChange.animation.wrapMode = WrapMode.Once;
			m_rankChange.animation.Play();
			Invoke("SwapRank", 3.0f);
		}
	}


	void SetActiveRankingChangeEnd() {
		SetActiveRankingChange(false);
		GlobalData.m_player.Invoke("GameClear", 1.0f);
	}
	/// <summary>
	/// Parses the friend card's rank text as an integer, so that text must be numeric. If the
	/// friend shows 4, the friend card becomes 5 and the player's card 4.
	/// </summary>
	void SwapRank() {
		int rankMe = System.Convert.ToInt32(m_rankFriend.m_rank.text);
		int rankFriend = System.Convert.ToInt32(m_rankFriend.m_rank.text) + 1;

		m_rankFriend.SetRank(rankFriend.ToString());
		m_rankMe.SetRank(rankMe.ToString());

		Invoke("SetActiveRankingChangeEnd", 3.0f);
	}

	/// <summary>
	/// Returns true and starts the banner only when logged in, the run set a new high score, and
	/// GlobalSNS finds a friend that score passed. The friend card gets that friend's rank, name,
	/// score and cached picture, while the player's card gets the player's own rank with the new
	/// high score. A false return leaves nothing scheduled.
	/// </summary>
	public bool FacebookRankingChange() {
		Debug.Log("FacebookRankingChange()");
		if (!GlobalSNS.m_isFBLoggedIn) {
			return false;
		}

		if (!m_isHighScore) {
			return false;
		}
			
		Hashtable user = GlobalSNS.GetPassedUser(GlobalStorage.m_highScore);

		if (user != null) {
			m_rankFriend.SetRank(user["rank"].ToString());
			m_rankFriend.SetIdUserName(user["id"].ToString(), user["name"].ToString());
			m_rankFriend.SetUserScore(user["score"].ToString());
			Texture2D tex = GlobalSNS.GetPicture(user["id"].ToString());
			if (tex) {
				m_rankFriend.SetPicture(tex);
			}
		} else {
			return false;
		}





		Hashtable userMe = GlobalSNS.GetUser(GlobalSNS.m_userID);
		if (userMe != null) {
			m_rankMe.SetRank(userMe["rank"].ToString());
			m_rankMe.SetIdUserName(userMe["id"].ToString(), userMe["name"].ToString());
			m_rankMe.SetUserScore(GlobalStorage.m_highScore.ToString());
			Texture2D tex = GlobalSNS.GetPicture(userMe["id"].ToString());
			if (tex) {
				m_rankMe.SetPicture(tex);
			}
		}




		SetActiveRankingChange(true);


		return true;
	}


	/// <summary>
	/// Opening or closing the pause panel also closes the start-item HUD.
	/// </summary>
	public void SetActivePause(bool b) {
		NGUITools.SetActive(m_pause, b);
		GlobalData.m_player.m_uiHUD.CloseStartItems();
	}	
	/// <summary>
	/// The audio listener is paused and muted only when the sound option is 1 and a gameplay track
	/// was playing; otherwise only the track is paused.
	/// </summary>
	public void Pause() {
		SetActivePause(true);
		GlobalData.m_player.Pause();

		if (m_currentBGM != null) {
			if (m_currentBGM.isPlaying) {
				m_currentBGM.Pause();
				
				if (GlobalStorage.m_optionSound == 1) {
					AudioListener.pause = true;
					AudioListener.volume = 0.0f;
				}
			}
		}
	}
	/// <summary>
	/// Unmutes under the same conditions Pause muted: sound option 1 and a track that is not
	/// currently playing.
	/// </summary>
	void PauseResume() {
		SetActivePause(false);
		GlobalData.m_player.Pause();

		if (m_currentBGM != null) {
			if (!m_currentBGM.isPlaying) {
				m_currentBGM.Play();

				if (GlobalStorage.m_optionSound == 1) {
					AudioListener.pause = false;
					AudioListener.volume = 1.0f;
				}
			}
		}
	}
	/// <summary>
	/// Restarts the run and the track from the start, and unmutes the listener when the sound
	/// option is 1.
	/// </summary>
	void PauseRetry() {
		SetActivePause(false);
		m_warpMode = false;
		GlobalData.m_player.RestartGame();
		if (m_currentBGM != null) {
			m_currentBGM.Stop();
			m_currentBGM.Play();

			if (GlobalStorage.m_optionSound == 1) {
				AudioListener.pause = false;
				AudioListener.volume = 1.0f;
			}
		}
	}
	/// <summary>
	/// Resets the run through RestartGame and stops play. It hides the HUD and goes home before
	/// closing the pause panel, then unmutes and returns to the main view.
	/// </summary>
	void PauseMenu() {
		GlobalData.m_player.RestartGame();
		GlobalData.m_isPlaying = false;
		SetActiveGameHUDControl(false);
		OpenHomeMenu();
		SetActivePause(false);
		if (GlobalStorage.m_optionSound == 1) {
			AudioListener.pause = false;
			AudioListener.volume = 1.0f;
		}

		m_camera.CamMain();
		GlobalData.m_player.CamMain();
		GlobalData.m_player.EnableCamera(true);
	}
	





	
	/// <summary>
	/// Rewrites the main menu's star and egg labels from GlobalStorage; SetActiveMainMenu calls
	/// this each time the menu opens.
	/// </summary>
	public void UpdateStar() {
		m_mainmenu_star.text = "@ "+GlobalStorage.m_star;
		m_mainmenu_egg.text = "% "+GlobalStorage.m_egg;
	}

/// <summary>
/// Lets shop components refresh their own star display through UpdateStarShopEx.
/// </summary>
public void UpdateStarShop() {
		Debug.Log("UIManager::UpdateStarShop");
		BroadcastMessage("UpdateStarShopEx");
}



	
	/// <summary>
	/// Each effect starts only if it is not already playing, so rapid triggers do not restart it.
	/// </summary>
	public void PlaySoundPowerUp() {
		if (!m_soundPowerUp.isPlaying) {
			m_soundPowerUp.Play();
		}
	}
	
	public void PlaySoundPowerDown() {
		if (!m_soundPowerDown.isPlaying) {
			m_soundPowerDown.Play();
		}
	}
	
	public void PlaySoundBoxOpen() {
		if (!m_soundBoxOpen.isPlaying) {
			m_soundBoxOpen.Play();
		}
	}
	
	/// <summary>
	/// Box sounds run as a sequence: starting cuts off the open sound, and stopping cuts off the
	/// start sound.
	/// </summary>
	public void PlaySoundBoxStart() {
		if (m_soundBoxOpen.isPlaying) {
			m_soundBoxOpen.Stop();
		}
		
		if (!m_soundBoxStart.isPlaying) {
			m_soundBoxStart.Play();
		}
	}
	
	public void PlaySoundBoxStop() {
		if (m_soundBoxStart.isPlaying) {
			m_soundBoxStart.Stop();
		}
		
		if (!m_soundBoxStop.isPlaying) {
			m_soundBoxStop.Play();
		}
	}
	
	public void PlaySoundGameClear() {
		if (m_currentBGM != null) {
			if (m_currentBGM.isPlaying) {
				m_currentBGM.Stop();
			}
		}
		
		if (!m_soundGameClear.isPlaying) {
			m_soundGameClear.Play();
		}
	}

	public void OpenPurchaseInProgress() {
		BroadcastMessage("OpenPurchaseInProgressShop");
	}

	public void ClosePurchaseInProgress() {
		Debug.Log("UIManager::ClosePurchaseInProgress()");

		// don't move to home menu	after IAP if boosterbuy, rebirth
		if (GlobalData.m_buyType == BuyType.E_BOOSTER || GlobalData.m_buyType == BuyType.E_REBIRTH) {
			BroadcastMessage("ClosePurchaseInProgressShop");
		} else {
			BroadcastMessage("ClosePurchaseInProgressShop");
			BroadcastMessage("OpenPreviousPanel");		
		}
	}








	public void ResetGameCenter() {


	}
	
	
	/// <summary>
	/// Erases every saved preference and saves at once; values already loaded into GlobalStorage
	/// are not touched here.
	/// </summary>
	public void ResetSavedData() {
		PlayerPrefsEx.DeleteAll();
		PlayerPrefsEx.Save();
	}

	public void ShowHiddenButton() {
	}




	void SetActiveControl(bool b) {
		NGUITools.SetActive(m_control, b);
	}
	
	/// <summary>
	/// Each choice stores the control option in memory and under the OptionControl key (1 button, 2
	/// tilt, 3 swipe), then closes the chooser that FacebookCheckDone shows on first start.
	/// </summary>
	void ControlButton() {
		GlobalStorage.m_optionControl = 1;
		PlayerPrefsEx.SetInt("OptionControl", 1);
		PlayerPrefsEx.Save();
		SetActiveControl(false);
	}
	void ControlTilt() {
		GlobalStorage.m_optionControl = 2;
		PlayerPrefsEx.SetInt("OptionControl", 2);
		PlayerPrefsEx.Save();
		SetActiveControl(false);
	}
	void ControlSwipe() {
		GlobalStorage.m_optionControl = 3;
		PlayerPrefsEx.SetInt("OptionControl", 3);
		PlayerPrefsEx.Save();
		SetActiveControl(false);
	}


	bool IsInternetFBAvailable() {
		if (GlobalData.m_internetConnection && GlobalSNS.m_isFBLoggedIn) {
			return true;
		}
		
		return false;
	}








	/// <summary>
	/// Initializes Google Play billing once; when GlobalStorage.m_IAPAvailable is already true it
	/// returns without calling init again.
	/// </summary>
	void InitStoreKit() {
		Debug.Log("UIManager::InitStoreKit() GlobalStorage.m_IAPAvailable: "+GlobalStorage.m_IAPAvailable);
		if (GlobalStorage.m_IAPAvailable) {
			Debug.Log("GlobalStorage.m_IAPAvailable==true already initialized");
			return;
		}
		
		string publicKey = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
		GoogleIAB.init(publicKey);
	}
	

	/// <summary>
	/// Ends every network chain, clearing the processing flag first. After first start it only
	/// hides the loading screen. On first start, a pending score post makes it clear that flag and
	/// return, leaving the screen and the first-start flag as they are; otherwise it ends first
	/// start by showing the control chooser and hiding the screen.
	/// </summary>
	void FacebookCheckDone() {
		Debug.Log("FacebookCheckDone");

		GlobalData.m_fbProcessing = false;

		if (!GlobalData.m_fbFirstStart) {
			SetActiveFacebookLoadingScreen(false);
			return;
		}

		if (GlobalData.m_fbPostScore) {
			GlobalData.m_fbPostScore = false;
			return;
		}

		GlobalData.m_fbFirstStart = false;

			SetActiveControl(true);
		SetActiveFacebookLoadingScreen(false);
	}

	/// <summary>
	/// Shows the loading screen and runs InitInternetCoroutine, which uses the connection flag set
	/// by the update check.
	/// </summary>
	public void InitInternet() {
		SetActiveFacebookLoadingScreen(true);
		StartCoroutine("InitInternetCoroutine");
	}

	/// <summary>
	/// With no connection it shows the offline login prompt and finishes after two seconds.
	/// Otherwise it sets up billing and starts FacebookInit, whose chain ends in FacebookCheckDone.
	/// </summary>
	IEnumerator InitInternetCoroutine() {
		if (!GlobalData.m_internetConnection) {
			m_facebookMsg.text = "NO Internet";

			SetActiveFBInternet(false, false);
			Invoke("FacebookCheckDone", 2.0f);
		} else {
			m_facebookMsg.text = "Internet OK";

			InitStoreKit();

			FacebookInit();

			Debug.Log("GlobalData.m_internetConnection = true");
		}
		yield return null;
	}
	
	/// <summary>
	/// Probes the update page and calls back by name, func plus Success or func plus Fail, on this
	/// component. Every func passed in needs both methods, such as FBLoginButtonSuccess and
	/// FBLoginButtonFail. The current time goes into the query, so each probe uses a new URL.
	/// </summary>
	public void CheckInternet(string func) {
		SetActiveFacebookLoadingScreen(true);
		m_facebookMsg.text = "Checking Update";

		GlobalData.m_fbProcessing = true;

		string url = "http://www.studio.example/dinoboyrush/update.html?a="+Time.time;
		WWW www = new WWW(url);
		StartCoroutine(CheckInternetCoroutine(www, func));
	}
	/// <summary>
	/// Any request error counts as offline, and Facebook is then also marked logged out before the
	/// Fail callback. Both callbacks go through Invoke with zero delay, so they run outside this
	/// coroutine.
	/// </summary>
	IEnumerator CheckInternetCoroutine(WWW www, string func) {
		yield return www; 

		Debug.Log("CheckInternetCoroutine()");
			bool pass = false;
			if (www.error == null)	{
				Debug.Log("WWW Ok!: " + www.text);
				GlobalData.m_internetConnection = true;
			} else {
				Debug.Log("WWW Error: " + www.error);
				GlobalData.m_internetConnection = false;
				pass = true;
			}

			m_facebookMsg.text = "Connecting...";
			if (!GlobalData.m_internetConnection) {
				m_facebookMsg.text = "NO Internet";

				GlobalData.m_internetConnection = false;
				GlobalSNS.m_isFBLoggedIn = false;

				Invoke(func+"Fail",0.0f);
				Debug.Log("GlobalData.m_internetConnection = false");
			} else {
				Invoke(func+"Success",0.0f);
				Debug.Log("GlobalData.m_internetConnection = true");
			}
			yield return null;
		}

	/// <summary>
	/// After a successful probe from the login button, billing is set up and the forced login runs,
	/// skipping a second probe.
	/// </summary>
	void FBLoginButtonSuccess() {
		InitStoreKit();
		
		FacebookLoginForced(true);
	}
	void FBLoginButtonFail() {
		SetActiveFBInternet(false, false);
		SetActiveFacebookLoadingScreen(false);
	}
	
	
	
	/// <summary>
	/// With a valid session it requests an app access token, and that callback marks the user
	/// logged in and moves on to FacebookMe. Without one, the user is marked logged out; forceLogin
	/// then starts an interactive login, and otherwise the chain ends after one second.
	/// </summary>
	public void FacebookInit( bool forceLogin = false ) {
		Debug.Log(">>>>>>>>>> FacebookInit() "+forceLogin);


m_facebookMsg.text = "Connecting...";
		GlobalData.m_fbLoginStart = false;
		GlobalData.m_fbProcessing = true;

FacebookAndroid.init(false);
 

			Debug.Log(">>>>>>>>>> FacebookBinding.init()");

bool isLoggedIn = FacebookAndroid.isSessionValid();

			
		if (isLoggedIn) {
			Debug.Log(">>>>>>>>>> Session Valid");

			// retrieve session token
			string appToken = FacebookAndroid.getAccessToken();

Debug.Log("AAA1");
			Facebook.instance.getAppAccessToken(GlobalSNS.m_appID, GlobalSNS.m_appSecret, delegate(string obj) {
				GlobalSNS.m_isFBLoggedIn = true;

				GlobalSNS.m_appAccessToken = obj;

				m_facebookMsg.text = "Connected";

				SetActiveFBInternet(true, true);

				FacebookMe();
			});

Debug.Log("AAA2");

		} else {
				Debug.Log(">>>>>>>>>> Session InValid");


			GlobalSNS.m_isFBLoggedIn = false;
m_facebookMsg.text = "No facebook\nConnection";

				SetActiveFBInternet(false, true);

			if (forceLogin ){
				Debug.Log("if( forceLogin )");
				GlobalData.m_fbLoginStart = true;
				SetActiveFacebookLoadingScreen( false );
				FacebookLoginForced(true);
			} else {
				Invoke("FacebookCheckDone", 1.0f);
			}
			
		}
	
	}





	/// <summary>
	/// Logs out and clears the login and processing flags, so a later attempt starts from a
	/// logged-out state.
	/// </summary>
	public void FacebookLoginFail() {
		FacebookLogout();
		SetActiveFacebookLoadingScreen(false);

		GlobalData.m_fbLoginStart = false;
		GlobalData.m_fbProcessing = false;
	}

	public void FacebookLogin() {
		Debug.Log("FacebookLogin()");

		FacebookLoginForced();
	}
	/// <summary>
	/// Without forced, it only probes the connection. FBLoginButtonSuccess calls back here with
	/// forced true, which marks the login as started and requests read permissions through the
	/// Android plugin.
	/// </summary>
	public void FacebookLoginForced( bool forced = false ) {
		Debug.Log("FacebookLogin() "+forced);
		Debug.Log("GlobalData.m_internetConnection== "+GlobalData.m_internetConnection);

		if (!forced) {
			SetActiveFacebookLoadingScreen(true);

			CheckInternet("FBLoginButton");
			return;
		}
Debug.Log("FacebookLogin() 2");
		SetActiveFacebookLoadingScreen(true);

		GlobalData.m_fbLoginStart = true;
		GlobalData.m_fbProcessing = true;


		string[] read = new string[] { "email", "user_birthday", "user_location", "user_games_activity", "friends_games_activity" };




FacebookAndroid.init(false);
	Debug.Log("GlobalData.m_fbLoginStart: " + GlobalData.m_fbLoginStart);
	FacebookAndroid.loginWithReadPermissions(read);
	}




	/// <summary>
	/// Asks for publish permission on the current session, visible to everyone.
	/// </summary>
	public void FacebookLoginPublish() {
		Debug.Log("FacebookLoginPublish()");


		string[] read = new string[]{"publish_actions"};

FacebookAndroid.reauthorizeWithPublishPermissions(read, FacebookSessionDefaultAudience.Everyone);
	}

	/// <summary>
	/// Besides ending the session, it reloads the high score from the locally saved HighScore value
	/// and rebuilds the ranking and request lists for the logged-out state.
	/// </summary>
	public void FacebookLogout() {
		GlobalData.m_fbLogout = true;

FacebookAndroid.logout();


		GlobalSNS.m_isFBLoggedIn = false;

		GlobalStorage.m_highScore = PlayerPrefsEx.GetInt("HighScore", 0);
		GlobalData.m_player.m_rankManager.UpdateUserRank();
		GlobalData.m_player.m_rankManager.UpdateAppRequest();

		
	}

	public void FacebookMe() {
		Debug.Log("FacebookMe()");

		m_facebookMsg.text = "Loading\nMy Info...";
		GlobalData.m_fbProcessing = true;

		Facebook.instance.graphRequest("me", FacebookMeHandler);
		Debug.Log("FacebookMe() 4");
	}

	/// <summary>
	/// Stores the user's id and name, plus username when the response has one, then moves on to
	/// FacebookScores. Any error or empty result ends the chain after two seconds without loading
	/// scores.
	/// </summary>
	void FacebookMeHandler( string error, object result ) {
		Debug.Log("FacebookMe() 1");
		// first, validate that no errors occurred
		if (error != null || result == null) {
			Debug.Log("FacebookMe() 2");
			Invoke("FacebookCheckDone", 2.0f);
			return;
		}
		Debug.Log("FacebookMe() 3");

		Hashtable dict = result as Hashtable;		
		
		GlobalSNS.m_userID = dict["id"].ToString();
		GlobalSNS.m_name = dict["name"].ToString();
		if (dict.Contains("username")) {
			GlobalSNS.m_userName = dict["username"].ToString();
		}

		Debug.Log( "me Graph Request finished: " + GlobalSNS.m_userID );

		FacebookScores();
	}
		

	public void FacebookFriendList() {
		m_facebookMsg.text = "Loading\nFriends...";
		GlobalData.m_fbProcessing = true;

		Facebook.instance.getFriends(completionHandlerFriendList);
	}
	
	void completionHandlerFriendList(string error, object result) {
		if (error != null) {
			Debug.LogError(error);
		}
	}

	/// <summary>
	/// The post flag is set before the score check. A score is sent only when it beats the last
	/// posted one or forced is true. With m_fbScore 1200, 1000 is skipped, while 1500 is stored and
	/// probed for; the probe then calls FacebookPostScoreSuccess or FacebookPostScoreFail.
	/// </summary>
	public void FacebookPostScore(int score, bool forced = false) {
		Debug.Log("FacebookPostScore() "+score.ToString());
		Debug.Log("FB Hi-score: "+GlobalSNS.m_fbScore);
		Debug.Log("Hi-score: "+GlobalStorage.m_highScore);

		GlobalData.m_fbPostScore = true;

		if (score <= GlobalSNS.m_fbScore && !forced) {
			return;
		}

		GlobalSNS.m_fbScore = score;

		CheckInternet("FacebookPostScore");
	}


	/// <summary>
	/// Posts the stored score to the player's scores edge; on success the handler reloads the
	/// rankings through FacebookScores.
	/// </summary>
	void FacebookPostScoreSuccess() {
		m_facebookMsg.text = "Updating\nNew Score...";
		GlobalData.m_fbProcessing = true;

		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("score", GlobalSNS.m_fbScore.ToString());

		Facebook.instance.graphRequest("me/scores", Prime31.HTTPVerb.POST, dict, completionHandlerPostScore);

		SetActiveFacebookLoadingScreen(true);
	}

	/// <summary>
	/// Treats the failed probe as offline: it clears the post, connection and login flags, ends the
	/// session and finishes after two seconds.
	/// </summary>
	void FacebookPostScoreFail() {
		GlobalData.m_fbPostScore = false;
		GlobalData.m_internetConnection = false;
		GlobalSNS.m_isFBLoggedIn = false;

		FacebookAndroid.logout();
		
		m_facebookMsg.text = "NO Internet";
		
		SetActiveFBInternet(false, false);
		Invoke("FacebookCheckDone", 2.0f);
	}

	/// <summary>
	/// On failure the post and processing flags are cleared and the loading screen hidden here,
	/// since this path never reaches FacebookCheckDone.
	/// </summary>
	void completionHandlerPostScore(string error, object result) {
		if (error != null) {
			Debug.LogError(error);
		}

		Debug.Log( "completionHandlerPostScore" );

		// first, validate that no errors occurred
		if (error != null || result == null) {
			Debug.Log( "if( error != null || result == null )" );
			GlobalData.m_fbPostScore = false;
			GlobalData.m_fbProcessing = false;
			
			SetActiveFacebookLoadingScreen(false);
			return;
		}

		FacebookScores();
	}

	public void FacebookGetScore() {
		Facebook.instance.getScores(GlobalSNS.m_userID, completionHandlerGetScore);
	}
	
	void completionHandlerGetScore(string error, object result) {
		if (error != null) {
			Debug.LogError(error);
		}
	}

	/// <summary>
	/// Opens an open invitation dialog to any friend; does nothing without internet and a Facebook
	/// login.
	/// </summary>
	public void FacebookAppRequest() {
		if (!IsInternetFBAvailable()) {
			return;
		}

		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add("app_id", GlobalSNS.m_appID);
		dict.Add("message", "Let's Play Dino Boy!");
		dict.Add("data", "INVITATION");
		FacebookAndroid.showDialog("apprequests", dict);
	}

	/// <summary>
	/// Sends a GIFT request to the given friend id; the receive handler keeps only requests tagged
	/// GIFT.
	/// </summary>
	public void FacebookAppRequest(string id) {
		if (!IsInternetFBAvailable()) {
			return;
		}
		
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add("app_id", GlobalSNS.m_appID);
		dict.Add("to", id);
		dict.Add("message", "I've got a gift for you!");
		dict.Add("data", "GIFT");
		FacebookAndroid.showDialog("apprequests", dict);
	}

	/// <summary>
	/// Deletes a received request on the server. Its id is kept in GlobalSNS.m_msgIdToRemove so the
	/// handler knows which local entry to drop, so a second call before the reply replaces the id.
	/// </summary>
	public void FacebookAppRequestOpen(string msg_id) {
		if (!IsInternetFBAvailable()) {
			return;
		}

		string url = msg_id+"?"+Facebook.instance.accessToken+"&method=delete";
		Debug.Log ("FacebookAppRequestOpen()");
		Debug.Log (msg_id);
		
		GlobalSNS.m_msgIdToRemove = msg_id;
		
		Facebook.instance.graphRequest(url, Prime31.HTTPVerb.POST, FacebookAppRequestOpenHandler);
	}
	
	/// <summary>
	/// After a successful delete, the local request is removed and the count label refreshed. More
	/// than ten remaining requests trigger a fresh fetch, and the gift box opens in either case.
	/// </summary>
	void FacebookAppRequestOpenHandler( string error, object result ) {
		Debug.Log ("FacebookAppRequestOpenHandler");
		if (error != null) {
			Debug.LogError(error);
		}
		
		if (error != null) {
			return;
		}
		
		if (result == null) {
			return;
		}

		GlobalSNS.RemoveAppRequestByMsgId(GlobalSNS.m_msgIdToRemove);

		GlobalData.m_player.m_rankManager.UpdateAppRequest();
		m_msgCount.text = GlobalSNS.GetAppRequestsCount().ToString();

		if (GlobalSNS.GetAppRequestsCount() > 10) {
			FacebookAppRequestReceive();
		}

		FacebookGiftBox();
	}

	public void FacebookGiftBox() {
		if (!IsInternetFBAvailable()) {
			return;
		}
		
		BroadcastMessage("OpenGiftBox");
	}

	/// <summary>
	/// Fetches every score for the app; without internet and a login it returns at once.
	/// </summary>
	public void FacebookScores() {
		Debug.Log("FacebookScores()");

		if (!IsInternetFBAvailable()) {
			return;
		}
	Debug.Log("FacebookScores()2");
		GlobalData.m_fbProcessing = true;

		m_facebookMsg.text = "Loading\nRankings...";

		string url = GlobalSNS.m_appID+"/scores?fields=score";

		Facebook.instance.graphRequest(url, Prime31.HTTPVerb.GET, FacebookScoresHandler);


	}

	/// <summary>
	/// Rebuilds the friend list from scratch, with ranks given by position in the response starting
	/// at 1, so list order decides rank. Received requests are loaded next.
	/// </summary>
	void FacebookScoresHandler( string error, object result ) {

m_facebookMsg.text = "Loading\nScores...";

		Debug.Log("FacebookScoresHandler");
		if (error != null) {
			Debug.LogError(error);
		}
		
		// first, validate that no errors occurred
		if (error != null || result == null) {
			Invoke("FacebookCheckDone", 2.0f);
			return;
		}

		// remove all Users
		GlobalSNS.RemoveAllUsers();

		// The Facebook API wraps arrays in a dictionary with the key "data". Since the
		// root object is a dictionary already, the array will be stored in the "data" key
		IDictionary dict = result as IDictionary;
		IList data = dict["data"] as IList;
		
		int rank = 1;
		foreach (IDictionary anApp in data) {
			// anApp is a Dictionary on its own so the requestables object can be cast right to a Dictionary
			IDictionary user = anApp["user"] as IDictionary;
			GlobalSNS.AddUser( rank, user["id"].ToString(), user["name"].ToString(), anApp["score"].ToString() );
			rank++;
		}

		FacebookAppRequestReceive();
	}

	/// <summary>
	/// The label is written before the login check, so it changes even when the fetch is skipped.
	/// </summary>
	public void FacebookAppRequestReceive() {


m_facebookMsg.text = "Loading\nApp Requests.";


		if (!IsInternetFBAvailable()) {
			return;
		}


m_facebookMsg.text = "Loading\nApp Requests..";


		GlobalData.m_fbProcessing = true;

		string url = GlobalSNS.m_userID+"/apprequests?"+Facebook.instance.accessToken;
		Debug.Log ("FacebookAppRequestReceive()");
		Debug.Log (GlobalSNS.m_userID+"/apprequests");
Facebook.instance.graphRequest(url, Prime31.HTTPVerb.GET, FacebookAppRequestReceiveHandler);
	}
	
	/// <summary>
	/// Replaces the local request list with only the GIFT requests and updates the count label. Any
	/// error or empty result ends the chain after two seconds.
	/// </summary>
	void FacebookAppRequestReceiveHandler( string error, object result ) {
		Debug.Log ("FacebookAppRequestReceiveHandler");
		
		m_facebookMsg.text = "Loading\nRequests.";
		
		if (error != null) {
			Debug.LogError(error);
		}
		
		if (error != null) {
			Invoke("FacebookCheckDone", 2.0f);
			return;
		}
		
		if (result == null) {
			Invoke("FacebookCheckDone", 2.0f);
			return;
		}
		
		m_facebookMsg.text = "Loading\nRequests..";

		GlobalSNS.RemoveAllAppRequests();

		// The Facebook API wraps arrays in a dictionary with the key "data". Since the
		// root object is a dictionary already, the array will be stored in the "data" key
		IDictionary dict = result as IDictionary;
		IList data = dict["data"] as IList;
		
		foreach (IDictionary anApp in data) {
			if (anApp["data"].ToString() == "GIFT") {
				IDictionary fromUser = anApp["from"] as IDictionary;
				GlobalSNS.AddAppRequest(anApp["id"].ToString(), fromUser["id"].ToString(), fromUser["name"].ToString(), anApp["data"].ToString(), anApp["created_time"].ToString() );
			}
		}

	m_facebookMsg.text = "Loading\nNames...";

		m_msgCount.text = GlobalSNS.GetAppRequestsCount().ToString();


		Debug.Log("<<<<<<<<<<<<<");

		// Queues each ranked user whose name starts with something other than an ASCII letter or
		// digit: a name starting with É is queued, one starting with A is not. An empty queue
		// loads ranks and pictures at once and ends the chain after 0.1 seconds.
		GlobalSNS.m_nameQueue.Clear();
		for (int i = 0 ; i < GlobalSNS.GetUserCount() ; i++) {
			Hashtable user = GlobalSNS.GetUser(i);
			char c = user["name"].ToString()[0];
			if (!Regex.IsMatch(c.ToString(), "^[a-zA-Z0-9]*$") ) {
				Debug.Log("Non_English: "+user["name"].ToString());
				GlobalSNS.m_nameQueue.Enqueue(user["id"].ToString());
			}
		}

		if (GlobalSNS.m_nameQueue.Count > 0) {
			FacebookUserNameEx();
		} else {
			m_facebookMsg.text = "Loading\nRank Manager";
			GlobalData.m_player.m_rankManager.UpdateUserRank();
			GlobalData.m_player.m_rankManager.UpdateAppRequest();


			m_facebookMsg.text = "Loading\nPictures";
			FacebookLoadRankingPictures();
			FacebookLoadRequestPictures();

			Invoke("FacebookCheckDone", 0.1f);
		}
	}


	/// <summary>
	/// Takes one id from the queue per call; its handler calls back here until the queue is empty,
	/// so lookups run one after another.
	/// </summary>
	void FacebookUserNameEx() {

if( GlobalSNS.m_nameQueue.Count > 0 ) {

		string id = GlobalSNS.m_nameQueue.Dequeue().ToString();


		GlobalData.m_fbProcessing = true;

		string url = id+"?fields=id,username,email";

		Facebook.instance.graphRequest(url, Prime31.HTTPVerb.GET, FacebookUserNameExHandler);

	}
}


	/// <summary>
	/// Chooses a display name in order: username, then email, then fb followed by the id. An empty
	/// queue finishes the way the no-queue path does. An error ends the chain after two seconds and
	/// leaves the rest of the queue unprocessed.
	/// </summary>
	void FacebookUserNameExHandler( string error, object result ) {
		Debug.Log ("FacebookUserNameExHandler");
		
		if (error != null) {
			Debug.LogError(error);
		}
		
		// first, validate that no errors occurred
		if (error != null || result == null) {
			Invoke("FacebookCheckDone", 2.0f);
			return;
		}
		
		// dissasemble the result to meet our needs
		IDictionary user = result as IDictionary;

		string username = string.Empty;

		if (user.Contains("username")) {
			username = user["username"].ToString();
		} else if (user.Contains("email")) {
			username = user["email"].ToString();
		} else {
			username = "fb"+user["id"].ToString();
		}

		GlobalSNS.SetUserNameById( user["id"].ToString(), username );

		
		if (GlobalSNS.m_nameQueue.Count == 0) {




m_facebookMsg.text = "Loading\nRank Manager";
		GlobalData.m_player.m_rankManager.UpdateUserRank();
		GlobalData.m_player.m_rankManager.UpdateAppRequest();

m_facebookMsg.text = "Loading\nRank Pictures";
		FacebookLoadRankingPictures();
		FacebookLoadRequestPictures();

		Invoke("FacebookCheckDone", 0.1f);
		} else {

			FacebookUserNameEx();
		}
	}

	/// <summary>
	/// A separate lookup path counted down by GlobalSNS.m_countUserName. Ranks and pictures load
	/// and the chain ends only when that counter reaches zero, so it must hold the number of
	/// pending lookups.
	/// </summary>
	public void FacebookUserName(string id) {
		if (!IsInternetFBAvailable()) {
			return;
		}
		
		GlobalData.m_fbProcessing = true;

		string url = id+"?fields=username";
		
		
		Facebook.instance.graphRequest(url, Prime31.HTTPVerb.GET, FacebookUserNameHandler);
	}

	void FacebookUserNameHandler( string error, object result ) {
		Debug.Log ("FacebookUserNameHandler");
		
		if (error != null) {
			Debug.LogError(error);
		}
		
		// first, validate that no errors occurred
		if (error != null || result == null) {
			Invoke("FacebookCheckDone", 2.0f);
			return;
		}
		
			// dissasemble the result to meet our needs
		IDictionary user = result as IDictionary;
		
		GlobalSNS.SetUserNameById( user["id"].ToString(), user["username"].ToString() );
		
		GlobalSNS.m_countUserName--;
		if (GlobalSNS.m_countUserName == 0) {
			GlobalData.m_player.m_rankManager.UpdateUserRank();
			GlobalData.m_player.m_rankManager.UpdateAppRequest();

			FacebookLoadRankingPictures();
			FacebookLoadRequestPictures();

			Invoke("FacebookCheckDone", 0.1f);
		}
	}

	/// <summary>
	/// Uses a cached picture when GlobalSNS has one and otherwise downloads it in its own
	/// coroutine. Downloads finish in any order and each sets its picture on arrival, possibly
	/// after FacebookCheckDone.
	/// </summary>
	public void FacebookLoadRankingPictures() {
		Debug.Log(">> FacebookLoadRankingPictures()");

		GlobalData.m_fbProcessing = true;

		for (int i = 0 ; i < GlobalSNS.GetUserCount() ; i++) {
			Hashtable user = GlobalSNS.GetUser(i);
			if (user != null) {
				string id = user["id"].ToString();
				Texture2D pic = GlobalSNS.GetPicture(id);
				if (pic == null) {
					string pictureUrl = "https://graph.facebook.com/"+id+"/picture";
					WWW www = new WWW(pictureUrl);
					StartCoroutine(WaitForRequestRankingPicture(www, id));
				} else {
					GlobalData.m_player.m_rankManager.SetRankPicture(id, pic);
				}
			}
		}
	}

	/// <summary>
	/// A failed download is dropped without retry. A successful one is cached by user id before it
	/// is shown, so later loads skip the download.
	/// </summary>
	IEnumerator WaitForRequestRankingPicture(WWW www, string id) {
		yield return www;
		
		// check for errors
		if (www.error == null) {
			// assign texture
			Texture2D tex =  www.texture;
			if (tex != null) {
				GlobalSNS.AddPicture(id, tex);

				GlobalData.m_player.m_rankManager.SetRankPicture(id, tex);
			}
		}
	}

	/// <summary>
	/// Does for received requests what FacebookLoadRankingPictures does for ranked users, asking
	/// for the square picture and passing results to SetRequestPicture.
	/// </summary>
	public void FacebookLoadRequestPictures() {
		Debug.Log(">> FacebookLoadRequestPictures()");
		
		GlobalData.m_fbProcessing = true;
		
		for (int i = 0 ; i < GlobalSNS.GetAppRequestsCount() ; i++) {
			Hashtable appRequest = GlobalSNS.GetAppRequest(i);

			if (appRequest != null) {
				string id = appRequest["id"].ToString();
				Texture2D pic = GlobalSNS.GetPicture(id);
				if (pic == null) {
				string pictureUrl = "https://graph.facebook.com/"+id+"/picture?type=square";
				WWW www = new WWW(pictureUrl);
				StartCoroutine(WaitForRequestAppRequestPicture(www, id));
			}else {
					GlobalData.m_player.m_rankManager.SetRequestPicture(id, pic);
				}
			}
		}
	}
	
	IEnumerator WaitForRequestAppRequestPicture(WWW www, string id) {
		yield return www;
		
		Debug.Log(">> Apprequest Response");
		// check for errors
		if (www.error == null) {
			// assign texture
			Texture2D tex =  www.texture;
			if (tex != null) {
				GlobalSNS.AddPicture(id, tex);
				
				GlobalData.m_player.m_rankManager.SetRequestPicture(id, tex);
			}
		}
	}



	void fbUIInvite() {
		if (!IsInternetFBAvailable()) {
			return;
		}
		
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add("app_id", GlobalSNS.m_appID);
		dict.Add("message", "Join & Play Dino Boy!");
		dict.Add("data", "INVITATION");
		FacebookAndroid.showDialog("apprequests", dict);
	}


	/// <summary>
	/// Posts the last Facebook score with a store link and image, and hides the post button at
	/// once, whatever the outcome.
	/// </summary>
	void FacebookPostHighScore() {
		if (!GlobalData.m_internetConnection || !GlobalSNS.m_isFBLoggedIn) {
			return;
		}

		int num = GlobalSNS.m_fbScore;
		
		Facebook.instance.postMessageWithLinkAndLinkToImage("New High Score: "+num.ToString(), "https://play.google.com/store/apps/details?id=com.examplestudio.dinoboyrushgame", "DinoBoy Rush", "http://www.studio.example/dinoboyrush/dinoboyrush_screenshot.jpg", "DinoBoy Rush", FacebookPostHighScoreHandler);
	
		NGUITools.SetActive(m_fbHighScorePostButton, false);
	}

	/// <summary>
	/// A successful post grants half of the run's stars, rounded down, so 45 stars give 22.
	/// </summary>
	void FacebookPostHighScoreHandler( string error, object result ) {
		Debug.Log("FacebookPostHighScoreHandler");
		if (error != null) {
			Debug.LogError(error);
		}


		// first, validate that no errors occurred
		if (error != null || result == null) {
			return;
		}
		
		Debug.Log("GlobalData.m_starCount = "+GlobalData.m_starCount);
		int num = GlobalData.m_starCount / 2;

		GlobalStorage.AddStar(num);






	}



	void FacebookPostLongDistance() {
		int num = GlobalStorage.m_maxDistance;

		Facebook.instance.postMessageWithLinkAndLinkToImage("New Longest Distance: "+num.ToString()+"m", "http://www.studio.example", "DinoBoy Rush", "http://www.studio.example/titlescreen.PNG", "DinoBoy Rush", FacebookPostLongDistanceHandler);
		
		NGUITools.SetActive(m_fbHighScorePostButton, false);
	}
	
	/// <summary>
	/// Uses the same reward rule as the high-score post: half the run's stars, rounded down.
	/// </summary>
	void FacebookPostLongDistanceHandler( string error, object result ) {
		Debug.Log("FacebookPostLongDistanceHandler");
		if (error != null) {
			Debug.LogError(error);
		}
		
		
		// first, validate that no errors occurred
		if (error != null || result == null) {
			return;
		}
		
		Debug.Log("GlobalData.m_starCount = "+GlobalData.m_starCount);
		int num = GlobalData.m_starCount / 2;
		
		GlobalStorage.AddStar(num);



	}

	/// <summary>
	/// Each call sends one like request chosen by the static counter and schedules itself again in
	/// three seconds. Four requests go out about three seconds apart, and later calls stop at the
	/// counter check. The log line keeps only the text before the first ampersand, so the access
	/// token stays out of the log.
	/// </summary>
	void FacebookPostLike() {
		if (like > 3) {
			return;
		}

		Debug.Log("FacebookPostLike() "+like);

		string url = string.Empty;
		if (like == 0) {
			url = GlobalSNS.m_userID+"/og.likes?object="+GlobalSNS.m_fbCommunityPage+"&access_token="+FacebookAndroid.getAccessToken();
		} else if (like == 1) {
			url = GlobalSNS.m_userID+"/og.likes?object="+GlobalSNS.m_fbCommunityPageId+"&access_token="+FacebookAndroid.getAccessToken();
		} else if (like == 2) {
			url = GlobalSNS.m_fbCommunityPageId+"/og.likes";
		} else if (like == 3) {
			url = GlobalSNS.m_fbCommunityPageId+"/likes";
		}
		
		Debug.Log(url.Split('&')[0]);
		
		like++;

		Facebook.instance.graphRequest(url, Prime31.HTTPVerb.POST, FacebookPostLikeReceiveHandler);

		Invoke("FacebookPostLike", 3.0f);
	}

/// <summary>
/// Each successful like request calls FreeStarFacebook(300), opens the cash shop and refreshes the
/// shop's star labels.
/// </summary>
void FacebookPostLikeReceiveHandler( string error, object result ) {
		Debug.Log("FacebookPostLikeReceiveHandler");
		if (error != null) {
			Debug.LogError(error);
		}
		
		
		// first, validate that no errors occurred
		if (error != null || result == null) {
			return;
		}

		GlobalStorage.FreeStarFacebook(300);
		BroadcastMessage("OpenCashShop");
		UpdateStarShop();

	}


	/// <summary>
	/// Shows the loading screen while posting; the handler hides it before checking the result.
	/// </summary>
	void FacebookPostFreeStar() {
		int num = GlobalSNS.m_fbScore;

		m_facebookMsg.text = "Posting...";
		SetActiveFacebookLoadingScreen(true);

Facebook.instance.postMessageWithLinkAndLinkToImage("Play DinoBoy Rush on Android!", "https://play.google.com/store/apps/details?id=com.examplestudio.dinoboyrushgame", "DinoBoy Rush", "http://www.studio.example/dinoboyrush/dinoboyrush_screenshot.jpg", "DinoBoy Rush", FacebookPostFreeStarHandler);
	}
	
	void FacebookPostFreeStarHandler( string error, object result ) {
		Debug.Log("FacebookPostFreeStarHandler");
		SetActiveFacebookLoadingScreen(false);

		if (error != null) {
			Debug.LogError(error);
		}
		
		
		// first, validate that no errors occurred
		if (error != null || result == null) {
			return;
		}
		
		GlobalStorage.FreeStarFacebook(300);
		BroadcastMessage("OpenCashShop");
		UpdateStarShop();
		
	}




	/// <summary>
	/// Without a Twitter session it only initializes the plugin with the stored consumer key, and
	/// posts nothing in this call.
	/// </summary>
	void PostTwitter() {
		Debug.Log("PostTwitter");
		bool isLoggedIn = TwitterAndroid.isLoggedIn();

		if (isLoggedIn) {
			Debug.Log("LoggedIn");
			PostTwitterWithPicture();
		} else {
			Debug.Log("Init");
			TwitterAndroid.init(GlobalSNS.m_twConsumerKey, GlobalSNS.m_twConsumerSecret);
		}
	}

	/// <summary>
	/// Encodes m_twitterPic to PNG bytes for the image upload, so the texture must be readable for
	/// EncodeToPNG.
	/// </summary>
	public void PostTwitterWithPicture() {
		Debug.Log("PostTwitterWithPicture");
		byte[] pngData = m_twitterPic.EncodeToPNG();
		TwitterAndroid.postUpdateWithImage("[iOS/Android] I just started playing an awesome game called DinoBoy Rush. https://www.facebook.com/appcenter/dinoboyrush", pngData);
	}








	

	/// <summary>
	/// First network step: fetches the update page with a time-stamped query and lets
	/// WaitForRequestCheckUpdate choose between an update prompt and InitInternet.
	/// </summary>
	public void CheckUpdate() {
		Debug.Log(">> CheckUpdate()");

		SetActiveFacebookLoadingScreen(true);
		m_facebookMsg.text = "Checking Update";

		GlobalData.m_fbProcessing = true;

		string url = "http://www.studio.example/dinoboyrush/update.html?a="+Time.time;
		WWW www = new WWW(url);
		StartCoroutine(WaitForRequestCheckUpdate(www));
	}
	/// <summary>
	/// A failed request marks the connection offline and goes straight to InitInternet. A reply is
	/// read as a version, a bar, then text, and a version newer than m_version shows the update
	/// popup: 1.3 against 1.2 prompts, 1.2 does not.
	/// </summary>
	IEnumerator WaitForRequestCheckUpdate(WWW www) {


	yield return www;
	                                    

	bool pass = false;
	// check for errors
	if (www.error == null)
	{
		Debug.Log("WWW Ok!: " + www.text);

		GlobalData.m_internetConnection = true;
	} else {

		Debug.Log("WWW Error: " + www.error);

		GlobalData.m_internetConnection = false;
		pass = true;
	}


	if (pass) {
		InitInternet();
	} else {
		string[] str = www.text.Split('|');
		float version = 0f;
		string desc = string.Empty;
		// An answer that is not VERSION|TEXT, such as a network's sign-in page, counts as no update.
		if (str.Length > 1 && float.TryParse(str[0], System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out version)) {
			desc = str[1];
		}



		// The loading screen is hidden only on the prompt path; the InitInternet path keeps it up.
		if (version > m_version) {
			string msg = desc;
			ShowPopUpMsgBox(true, "New Update Available!", msg, "UpdateYes", "UpdateNo", string.Empty);
			SetActiveFacebookLoadingScreen(false);
		} else {
			InitInternet();
		}
	}

	yield return null;
	}
/// <summary>
/// Opens the store page; the popup stays up, and InitInternet is not started on this path.
/// </summary>
void UpdateYes() {
		Application.OpenURL ("market://details?id=com.examplestudio.dinoboyrushgame");
}
/// <summary>
/// Declining closes the popup and continues the normal startup through InitInternet.
/// </summary>
void UpdateNo() {
		ShowPopUpMsgBox(false,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty);
		InitInternet();
}

/// <summary>
/// Runs only the connectivity probe and logs the outcome; CheckInternet still shows the loading
/// screen and sets m_fbProcessing.
/// </summary>
public void PingTest() {
		CheckInternet("PingTest");
}

void PingTestSuccess() {
		Debug.Log("PingTestSuccess");
}

void PingTestFail() {
		Debug.Log("PingTestFail");
}







	
	/// <summary>
	/// The Ex methods call the Android Facebook plugin directly, with no flags, loading screen or
	/// follow-up, and log results through completionHandler.
	/// </summary>
	public void FacebookInitEx() {
		FacebookAndroid.init(false);
	}
	
	public void FacebookLoginEx() {
		string[] read = new string[]{"email", "user_birthday", "user_location", "user_games_activity", "friends_games_activity"};
		FacebookAndroid.loginWithReadPermissions(read);
	}
	
	public void FacebookLoginPublishEx() {
		Debug.Log("FacebookLoginPublishEx()");
		string[] read = new string[]{"publish_actions"};
		FacebookAndroid.reauthorizeWithPublishPermissions(read, FacebookSessionDefaultAudience.Everyone);
	}
	
	public void FacebookLogoutEx() {
		FacebookAndroid.logout();
	}
	
	public void FacebookValidEx() {
		bool isLoggedIn = FacebookAndroid.isSessionValid();
		Debug.Log( "Is session valid?: " + isLoggedIn );
	}
	
	public void FacebookSessionTokenEx() {
		string token = FacebookAndroid.getAccessToken();
		Debug.Log( "session token present: " + !string.IsNullOrEmpty(token) );
	}
	
	public void FacebookScoreEx() {
		string url = "YOUR_FACEBOOK_APP_ID/scores?fields=score";
		Facebook.instance.graphRequest(url, Prime31.HTTPVerb.GET, completionHandler);
	}
	
	public void FacebookMeEx() {
		Facebook.instance.graphRequest("me", completionHandler);
	}
	
	public void FacebookLoginMeEx() {
		bool isLoggedIn = FacebookAndroid.isSessionValid();
		if (isLoggedIn) {
			string token = FacebookAndroid.getAccessToken();
			Debug.Log( "session token present: " + !string.IsNullOrEmpty(token) );
			
			Facebook.instance.graphRequest("me", completionHandler);
		}
	}
	
	/// <summary>
	/// Logs the error, or otherwise the whole result through Utils.logObject.
	/// </summary>
	void completionHandler(string error, object result) {
		if (error != null) {
			Debug.LogError(error);
		} else {
			Utils.logObject(result);
		}
	}
}
