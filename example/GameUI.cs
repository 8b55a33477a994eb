// The UI half of the "Game" scene, as its scene file would hold it: the UI root and every panel,
// widget and button its scripts use. Objects are named after the fields that hold them (without
// the "m_" prefix; array items get their index appended); buttons that no field holds are named
// "button" + the function they send. Art is a blank placeholder; texts are short plain placeholders.
//
// All the UI scripts sit on the one root object "UIManager", as the scripts expect: UIManager
// broadcasts InitOption, UpdateMedal, OpenShopMenu ... to the others, and one button message such
// as OpenShopMenu or OpenOptionMenu reaches UIManager and UIShop/UIOption together. UIManager comes
// before UIShop so that its recursive activation of the shop runs before UIShop picks the panels.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Set by BuildGameUI and read by LinkGameUI, so BuildGameUI must run first: while this is
	/// still null, the GetComponent calls in LinkGameUI throw a NullReferenceException.
	/// </summary>
	static GameObject s_uiRoot;

	// ---- helpers of the UI half ----

	/// <summary>A sprite that sends functionName to target when clicked.</summary>
	static GameObject UiButton(string name, GameObject parent, GameObject target, string functionName, string spriteName = "button")
	{
		// The clickable object is the sprite's own GameObject, so art, message and any later
		// components share one object. Callers that need the sprite again get it back with
		// GetComponent<UISprite>().
		GameObject go = Sprite(name, parent, spriteName).gameObject;
		// NGUI's UIButtonMessage sends functionName to target when the object is clicked. Because
		// every target here is the root, the message reaches each script on the root that has a
		// method of that name.
		UIButtonMessage message = go.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = functionName;
		return go;
	}

	static UIImageButton UiImageButton(string name, GameObject parent, GameObject target, string functionName, string spriteName = "button")
	{
		// UIImageButton goes on the same object that already holds the sprite and the message, so
		// one object swaps its images and sends the function.
		return UiButton(name, parent, target, functionName, spriteName).AddComponent<UIImageButton>();
	}

	/// <summary>A shop button: its own sprite, then children icon (0), title (1), price label (2), currency sprite (3).</summary>
	static UIImageButton UiShopButton(string name, GameObject parent, GameObject target, string functionName,
		string priceName, string title, out UILabel price, out UILabel titleLabel)
	{
		// The button's own sprite is always "btn_ss1", whatever spriteName the caller would pass
		// to UiImageButton.
		UIImageButton button = UiImageButton(name, parent, target, functionName, "btn_ss1");
		// The icon's sprite name comes from the button's object name. For example, "buttonBox"
		// gives "icon_buttonBox".
		Sprite("icon", button.gameObject, "icon_" + name);
		// The title label goes out to the caller. BuildUIShop collects the titles of item buttons
		// and drops those of upgrade buttons.
		titleLabel = Label("title", button.gameObject, title);
		// The price label starts with empty text. Here only the warp price is filled; it is set
		// right after its button is built.
		price = Label(priceName, button.gameObject, "");
		Sprite("currency", button.gameObject, "btn_ss2");
		return button;
	}

	static UICheckbox UiCheckbox(string name, GameObject parent, GameObject target, string functionName, bool startsChecked)
	{
		// A checkbox is a plain UiButton with "checkbox" art, so clicking it still sends
		// functionName to target on top of toggling.
		GameObject go = UiButton(name, parent, target, functionName, "checkbox");
		UICheckbox box = go.AddComponent<UICheckbox>();
		// The on/off pairs in BuildUIManager pass a value and its negation, so exactly one box of
		// each such pair starts checked.
		box.startsChecked = startsChecked;
		return box;
	}

	static AudioSource UiSound(string name, GameObject parent, float length, bool loop)
	{
		// The source and its clip get the same name. Music entries pass long lengths with loop on,
		// and one-shot effects pass short lengths with loop off.
		AudioSource source = Add<AudioSource>(name, parent);
		source.clip = Clip(name, length);
		source.loop = loop;
		return source;
	}

	/// <summary>Digit sprites name0, name1 ... (least significant first).</summary>
	static GameObject[] UiDigits(string name, GameObject parent, int count)
	{
		// For a count of 7 the objects are name0 to name6, and all start on the "Score_0" sprite.
		GameObject[] digits = new GameObject[count];
		for (int i = 0; i < count; i++) digits[i] = Sprite(name + i, parent, "Score_0").gameObject;
		return digits;
	}

	/// <summary>One leaderboard (type 0) or gift-request (type 1) row.</summary>
	static Rank UiRank(string name, GameObject parent, int type)
	{
		// m_type tells the row which gift button it keeps. Type 0 is used for the leaderboard, the
		// rank-change pair and the own row; type 1 only for requests.
		Rank rank = Add<Rank>(name, parent);
		GameObject go = rank.gameObject;
		rank.m_type = type;
		rank.m_frame = Add<UITiledSprite>("frame", go);
		rank.m_frame.spriteName = "rank_frame";
		rank.m_rank = Label("rank", go);
		rank.m_userName = Label("userName", go);
		rank.m_score = Label("score", go);
		rank.m_userPic = Add<UITexture>("userPic", go);
		rank.m_userPic.mainTexture = Blank();
		// Both gift buttons target the row's own object, not the UI root. GiftSend and GiftReceive
		// therefore reach the Rank script of that one row.
		rank.m_sendGiftButton = UiButton("sendGiftButton", go, go, "GiftSend", "btn_gift_send");
		rank.m_recvGiftButton = UiButton("recvGiftButton", go, go, "GiftReceive", "btn_gift_recv");
		// A leaderboard row draws no receive button, a request row no send button.
		(type == 0 ? rank.m_recvGiftButton : rank.m_sendGiftButton).GetComponent<UISprite>().enabled = false;
		return rank;
	}

	static GameObject UiScroll(string name, GameObject parent)
	{
		// NGUI's UIDraggablePanel makes the object's children draggable as one scrolling list.
		// Each list below puts its rows, labels or buttons under such an object.
		GameObject go = Make(name, parent);
		go.AddComponent<UIDraggablePanel>();
		return go;
	}

	static void UiHide(params GameObject[] objects)
	{
		// SetActiveRecursively(false) deactivates each object together with all of its children. A
		// null entry throws a NullReferenceException and stops the remaining objects from being
		// hidden.
		foreach (GameObject go in objects) go.SetActiveRecursively(false);
	}

	static string[] UiList(System.Collections.ArrayList list)
	{
		// Entries keep their order, and each is turned into text with ToString. An empty list
		// gives an empty array; a null entry throws.
		string[] items = new string[list.Count];
		for (int i = 0; i < list.Count; i++) items[i] = list[i].ToString();
		return items;
	}

	// ---- the UI half ----

	static void BuildGameUI()
	{
		// Saved options, costume lists and prices are what the scene's widgets start from.
		GlobalStorage.Initialize();

		// The root is both the parent of every panel and the target of every button, so one button
		// message reaches all the scripts added below.
		GameObject root = s_uiRoot = Make("UIManager");
		root.AddComponent<UIRootEx>();
		UIManager ui = root.AddComponent<UIManager>();
		UIShop shop = root.AddComponent<UIShop>();
		UIOption option = root.AddComponent<UIOption>();
		UIHowToPlay how = root.AddComponent<UIHowToPlay>();
		UIMainMenu menu = root.AddComponent<UIMainMenu>();
		UIAchievement achievement = root.AddComponent<UIAchievement>();
		UIGameHUD hud = root.AddComponent<UIGameHUD>();
		RankManager ranks = root.AddComponent<RankManager>();
		// Only attached here; nothing in this file sets their fields.
		root.AddComponent<GoogleIABEventListener>();
		root.AddComponent<FacebookEventListener>();
		root.AddComponent<GameCenter>();
		// This object is made from a name only, without the root as the parent argument.
		Add<AdColonyManager>("AdColonyManager");

		// The builders take the scripts whose fields they fill. The shop and HUD builders also
		// take UIManager, because their top panels are stored in its fields, such as m_shop and
		// m_game_move.
		BuildUIManager(root, ui, menu, ranks, achievement, option);
		BuildUIShop(root, ui, shop);
		BuildUIHowToPlay(root, how);
		BuildUIGameHUD(root, ui, hud);
	}

	static void BuildUIManager(GameObject root, UIManager ui, UIMainMenu menu, RankManager ranks, UIAchievement achievement, UIOption option)
	{
		// The version label is created with no text here.
		ui.m_version = 1.0f;
		ui.m_versionLabel = Label("versionLabel", root);

		GameObject sounds = Make("sounds", root);
		ui.m_soundMainMenu = UiSound("soundMainMenu", sounds, 60f, true);
		ui.m_soundGamePlay = new AudioSource[5];
		// Five looping tracks, soundGamePlay0 to soundGamePlay4, all 90 long; m_soundGamePlay[i]
		// holds track i.
		for (int i = 0; i < 5; i++) ui.m_soundGamePlay[i] = UiSound("soundGamePlay" + i, sounds, 90f, true);
		ui.m_soundGameClear = UiSound("soundGameClear", sounds, 4f, false);
		ui.m_soundGameOver = UiSound("soundGameOver", sounds, 4f, false);
		ui.m_soundPowerUp = UiSound("soundPowerUp", sounds, 1f, false);
		ui.m_soundPowerDown = UiSound("soundPowerDown", sounds, 1f, false);
		ui.m_soundBoxOpen = UiSound("soundBoxOpen", sounds, 2f, false);
		ui.m_soundBoxStart = UiSound("soundBoxStart", sounds, 3f, false);
		ui.m_soundBoxStop = UiSound("soundBoxStop", sounds, 1f, false);
		ui.m_twitterPic = Blank();

		ui.m_background = Sprite("background", root, "main_bg").gameObject;
		ui.m_gamemode = Make("gamemode", root);
		Label("gamemodeLabel", ui.m_gamemode, "Game mode");

		// Main menu: star and egg counts, the buttons, and the ranking/request/stat/option panels
		// it switches between.
		GameObject main = ui.m_mainmenu = Make("mainmenu", root);
		ui.m_mainmenu_star = Label("mainmenu_star", main);
		ui.m_mainmenu_egg = Label("mainmenu_egg", main);
		// The "TUTORIAL" text is only the start label's first value; the label sits inside the
		// start button, so it moves and hides with it.
		GameObject start = UiButton("buttonLoadGame", main, root, "LoadGame", "btn_start");
		ui.m_startButtonLabel = Label("startButtonLabel", start, "TUTORIAL");
		UiButton("buttonOpenStartWindow", main, root, "OpenStartWindow");
		UiButton("buttonOpenShopMenu", main, root, "OpenShopMenu");
		UiButton("buttonOpenOptionMenu", main, root, "OpenOptionMenu");
		ui.m_how = UiButton("how", main, root, "OpenHowToPlay");
		UiButton("buttonOpenStatMenu", main, root, "OpenStatMenu");
		UiButton("buttonOpenHomeMenu", main, root, "OpenHomeMenu");
		GameObject messages = UiButton("buttonOpenMessageBoxMenu", main, root, "OpenMessageBoxMenu");
		// The count label is a child of the message button and starts at "0".
		ui.m_msgCount = Label("msgCount", messages, "0");
		ui.m_fbLoginButton = UiButton("fbLoginButton", main, root, "FacebookLogin");
		// Stored as a GameObject, not as a UILabel, so only its active state is reachable through
		// this field.
		ui.m_fbLoginLabel = Label("fbLoginLabel", main).gameObject;
		UiButton("buttonInvite", main, root, "fbUIInvite");

		ui.m_rankingPanel = Make("rankingPanel", main);
		GameObject rankList = UiScroll("rankList", ui.m_rankingPanel);
		// Ten leaderboard rows, rank0 to rank9, in one draggable list. RankManager indexes them 0
		// to 9.
		ranks.m_rank = new Rank[10];
		for (int i = 0; i < 10; i++) ranks.m_rank[i] = UiRank("rank" + i, rankList, 0);

		ui.m_msgBoxPanel = Make("msgBoxPanel", main);
		GameObject requestList = UiScroll("requestList", ui.m_msgBoxPanel);
		// Ten request rows of type 1. Each shows a receive button and draws no send sprite.
		ranks.m_appRequests = new Rank[10];
		for (int i = 0; i < 10; i++) ranks.m_appRequests[i] = UiRank("appRequests" + i, requestList, 1);

		ui.m_statPanel = Make("statPanel", main);
		GameObject statList = UiScroll("statList", ui.m_statPanel);
		ui.m_stat_hiScore = Label("stat_hiScore", statList);
		ui.m_stat_longestRun = Label("stat_longestRun", statList);
		ui.m_stat_mostStars = Label("stat_mostStars", statList);
		ui.m_stat_totalPlay = Label("stat_totalPlay", statList);
		ui.m_stat_totalDistance = Label("stat_totalDistance", statList);
		ui.m_stat_totalStars = Label("stat_totalStars", statList);
		ui.m_stat_totalBossClear = Label("stat_totalBossClear", statList);
		ui.m_gameCenter_Achievements = Label("gameCenter_Achievements", statList, "Achievements");
		// Thirteen medals, medal0 to medal12, sit in the stat list and all start as "medal_off".
		// UIAchievement indexes them 0 to 12.
		achievement.m_medal = new UISprite[13];
		for (int i = 0; i < 13; i++) achievement.m_medal[i] = Sprite("medal" + i, statList, "medal_off");

		// Options: one checkbox per choice, each sending its choice when clicked; the saved values
		// are what they start checked with.
		ui.m_option = Make("option", main);
		// The option panel is made draggable directly instead of through UiScroll, so the
		// checkboxes are direct children of the draggable panel.
		GameObject panel = option.panelOption = Make("panelOption", ui.m_option);
		panel.AddComponent<UIDraggablePanel>();
		// Sound on starts checked only when the saved value is exactly 1. Any other value, such as
		// 0 or 2, checks sound off instead.
		option.m_soundOn = UiCheckbox("soundOn", panel, root, "SoundOn", GlobalStorage.m_optionSound == 1);
		option.m_soundOff = UiCheckbox("soundOff", panel, root, "SoundOff", GlobalStorage.m_optionSound != 1);
		// The control pair tests two separate values, 1 and 2. A saved value of 3, or any other,
		// leaves neither box checked.
		option.m_controlButton = UiCheckbox("controlButton", panel, root, "ControlButton", GlobalStorage.m_optionControl == 1);
		option.m_controlTilt = UiCheckbox("controlTilt", panel, root, "ControlTilt", GlobalStorage.m_optionControl == 2);
		// Slide and extended tilt are plain buttons with no checkbox, so nothing here shows which
		// of them is chosen.
		UiButton("buttonControlSlide", panel, root, "ControlSlide");
		UiButton("buttonControlTiltEx", panel, root, "ControlTiltEx");
		option.m_vibeOn = UiCheckbox("vibeOn", panel, root, "VibeOn", GlobalStorage.m_optionVibe == 1);
		option.m_vibeOff = UiCheckbox("vibeOff", panel, root, "VibeOff", GlobalStorage.m_optionVibe != 1);
		option.m_TutorialOn = UiCheckbox("TutorialOn", panel, root, "TutorialOn", GlobalStorage.m_tutorialON == 1);
		option.m_TutorialOff = UiCheckbox("TutorialOff", panel, root, "TutorialOff", GlobalStorage.m_tutorialON != 1);
		UiButton("buttonCloseOptionMenu", panel, root, "CloseOptionMenu");

		// The main menu's mode buttons with their locks (UIMainMenu sets the locks each time the main
		// menu opens); the start window: the warp start and close.
		GameObject window = ui.m_startWindow = Make("startWindow", root);
		// The mode buttons and locks are children of the main menu, not of the start window. The
		// menu keeps their sprites, not their objects.
		menu.m_buttonBeginner = UiButton("buttonBeginner", main, root, "StartBeginnerMode").GetComponent<UISprite>();
		menu.m_lockBeginner = Sprite("lockBeginner", main, "lock");
		menu.m_buttonAdvanced = UiButton("buttonAdvanced", main, root, "StartAdvancedMode").GetComponent<UISprite>();
		menu.m_lockAdvanced = Sprite("lockAdvanced", main, "lock");
		// The challenge button sends LoadGame, the same function as buttonLoadGame.
		menu.m_buttonChallenge = UiButton("buttonChallenge", main, root, "LoadGame").GetComponent<UISprite>();
		menu.m_lockChallenge = Sprite("lockChallenge", main, "lock");
		// The start window itself holds only the warp start and the close button.
		UiButton("buttonLoadGameWarp", window, root, "LoadGameWarp");
		UiButton("buttonCloseStartWindow", window, root, "CloseStartWindow");

		ui.m_facebookLoadingScreen = Make("facebookLoadingScreen", root);
		ui.m_facebookMsg = Label("facebookMsg", ui.m_facebookLoadingScreen);

		// First-run choice of controls.
		ui.m_control = Make("control", root);
		Label("controlLabel", ui.m_control, "Choose your controls");
		// These send the same functions as the option checkboxes, so the first-run choice and the
		// option panel reach one handler. ControlSwipe is sent only from here.
		UiButton("buttonControlButton", ui.m_control, root, "ControlButton");
		UiButton("buttonControlTilt", ui.m_control, root, "ControlTilt");
		UiButton("buttonControlSwipe", ui.m_control, root, "ControlSwipe");

		ui.m_loading = Make("loading", root);
		Label("loadingLabel", ui.m_loading, "Loading");
		// The tip label starts with no text; the five tips follow.
		ui.m_loadingTip = Label("loadingTip", ui.m_loading);
		ui.m_tips = new string[] {
			"Tip: swipe or tap to change lanes.",
			"Tip: jump over low obstacles.",
			"Tip: slide under high obstacles.",
			"Tip: collect letters to spell a bonus word.",
			"Tip: upgrade power-ups in the shop.",
		};

		// Message box: UIManager.ShowPopUpMsgBox sets each button's function.
		ui.m_popUp = Make("popUp", root);
		ui.m_popUpTitle = Label("popUpTitle", ui.m_popUp);
		ui.m_popUpMessage = Label("popUpMessage", ui.m_popUp);
		// All three buttons start by sending ClosePopUp. They differ only in their sprites, yes,
		// no and ok.
		ui.m_popUpYes = UiButton("popUpYes", ui.m_popUp, root, "ClosePopUp", "btn_yes");
		ui.m_popUpNo = UiButton("popUpNo", ui.m_popUp, root, "ClosePopUp", "btn_no");
		ui.m_popUpOK = UiButton("popUpOK", ui.m_popUp, root, "ClosePopUp", "btn_ok");

		// Game over (index 0 of the tag arrays) and game clear (index 1).
		ui.m_tagHighScore = new UISprite[2];
		ui.m_tagLongDistance = new UISprite[2];
		ui.m_tagMostStars = new UISprite[2];
		ui.m_newAchievement = new UILabel[2];
		ui.m_newAchievementTitle = new UILabel[2];
		ui.m_newAchievementTag = new UISprite[2];
		ui.m_gameOver = Make("gameOver", root);
		GameObject overList = UiScroll("gameOverList", ui.m_gameOver);
		ui.m_gameOver_score = Label("gameOver_score", overList);
		ui.m_gameOver_distance = Label("gameOver_distance", overList);
		ui.m_gameOver_star = Label("gameOver_star", overList);
		ui.m_gameOver_hiScore = Label("gameOver_hiScore", overList);
		ui.m_gameOver_maxDistance = Label("gameOver_maxDistance", overList);
		// Slot 0 is filled here: tagHighScore0, newAchievement0 and the others go into the game
		// over list.
		ResultTags(ui, overList, 0);
		UiButton("buttonGameOverRetry", ui.m_gameOver, root, "GameOverRetry");
		UiButton("buttonGameOverShop", ui.m_gameOver, root, "GameOverShop");
		UiButton("buttonGameOverMenu", ui.m_gameOver, root, "GameOverMenu");
		// Only the game over panel has the post-high-score button; the clear panel has none.
		ui.m_fbHighScorePostButton = UiButton("fbHighScorePostButton", ui.m_gameOver, root, "FacebookPostHighScore");

		ui.m_gameClear = Make("gameClear", root);
		GameObject clearList = UiScroll("gameClearList", ui.m_gameClear);
		ui.m_gameClear_score = Label("gameClear_score", clearList);
		ui.m_gameClear_distance = Label("gameClear_distance", clearList);
		ui.m_gameClear_star = Label("gameClear_star", clearList);
		ui.m_gameClear_hiScore = Label("gameClear_hiScore", clearList);
		ui.m_gameClear_maxDistance = Label("gameClear_maxDistance", clearList);
		// Slot 1 puts tagHighScore1 and the rest into the game clear list.
		ResultTags(ui, clearList, 1);
		UiButton("buttonGameClearRetry", ui.m_gameClear, root, "GameClearRetry");
		UiButton("buttonGameClearShop", ui.m_gameClear, root, "GameClearShop");
		UiButton("buttonGameClearMenu", ui.m_gameClear, root, "GameClearMenu");

		ui.m_pause = Make("pause", root);
		Label("pauseLabel", ui.m_pause, "PAUSE");
		UiButton("buttonPauseResume", ui.m_pause, root, "PauseResume");
		UiButton("buttonPauseRetry", ui.m_pause, root, "PauseRetry");
		UiButton("buttonPauseMenu", ui.m_pause, root, "PauseMenu");

		ui.m_rankChange = Make("rankChange", root);
		Clips(ui.m_rankChange, 3f, "rank_change");
		// Both rows are leaderboard-type rows, so their receive sprites are turned off like those
		// of the ranking list.
		ui.m_rankFriend = UiRank("rankFriend", ui.m_rankChange, 0);
		ui.m_rankMe = UiRank("rankMe", ui.m_rankChange, 0);

		// Revive offer: its slider runs down over five seconds.
		ui.m_rebirth = Make("rebirth", root);
		// The slider is made but kept in no field; only the rebirth panel holds it.
		Add<UISlider>("rebirthTimer", ui.m_rebirth);
		ui.m_rebirthEgg = Label("rebirthEgg", ui.m_rebirth);
		ui.m_rebirthEggCount = Label("rebirthEggCount", ui.m_rebirth);
		UiButton("buttonRebirthOK", ui.m_rebirth, root, "RebirthOK");
		UiButton("buttonRebirthNo", ui.m_rebirth, root, "RebirthNo");

		// Buying eggs or stars during a run (UIShop takes the packs).
		ui.m_directEggBuy = Make("directEggBuy", root);
		Label("directEggBuyLabel", ui.m_directEggBuy, "Not enough eggs");
		// These send the same functions as the matching buttons of the shop's star panel, so
		// buying during a run and buying in the shop share one handler. Only the object names
		// carry "Direct".
		UiButton("buttonPopUpEgg099Direct", ui.m_directEggBuy, root, "PopUpEgg099");
		UiButton("buttonPopUpEgg299Direct", ui.m_directEggBuy, root, "PopUpEgg299");
		UiButton("buttonPopUpEgg499Direct", ui.m_directEggBuy, root, "PopUpEgg499");
		UiButton("buttonCloseDirectEggBuy", ui.m_directEggBuy, root, "CloseDirectEggBuy");
		ui.m_directStarBuy = Make("directStarBuy", root);
		Label("directStarBuyLabel", ui.m_directStarBuy, "Not enough stars");
		UiButton("buttonPopUp099Direct", ui.m_directStarBuy, root, "PopUp099");
		UiButton("buttonPopUp299Direct", ui.m_directStarBuy, root, "PopUp299");
		UiButton("buttonPopUp499Direct", ui.m_directStarBuy, root, "PopUp499");
		UiButton("buttonCloseDirectStarBuy", ui.m_directStarBuy, root, "CloseDirectStarBuy");

		// The main menu, the background and the ranking panel are left out of this list. So the
		// main menu starts visible, with the ranking panel as its only open sub-panel.
		UiHide(ui.m_startWindow, ui.m_facebookLoadingScreen, ui.m_control, ui.m_loading, ui.m_popUp, ui.m_gameOver,
			ui.m_gameClear, ui.m_pause, ui.m_rankChange, ui.m_rebirth, ui.m_directEggBuy, ui.m_directStarBuy,
			ui.m_option, ui.m_statPanel, ui.m_msgBoxPanel, ui.m_gamemode);
	}

	/// <summary>
	/// i picks the slot and is appended to each object name: ResultTags(ui, clearList, 1) makes
	/// tagHighScore1 ... newAchievementTag1 in the clear list.
	/// </summary>
	static void ResultTags(UIManager ui, GameObject list, int i)
	{
		ui.m_tagHighScore[i] = Sprite("tagHighScore" + i, list, "tag_new");
		ui.m_tagLongDistance[i] = Sprite("tagLongDistance" + i, list, "tag_new");
		ui.m_tagMostStars[i] = Sprite("tagMostStars" + i, list, "tag_new");
		ui.m_newAchievementTitle[i] = Label("newAchievementTitle" + i, list, "New achievements");
		ui.m_newAchievement[i] = Label("newAchievement" + i, list);
		ui.m_newAchievementTag[i] = Sprite("newAchievementTag" + i, list, "tag_unlocked");
	}

	static void BuildUIShop(GameObject root, UIManager ui, UIShop shop)
	{
		// Every shop widget goes under this one object, which is hidden as a whole at the end of
		// this method.
		GameObject go = ui.m_shop = Make("shop", root);
		shop.m_background = Sprite("shopBackground", go, "shop_bg").gameObject;
		shop.m_star = Label("star", go);
		shop.m_egg = Label("egg", go);
		// Kept as a GameObject, apart from the m_star label above.
		shop.labelStarCount = Label("labelStarCount", go).gameObject;
		UiButton("buttonCloseShopMenu", go, root, "CloseShopMenu");

		// Tabs: each plays its clip while its panel is open.
		shop.m_animPowerup = UiButton("animPowerup", go, root, "OpenPanelPowerUps", "tab_powerup");
		// Each tab object carries its clip, 0.5 long, named after the tab.
		Clips(shop.m_animPowerup, 0.5f, "shop_tab_powerup");
		shop.m_animItem = UiButton("animItem", go, root, "OpenPanelItems", "tab_item");
		Clips(shop.m_animItem, 0.5f, "shop_tab_item");
		shop.m_animCostume = UiButton("animCostume", go, root, "OpenPanelCostumes", "tab_costume");
		Clips(shop.m_animCostume, 0.5f, "shop_tab_costume");
		shop.m_animStar = UiButton("animStar", go, root, "OpenPanelStars", "tab_star");
		Clips(shop.m_animStar, 0.5f, "shop_tab_star");

		// One title variable takes every button's title. Each call overwrites it, so a title has
		// to be saved right after its call or it is lost.
		UILabel title;
		// These lists keep the item order Mystery Box, Helmet, Mask, Glasses, Head Start 500m,
		// Head Start 1000m, Extra Life, Time Machine. itemName and itemDesc use the same order, so
		// index i is one item across all four arrays.
		List<UILabel> itemLabels = new List<UILabel>();
		List<UILabel> itemPrices = new List<UILabel>();

		// Upgrades: a level bar and a buy button each.
		shop.panelPowerups = Make("panelPowerups", go);
		GameObject ups = UiScroll("powerupList", shop.panelPowerups);
		// Each upgrade stores its button, its price label and a separate level bar. The bar sits
		// in the list beside the button, not inside it.
		shop.buttonX2 = UiShopButton("buttonX2", ups, root, "PopUpX2", "priceX2", "Double Size", out shop.priceX2, out title);
		shop.levelX2 = Sprite("levelX2", ups, "shop2_bar_empty");
		shop.buttonFireball = UiShopButton("buttonFireball", ups, root, "PopUpFire", "priceFire", "Fire Ball", out shop.priceFire, out title);
		shop.levelFireball = Sprite("levelFireball", ups, "shop2_bar_empty");
		shop.buttonInvincible = UiShopButton("buttonInvincible", ups, root, "PopUpInvincible", "priceInvincible", "Invincible", out shop.priceInvincible, out title);
		shop.levelInvincible = Sprite("levelInvincible", ups, "shop2_bar_empty");
		shop.buttonFly = UiShopButton("buttonFly", ups, root, "PopUpFly", "priceFly", "Fly", out shop.priceFly, out title);
		shop.levelFly = Sprite("levelFly", ups, "shop2_bar_empty");
		shop.buttonMinStar = UiShopButton("buttonMinStar", ups, root, "PopUpMin", "priceMin", "Star Value", out shop.priceMin, out title);
		shop.levelMinStar = Sprite("levelMinStar", ups, "shop2_bar_empty");
		shop.buttonMagnet = UiShopButton("buttonMagnet", ups, root, "PopUpMagnet", "priceMagnet", "Magnet", out shop.priceMagnet, out title);
		shop.levelMagnet = Sprite("levelMagnet", ups, "shop2_bar_empty");
		shop.buttonSandwatch = UiShopButton("buttonSandwatch", ups, root, "PopUpSandwatch", "priceSandwatch", "Sand Watch", out shop.priceSandwatch, out title);
		shop.levelSandwatch = Sprite("levelSandwatch", ups, "shop2_bar_empty");

		// Items: buy buttons and owned counts.
		shop.panelItems = Make("panelItems", go);
		GameObject items = UiScroll("itemList", shop.panelItems);
		shop.buttonBox = UiShopButton("buttonBox", items, root, "PopUpBox", "priceBox", "Mystery Box", out shop.priceBox, out title);
		itemLabels.Add(title); itemPrices.Add(shop.priceBox);
		shop.buttonHelmet = UiShopButton("buttonHelmet", items, root, "PopUpHelmet", "priceHelmet", "Helmet", out shop.priceHelmet, out title);
		itemLabels.Add(title); itemPrices.Add(shop.priceHelmet);
		shop.buttonMask = UiShopButton("buttonMask", items, root, "PopUpMask", "priceMask", "Mask", out shop.priceMask, out title);
		itemLabels.Add(title); itemPrices.Add(shop.priceMask);
		shop.buttonGlasses = UiShopButton("buttonGlasses", items, root, "PopUpGlasses", "priceGlasses", "Glasses", out shop.priceGlasses, out title);
		itemLabels.Add(title); itemPrices.Add(shop.priceGlasses);
		// The head start and extra life buttons are kept in no shop field; only their price labels
		// are stored.
		UiShopButton("buttonHead500", items, root, "PopUpHead500", "priceHead500", "Head Start 500m", out shop.priceHead500, out title);
		itemLabels.Add(title); itemPrices.Add(shop.priceHead500);
		UiShopButton("buttonHead1000", items, root, "PopUpHead1000", "priceHead1000", "Head Start 1000m", out shop.priceHead1000, out title);
		itemLabels.Add(title); itemPrices.Add(shop.priceHead1000);
		UiShopButton("buttonExtraLife", items, root, "PopUpExtraLife", "priceExtraLife", "Extra Life", out shop.priceExtraLife, out title);
		itemLabels.Add(title); itemPrices.Add(shop.priceExtraLife);
		// The warp's price label has no shop field, so its text is set once here from the stored
		// warp price and not kept for later updates.
		UILabel warpPrice;
		UiShopButton("buttonWarp", items, root, "PopUpWarp", "priceWarp", "Time Machine", out warpPrice, out title);
		warpPrice.text = GlobalStorage.m_priceWarp.ToString();
		itemLabels.Add(title); itemPrices.Add(warpPrice);
		// The count labels sit in the item list next to the buttons. The mystery box has no count
		// label.
		shop.labelCountGlasses = Label("labelCountGlasses", items);
		shop.labelCountHelmet = Label("labelCountHelmet", items);
		shop.labelCountMask = Label("labelCountMask", items);
		shop.labelCountHeadStart500 = Label("labelCountHeadStart500", items);
		shop.labelCountHeadStart1000 = Label("labelCountHeadStart1000", items);
		shop.labelCountExtraLife = Label("labelCountExtraLife", items);
		shop.labelCountWarp = Label("labelCountWarp", items);
		// Both arrays get eight entries, the same length as itemName and itemDesc.
		shop.itemLabel = itemLabels.ToArray();
		shop.itemPrice = itemPrices.ToArray();
		shop.itemName = new string[] { "Mystery Box", "Helmet", "Mask", "Glasses", "Head Start 500m", "Head Start 1000m", "Extra Life", "Time Machine" };
		shop.itemDesc = new string[] { "Random items", "Breaks one obstacle", "Saves you once", "Shows the way", "Start at 500m", "Start at 1000m", "One more life", "Start where you fell" };

		// Costumes: the details of the centred costume, and the list UICenterOnChild centres. The
		// text after '_' in each child's name picks the costume.
		shop.panelCostumes = Make("panelCostumes", go);
		GameObject costumes = shop.panelCostumes;
		// Buy and select both send SelectChar. The selected button has an empty function name.
		shop.m_charBuy = UiImageButton("charBuy", costumes, root, "SelectChar", "btn_buy");
		shop.m_charSelect = UiImageButton("charSelect", costumes, root, "SelectChar", "btn_select");
		shop.m_charSelected = UiImageButton("charSelected", costumes, root, "", "btn_selected");
		shop.m_charName = Label("charName", costumes);
		shop.m_charDesc = Label("charDesc", costumes);
		shop.m_charPrice = Label("charPrice", costumes);
		shop.m_charDiscountPrice = Label("charDiscountPrice", costumes);
		shop.m_charDiscountCondition = Label("charDiscountCondition", costumes);
		shop.m_charOR = Label("charOR", costumes, "OR");
		shop.m_charStar = Sprite("charStar", costumes, "icon_star");
		shop.m_charClass = Label("charClass", costumes);
		shop.m_charLock = Sprite("charLock", costumes, "lock");
		shop.m_charToUnlock = Label("charToUnlock", costumes);
		// The costume grid hangs from the shop object, not from panelCostumes, so it does not show
		// or hide with the costume panel's object.
		shop.panelCostumeGrid = UiScroll("panelCostumeGrid", go);
		shop.m_center = Add<UICenterOnChild>("center", shop.panelCostumeGrid);
		// Ten keys give the costume children char_dino ... char_dino6. For example, "char_fox" has
		// "fox" after its '_' and uses the sprite "costume_fox".
		string[] keys = { "dino", "fox", "panda", "moose", "dino1", "dino2", "dino3", "dino4", "dino5", "dino6" };
		shop.m_charImages = new Transform[keys.Length];
		for (int i = 0; i < keys.Length; i++)
		{
			shop.m_charImages[i] = Sprite("char_" + keys[i], shop.m_center.gameObject, "costume_" + keys[i]).transform;
			// Every costume image gets the same scale, 100 wide and 120 high, with zero depth
			// scale.
			shop.m_charImages[i].localScale = new Vector3(100f, 120f, 0f);
		}
		// The name, description and price arrays take their length from GlobalStorage's lists, not
		// from the ten keys above.
		shop.m_charNameList = UiList(GlobalStorage.m_charNames);
		shop.m_charDescList = UiList(GlobalStorage.m_charDescs);
		shop.m_charPriceList = new int[GlobalStorage.m_charPrices.Count];
		for (int i = 0; i < shop.m_charPriceList.Length; i++) shop.m_charPriceList[i] = (int)GlobalStorage.m_charPrices[i];
		// Friend offer: a costume for sale costs half with 3 friends ranked; the free one has none (0
		// hides the discount widgets).
		shop.m_charDiscountList = new int[shop.m_charPriceList.Length];
		shop.m_charDiscountConditionList = new int[shop.m_charPriceList.Length];
		// Integer division rounds down: a price of 3000 gives 1500, and 2999 gives 1499. If there
		// are no prices, the loop does nothing.
		for (int i = 1; i < shop.m_charPriceList.Length; i++) { shop.m_charDiscountList[i] = shop.m_charPriceList[i] / 2; shop.m_charDiscountConditionList[i] = 3; }

		// Stars and eggs for money, the free-star posts and the video ad.
		shop.panelStars = Make("panelStars", go);
		GameObject stars = UiScroll("starList", shop.panelStars);
		UiButton("buttonPopUp099", stars, root, "PopUp099");
		UiButton("buttonPopUp299", stars, root, "PopUp299");
		UiButton("buttonPopUp499", stars, root, "PopUp499");
		UiButton("buttonPopUpEgg099", stars, root, "PopUpEgg099");
		UiButton("buttonPopUpEgg299", stars, root, "PopUpEgg299");
		UiButton("buttonPopUpEgg499", stars, root, "PopUpEgg499");
		// The two post buttons and their labels are kept for the shop script. The video ad button
		// is kept in no field.
		shop.m_buttonFB = UiButton("buttonFB", stars, root, "PostFacebook");
		shop.m_lableFB = Label("lableFB", stars);
		shop.m_buttonTW = UiButton("buttonTW", stars, root, "PostTwitter");
		shop.m_lableTW = Label("lableTW", stars);
		UiButton("buttonPlayVideoAd", stars, root, "PlayVideoAd");

		// A plain screen with only its text.
		shop.screenPurchaseInProgress = Make("screenPurchaseInProgress", go);
		Label("purchaseLabel", shop.screenPurchaseInProgress, "Purchase in progress");

		shop.screenMysteryBox = Make("screenMysteryBox", go);
		GameObject box = shop.screenMysteryBox;
		shop.labelTitle = Label("labelTitle", box);
		shop.labelhelmet = Label("labelhelmet", box);
		shop.labelmask = Label("labelmask", box);
		shop.labelglasses = Label("labelglasses", box);
		shop.labelstar = Label("labelstar", box);
		// boxGo is an image button that sends StartBox. The close button next to it is kept in no
		// field.
		shop.boxGo = UiImageButton("boxGo", box, root, "StartBox", "btn_go");
		UiButton("buttonCloseMysteryBox", box, root, "CloseMysteryBox");

		shop.m_screenNotification = Make("screenNotification", go);
		shop.m_screenLabel = Label("screenLabel", shop.m_screenNotification);

		// The whole shop subtree, tabs, panels and screens included, starts inactive.
		UiHide(go);
	}

	static void BuildUIHowToPlay(GameObject root, UIHowToPlay how)
	{
		how.m_howToPlay = Make("howToPlay", root);
		// Nine pages, page0 to page8, use sprites numbered from 1: page0 shows "howto_1", and
		// page8 shows "howto_9".
		how.m_page = new GameObject[9];
		for (int i = 0; i < 9; i++) how.m_page[i] = Sprite("page" + i, how.m_howToPlay, "howto_" + (i + 1)).gameObject;
		how.m_pageNumber = Label("pageNumber", how.m_howToPlay);
		how.m_touchNext = Label("touchNext", how.m_howToPlay, "Touch to continue");
		UiButton("buttonCloseHowToPlay", how.m_howToPlay, root, "CloseHowToPlay");
		// The reset-data button belongs to the how-to-play panel and so is only reachable while
		// that panel is shown.
		UiButton("buttonResetSavedData", how.m_howToPlay, root, "ResetSavedData");
		// Only the panel's top object is listed, so all pages, labels and buttons are hidden with
		// it.
		UiHide(how.m_howToPlay);
	}

	static void BuildUIGameHUD(GameObject root, UIManager ui, UIGameHUD hud)
	{
		// Touch controls; they are held, not clicked: send MoveLeftDown/MoveLeftUp ... to UIManager.
		ui.m_game_move = Make("game_move", root);
		// Left and right share the game_move group, and jump and slide share game_jump, so each
		// pair shows and hides together.
		hud.m_left = UiImageButton("left", ui.m_game_move, root, "", "btn_left");
		hud.m_right = UiImageButton("right", ui.m_game_move, root, "", "btn_right");
		ui.m_game_jump = Make("game_jump", root);
		hud.m_jump = UiImageButton("jump", ui.m_game_jump, root, "", "btn_jump");
		hud.m_slide = UiImageButton("slide", ui.m_game_jump, root, "", "btn_slide");
		// The two swipe sprites sit straight under the root, outside both button groups.
		ui.m_game_slidemove = Sprite("game_slidemove", root, "swipe_move").gameObject;
		ui.m_game_slidejump = Sprite("game_slidejump", root, "swipe_jump").gameObject;

		// Score and stars top left, lives, distance, boss timer and pause top right.
		ui.m_game_topLeft = Make("game_topLeft", root);
		// Seven score digits can show values up to 9,999,999; six star digits up to 999,999.
		hud.m_score = UiDigits("score", ui.m_game_topLeft, 7);
		hud.m_star = UiDigits("star", ui.m_game_topLeft, 6);
		ui.m_game_topRight = Make("game_topRight", root);
		// Two life digits can show values up to 99.
		hud.m_life = UiDigits("life", ui.m_game_topRight, 2);
		hud.m_distance = Label("distance", ui.m_game_topRight);
		hud.m_marker = Add<UISlider>("marker", ui.m_game_topRight);
		hud.m_time = UiDigits("time", ui.m_game_topRight, 5);
		// Slot 2 of the five time sprites is the dot. Because slots run from the least significant
		// digit, "12.34" puts '4' in time0, '3' in time1, the dot in time2, '2' in time3 and '1'
		// in time4.
		hud.m_time[2].GetComponent<UISprite>().spriteName = "Score_dot";
		hud.m_bossHP = Add<UISlider>("bossHP", ui.m_game_topRight);
		UiButton("buttonPause", ui.m_game_topRight, root, "Pause", "btn_pause");

		// Multiplier and the seven letters on the left.
		ui.m_game_left = Make("game_left", root);
		hud.m_multiAnchor = Add<UIAnchor>("multiAnchor", ui.m_game_left);
		// NGUI's UIAnchor pins the multiplier group to the left side of the screen.
		hud.m_multiAnchor.side = UIAnchor.Side.Left;
		hud.m_multiNum = Sprite("multiNum", hud.m_multiAnchor.gameObject, "multiplier_1");
		hud.m_multiBar = Add<UISlider>("multiBar", hud.m_multiAnchor.gameObject);
		// The multiplier bar starts empty.
		hud.m_multiBar.sliderValue = 0f;
		string letters = "EXTREME";
		hud.m_extreme = new UISprite[7];
		// Adding a char to a string appends the letter itself: index 1 gets "letter_X". Indices 0,
		// 4 and 6 all use "letter_E".
		for (int i = 0; i < 7; i++) hud.m_extreme[i] = Sprite("extreme" + i, ui.m_game_left, "letter_" + letters[i]);

		// Item icons at the bottom.
		ui.m_game_bottom = Make("game_bottom", root);
		hud.m_glassesIcon = Sprite("glassesIcon", ui.m_game_bottom, "icon_glasses").gameObject;
		// Each count label is a child of its icon, so hiding an icon also hides its count.
		hud.m_glassesCount = Label("glassesCount", hud.m_glassesIcon);
		hud.m_helmetIcon = Sprite("helmetIcon", ui.m_game_bottom, "icon_helmet").gameObject;
		hud.m_helmetCount = Label("helmetCount", hud.m_helmetIcon);
		hud.m_maskIcon = Sprite("maskIcon", ui.m_game_bottom, "icon_mask").gameObject;
		hud.m_maskCount = Label("maskCount", hud.m_maskIcon);

		// Power-up banners stand outside the four HUD groups: the groups are shown recursively after
		// the run has hidden the banners.
		hud.m_x2 = Sprite("x2", root, "powerup_megasize").gameObject;
		Clips(hud.m_x2, 1f, "powerup_megasize_appear");
		hud.m_fly = Sprite("fly", root, "powerup_fly").gameObject;
		Clips(hud.m_fly, 1f, "powerup_fly_appear");
		hud.m_fire = Sprite("fire", root, "powerup_fire").gameObject;
		Clips(hud.m_fire, 1f, "powerup_fire_appear");
		// Not "invincible": the player's particle object of that name is found by it.
		hud.m_invincible = Sprite("hudInvincible", root, "powerup_invincible").gameObject;
		Clips(hud.m_invincible, 1f, "powerup_invincible_appear");

		hud.m_lifeBonus = Sprite("lifeBonus", root, "life_bonus").gameObject;
		hud.m_hiScore = Sprite("hiScore", root, "hi_score").gameObject;

		// The tutorial group uses the same clip as the fire banner. The big "TUTORIAL" label hangs
		// from the root instead and is stored as a GameObject.
		hud.m_tutorial = Make("tutorial", root);
		Clips(hud.m_tutorial, 1f, "powerup_fire_appear");
		hud.m_tutorialText = Label("tutorialText", hud.m_tutorial);
		hud.m_tutorialLabel = Label("tutorialLabel", root, "TUTORIAL").gameObject;
		hud.m_tutorialEndPopup = Make("tutorialEndPopup", root);
		// NGUIObject goes only on this popup.
		hud.m_tutorialEndPopup.AddComponent<NGUIObject>();
		Label("tutorialEndLabel", hud.m_tutorialEndPopup, "Tutorial completed");
		// OK sends GameOverMenu, the same function as the game over panel's menu button.
		UiButton("buttonTutorialEndOk", hud.m_tutorialEndPopup, root, "GameOverMenu", "btn_ok");

		// Boosters offered at the start of a challenge run.
		hud.m_boosterItems = Make("boosterItems", root);
		// Extra life has no count label. Both head start buttons and the warp button carry their
		// own counts as children.
		hud.m_extraLife = UiImageButton("extraLife", hud.m_boosterItems, root, "UseItemExtraLife", "btn_extralife");
		hud.m_head500 = UiImageButton("head500", hud.m_boosterItems, root, "UseItemHead500", "btn_head500");
		hud.m_head500Count = Label("head500Count", hud.m_head500.gameObject);
		hud.m_head1000 = UiImageButton("head1000", hud.m_boosterItems, root, "UseItemHead1000", "btn_head1000");
		hud.m_head1000Count = Label("head1000Count", hud.m_head1000.gameObject);
		// The warp button is stored as its sprite. Its count and distance labels are children of
		// that sprite's object.
		hud.m_warpButton = UiButton("warpButton", hud.m_boosterItems, root, "UseItemWarp", "btn_warp").GetComponent<UISprite>();
		hud.m_warpCount = Label("warpCount", hud.m_warpButton.gameObject);
		hud.m_warpDist = Label("warpDist", hud.m_warpButton.gameObject);
		UiButton("buttonCloseStartItems", hud.m_boosterItems, root, "CloseStartItems");

		// Tutorial hints, one group per control mode (the script shows a hint's parent with it).
		GameObject touchHints = Make("tutButtonHints", root);
		hud.m_tutLeft = Sprite("tutLeft", touchHints, "tut_left");
		hud.m_tutRight = Sprite("tutRight", touchHints, "tut_right");
		hud.m_tutJump = Sprite("tutJump", touchHints, "tut_jump");
		hud.m_tutSlide = Sprite("tutSlide", touchHints, "tut_slide");
		GameObject tiltHints = Make("tutTiltHints", root);
		hud.m_tutTilt = Sprite("tutTilt", tiltHints, "tut_tilt");
		hud.m_tutTiltJump = Sprite("tutTiltJump", tiltHints, "tut_tilt_jump");
		hud.m_tutTiltSlide = Sprite("tutTiltSlide", tiltHints, "tut_tilt_slide");
		GameObject swipeHints = Make("tutSwipeHints", root);
		hud.m_tutSwipeLeft = Sprite("tutSwipeLeft", swipeHints, "tut_swipe_left").gameObject;
		hud.m_tutSwipeRight = Sprite("tutSwipeRight", swipeHints, "tut_swipe_right").gameObject;
		hud.m_tutSwipeJump = Sprite("tutSwipeJump", swipeHints, "tut_swipe_jump").gameObject;
		hud.m_tutSwipeSlide = Sprite("tutSwipeSlide", swipeHints, "tut_swipe_slide").gameObject;

		// Messages: the centre one, and the sub message with its bonus icons (glasses, helmet,
		// mask, head start, life, star).
		GameObject messagePanel = Make("gameMessagePanel", root);
		hud.m_gameMessage = Label("gameMessage", messagePanel);
		GameObject subPanel = Make("subMessagePanel", root);
		hud.m_subMessage = Label("subMessage", subPanel);
		// Icon order sets the index: bonusIcons0 is glasses, and bonusIcons5 is the star.
		string[] icons = { "icon_glasses", "icon_helmet", "icon_mask", "icon_headstart", "icon_life", "icon_star" };
		hud.m_bonusIcons = new GameObject[icons.Length];
		for (int i = 0; i < icons.Length; i++) hud.m_bonusIcons[i] = Sprite("bonusIcons" + i, subPanel, icons[i]).gameObject;
		hud.m_safeZone = Sprite("safeZone", root, "safe_zone").gameObject;

		// Boss tutorial messages, in order: entry 3 shows the safe zone, entry 5 hides it; an
		// empty entry is a short pause.
		hud.m_bossMsg = new string[] {
			"Here comes the boss!",
			"Hit items to knock them at the boss.",
			"",
			"Stay in the safe zone.",
			"Beat the boss before time runs out.",
			"",
			"Good luck!",
		};

		// The two message panels are not listed, so they stay active. Only their labels, and below
		// it every bonus icon, start hidden.
		UiHide(ui.m_game_move, ui.m_game_jump, ui.m_game_slidemove, ui.m_game_slidejump, ui.m_game_topLeft,
			ui.m_game_topRight, ui.m_game_left, ui.m_game_bottom, hud.m_x2, hud.m_fly, hud.m_fire, hud.m_invincible,
			hud.m_lifeBonus, hud.m_hiScore, hud.m_tutorial,
			hud.m_tutorialLabel, hud.m_tutorialEndPopup, hud.m_boosterItems, touchHints, tiltHints, swipeHints,
			hud.m_gameMessage.gameObject, hud.m_subMessage.gameObject, hud.m_safeZone);
		// Each icon is deactivated on its own, while their common subMessagePanel parent stays
		// active.
		foreach (GameObject icon in hud.m_bonusIcons) UiHide(icon);
	}

	/// <summary>Points the UI at the world (camera rig, tutorial trigger) and the player at the UI.</summary>
	static void LinkGameUI()
	{
		GameObject root = s_uiRoot;
		UIManager ui = root.GetComponent<UIManager>();
		UIGameHUD hud = root.GetComponent<UIGameHUD>();
		// Every scene object is checked. Camera and trigger fields are filled only while still
		// null, so the first rig and the first trigger found win; later ones are ignored.
		foreach (GameObject go in Host.SceneObjects())
		{
			CameraWork rig = go.GetComponent<CameraWork>();
			// If no object has a CameraWork, m_camera stays null.
			if (rig != null && ui.m_camera == null) ui.m_camera = rig;

			TutorialTrigger trigger = go.GetComponent<TutorialTrigger>();
			if (trigger != null && hud.m_tutCollision == null)
			{
				hud.m_tutCollision = go;
				// Texts are filled only for the first trigger, the same one the HUD keeps.
				LinkTutorialTexts(trigger);
			}

			Player player = go.GetComponent<Player>();
			// Every Player is linked, not only the first. Fields already set on a player are kept.
			if (player != null)
			{
				if (player.m_uiManager == null) player.m_uiManager = ui;
				if (player.m_uiHUD == null) player.m_uiHUD = hud;
				if (player.m_uiShop == null) player.m_uiShop = root.GetComponent<UIShop>();
				if (player.m_rankManager == null) player.m_rankManager = root.GetComponent<RankManager>();
			}
		}
	}

	/// <summary>The tutorial tips (eight, one per hint the HUD knows) and the ready-go texts, when the world left them empty.</summary>
	static void LinkTutorialTexts(TutorialTrigger trigger)
	{
		// A list is replaced only when it is null or empty. A non-empty list from the world is
		// kept even if it has fewer than eight entries.
		if (trigger.m_msgButton == null || trigger.m_msgButton.Length == 0)
			trigger.m_msgButton = new string[] {
				"Tap left or right to move.", "Tap jump to jump.", "Tap slide to slide.", "Move to pick up stars.",
				"Change lanes to dodge.", "Slide under the bar.", "Slide again.", "Jump over the block." };
		if (trigger.m_msgTilt == null || trigger.m_msgTilt.Length == 0)
			trigger.m_msgTilt = new string[] {
				"Tilt to move.", "Tap to jump.", "Swipe down to slide.", "Tilt to pick up stars.",
				"Tilt to dodge.", "Slide under the bar.", "Slide again.", "Jump over the block." };
		if (trigger.m_msgSwipe == null || trigger.m_msgSwipe.Length == 0)
			trigger.m_msgSwipe = new string[] {
				"Swipe left or right to move.", "Swipe up to jump.", "Swipe down to slide.", "Swipe to pick up stars.",
				"Swipe to dodge.", "Slide under the bar.", "Slide again.", "Jump over the block." };
		// Filled with two entries, used by index 0 and then 1.
		if (trigger.m_msgReadyGo == null || trigger.m_msgReadyGo.Length == 0)
			trigger.m_msgReadyGo = new string[] { "Ready", "Go!" };
	}
}
