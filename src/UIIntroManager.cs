/*
 * Runs the startup sequence of logo, intro animation, title screen and loading screen, each
 * entered and left through a full-screen overlay whose alpha fades. Update drives the current fade
 * every frame. When a fade reaches its end, it calls by name the method stored in m_methodName, so
 * each Start/End step sets the next step's name before starting a fade. A click skips the intro or
 * leaves the title, and leaving the intro also fades out its sound.
 */
using UnityEngine;

public class UIIntroManager : MonoBehaviour {
	public AudioSource m_soundIntro;
	public GameObject m_fadeInOut;
	public GameObject m_logo;
	public GameObject m_intro;
	public GameObject m_title;
	public GameObject m_loading;
	/// <summary>
	/// 0 means the overlay is fading in (alpha falling) and 1 means it is fading out (alpha
	/// rising); Update keeps calling the matching method each frame.
	/// </summary>
	private int m_fade = 0;
	/// <summary>
	/// Passed to Invoke, so it must match a method name exactly; an empty string ends the chain
	/// without a call.
	/// </summary>
	private string m_methodName;
	private bool m_IntroPlay = false;
	private bool m_TitlePlay = false;
	private bool m_muting = false;

	void Start()
	{
		Application.targetFrameRate = 30;

		// 操作まわり
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// GameCenter初期化
		GlobalAchievement.Init();
		
		// 進捗情報読み込み
		GlobalStorage.Initialize();

		m_IntroPlay = false;
		m_TitlePlay = false;
		m_muting = false;
		
		// 一旦アクティブにおとす
		SetActiveFadeInOut(true);
		SetActiveLogo(false);
		SetActiveIntro(false);
		SetActiveTitle(false);
		SetActiveLoading(false);

		StartLogo();
	}

	void Update()
	{
		// フェードイン
		if(m_fade == 0)
		{
			this.FadeIn(false);
		}
		// フェードアウト
		else if(m_fade == 1)
		{
			this.FadeOut(false);
		}

		if(m_IntroPlay)
		{
			// アニメーションの再生が終わっていたら終了
			if(m_intro.animation.isPlaying == false)
			{
				m_IntroPlay = false;
				EndIntro();
			}
		}

		if(m_muting)
		{
			if(m_soundIntro.isPlaying)
			{
				// Volume falls by 0.5 per second, so from 1.0 the sound stops after about 2
				// seconds.
				m_soundIntro.volume -= Time.deltaTime * 0.5f;
				if(m_soundIntro.volume <= 0.0f)
				{
					m_soundIntro.volume = 0.0f;
					m_soundIntro.Stop();
				}
			}
		}

		// インタロとタイトルでクリックされたら終了
		if(Input.GetMouseButtonUp(0))
		{
			if(m_IntroPlay)
			{
				EndIntro();
			}
			else if(m_TitlePlay)
			{
				EndTitle();
			}
		}
	}

	void SetActiveFadeInOut(bool b) { NGUITools.SetActive(m_fadeInOut, b); }
	void SetActiveLogo(bool b)		{ NGUITools.SetActive(m_logo, b); }
	void SetActiveIntro(bool b)		{ NGUITools.SetActive(m_intro, b); }
	void SetActiveTitle(bool b)		{ NGUITools.SetActive(m_title, b); }
	void SetActiveLoading(bool b)	{ NGUITools.SetActive(m_loading, b); }

	// ロゴ表示
	void StartLogo()
	{
		// Sets alpha to 1 at once, so the logo first sits under an opaque overlay and then fades
		// into view.
		FadeOut(true);
		this.SetActiveLogo(true);
		m_methodName = "EndLogo";
		this.FadeIn(false);
	}

	void EndLogo()
	{
		m_methodName = "StartIntro";
		FadeOut(false);
	}

	// インタロ表示
	void StartIntro()
	{
		// フォントをNGUIにしたので、ロゴは残さず、インタロでロゴを再生する。

		this.SetActiveLogo(false);

		FadeIn(false);
		this.SetActiveIntro(true);
		// インタロの再生音を流す
		if(!m_soundIntro.isPlaying)
		{
			m_soundIntro.Play();
		}
		m_IntroPlay = true;
	}

	void EndIntro()
	{
		m_methodName = "StartTitle";
		FadeOut(false);
		m_IntroPlay = false;

		// 再生音を小さくしながら止める
		m_muting = true;
	}

	// タイトル表示
	void StartTitle()
	{
		this.SetActiveIntro(false);

		// The empty name stops the chain once the title has faded in; EndTitle then waits for a
		// click.
		m_methodName = "";
		FadeIn(false);
		this.SetActiveTitle(true);
		m_TitlePlay = true;
	}

	void EndTitle()
	{
		m_methodName = "StartLoading";
		FadeOut(false);
		m_TitlePlay = false;
	}

	// ゲームをはじめる前に、ローディングを表示しておく。
	void StartLoading()
	{
		this.SetActiveTitle(false);

		m_methodName = "StartGame";
		FadeIn(false);
		this.SetActiveLoading(true);
	}

	void StartGame()
	{
		Application.LoadLevel("Game");
	}

	void FadeIn(bool full)
	{
		UISlicedSprite s = m_fadeInOut.GetComponentInChildren<UISlicedSprite>();
		Color col = s.color;

		if(full)
		{
			col.a = 0.0f;
			s.color = col;
			return;
		}

		m_fade = 0;
		if(col.a <= 0.0f)
		{
			return;
		}
		// At 0.5 per second, a full fade takes about 2 seconds, roughly 60 frames at the 30 fps
		// target.
		col.a -= Time.deltaTime * 0.5f;
		if(col.a <= 0.0f)
		{
			col.a = 0.0f;
			if(m_methodName.Length > 0)
			{
				Invoke(m_methodName, 0);
			}
		}
		s.color = col;
	}

	void FadeOut(bool full)
	{
		UISlicedSprite s = m_fadeInOut.GetComponentInChildren<UISlicedSprite>();
		Color col = s.color;

		if(full)
		{
			col.a = 1.0f;
			s.color = col;
			return;
		}

		m_fade = 1;
		if(col.a >= 1.0f)
		{
			return;
		}
		col.a += Time.deltaTime * 0.5f;
		if(col.a >= 1.0f)
		{
			col.a = 1.0f;
			if(m_methodName.Length > 0)
			{
				Invoke(m_methodName, 0);
			}
		}
		s.color = col;
	}	
}
