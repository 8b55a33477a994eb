// The scenes before the game: the two intros, the title, the menus and the shop, as their scene
// files would hold them. Art is a blank placeholder; texts are short plain placeholders.
using UnityEngine;

public static partial class Scenes
{
	static readonly Texture2D s_fadeBlack = new Texture2D(1, 1) { name = "black" };
	static readonly Texture2D s_fadeWhite = new Texture2D(1, 1) { name = "white" };

	static void MenuCamera()
	{
		Make("Main Camera", null, "MainCamera").AddComponent<Camera>();
	}

	/// <summary>A full-screen GUITexture (blank art), shown or hidden.</summary>
	static GameObject FullScreen(string name, bool shown, string tag = null)
	{
		GUITexture picture = Make(name, null, tag).AddComponent<GUITexture>();
		picture.texture = Blank();
		picture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		picture.enabled = shown;
		return picture.gameObject;
	}

	/// <summary>A FadeInOut overlay of the given kind, starting at the given alpha.</summary>
	static GameObject FadeOverlay(string name, FadeInOut.FADETYPE type, float alpha, bool active = true)
	{
		GameObject go = Make(name);
		go.AddComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, alpha);
		FadeInOut fade = go.AddComponent<FadeInOut>();
		fade.m_black = s_fadeBlack;
		fade.m_white = s_fadeWhite;
		fade.m_fadeType = type;
		go.active = active;
		return go;
	}

	// Logo, intro (a tap ends it), title (waits for a tap), loading, then "Game".
	static void BuildIntro()
	{
		MenuCamera();
		UIIntroManager manager = Add<UIIntroManager>("IntroManager");
		manager.m_soundIntro = Add<AudioSource>("soundIntro");
		manager.m_soundIntro.clip = Clip("intro", 10f);

		manager.m_fadeInOut = Make("fadeInOut");
		UISlicedSprite cover = Add<UISlicedSprite>("fadeSprite", manager.m_fadeInOut);
		cover.spriteName = "black";
		cover.color = Color.black;

		manager.m_logo = Make("logo");
		Sprite("logoSprite", manager.m_logo, "logo");
		manager.m_intro = Make("intro");
		Clips(manager.m_intro, 6f, "intro");
		Sprite("introSprite", manager.m_intro, "intro");
		manager.m_title = Make("title");
		Sprite("titleSprite", manager.m_title, "title");
		Label("titleLabel", manager.m_title, "Tap to start");
		manager.m_loading = Make("loading");
		Label("loadingLabel", manager.m_loading, "Now loading");

		// The background music, kept across the load of "Game".
		AudioSource music = Add<AudioSource>("music");
		music.clip = Clip("music", 60f);
		music.loop = true;
		music.gameObject.AddComponent<NonDestroyObject>();
	}

	// Logo, intro and title behind fades, then "now loading" kept across the load of "Game".
	static void BuildSceneIntro()
	{
		MenuCamera();
		SceneIntro intro = Add<SceneIntro>("SceneIntro");
		intro.m_fadeInLogo = FadeOverlay("fadeInLogo", FadeInOut.FADETYPE.FadeInBlack, 0.5f, false);
		intro.m_fadeOutLogo = FadeOverlay("fadeOutLogo", FadeInOut.FADETYPE.FadeOutBlack, 0f, false);
		intro.m_fadeInIntro = FadeOverlay("fadeInIntro", FadeInOut.FADETYPE.FadeInWhite, 0.5f, false);
		intro.m_fadeOutIntro = FadeOverlay("fadeOutIntro", FadeInOut.FADETYPE.FadeOutWhite, 0f, false);
		intro.m_fadeInTitle = FadeOverlay("fadeInTitle", FadeInOut.FADETYPE.FadeInBlack, 0.5f, false);
		intro.m_fadeOutTitle = FadeOverlay("fadeOutTitle", FadeInOut.FADETYPE.FadeOutBlack, 0f, false);

		// Found by tag at Start, so all are active then; the script shows and hides them.
		FullScreen("logo", false, "logo");
		Clips(FullScreen("intro", true, "intro"), 5f, "intro");
		FullScreen("title", false, "title");
		FullScreen("nowloading", false, "nowloading");
	}

	static void BuildTitle()
	{
		MenuCamera();
		FullScreen("background", true);
		Add<ScreenTitle>("ScreenTitle");
		Label("titleLabel", null, "Tap to start");
	}

	static void BuildMenu()
	{
		MenuCamera();
		FullScreen("background", true);
		Add<ScreenMenu>("ScreenMenu");
	}

	static void BuildGameMenu()
	{
		MenuCamera();
		FullScreen("background", true);
		Add<ScreenGameMenu>("ScreenGameMenu");
		FadeOverlay("fade", FadeInOut.FADETYPE.FadeInBlack, 0.5f);
	}

	static void BuildShop()
	{
		MenuCamera();
		FullScreen("background", true);
		Add<ScreenShop>("ScreenShop");
	}
}
