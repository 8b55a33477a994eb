using UnityEngine;

/// <summary>
/// Runs logo fade in, pause, logo fade out, intro, title and then loading; each step starts when
/// the previous fade calls back.
/// </summary>
public class SceneIntro : MonoBehaviour
{
	public GameObject m_fadeInLogo;
	public GameObject m_fadeOutLogo;
	public GameObject m_fadeInIntro;
	public GameObject m_fadeOutIntro;
	public GameObject m_fadeInTitle;
	public GameObject m_fadeOutTitle;

	
	private GameObject m_intro;
	private GameObject m_title;
	private GameObject m_logo;
	private GameObject m_nowLoading;
	
	private int m_step;
	
	
	// Use this for initialization
	void Start ()
	{
		Debug.Log("### " + this.name + ":Start() 1");

		// set delegate function(FadeInLogo)
		FadeInOut fadeinout = m_fadeInLogo.GetComponent<FadeInOut>();
		// The callback is set before the object is activated so the fade end is not missed.
		if (fadeinout) {
			fadeinout.SetDelegate(new Delegate(EndFadeInLogo));
		}

		// get Texture
		m_logo = GameObject.FindGameObjectWithTag("logo");
		m_intro = GameObject.FindGameObjectWithTag("intro");
		m_title = GameObject.FindGameObjectWithTag("title");
		m_nowLoading = GameObject.FindGameObjectWithTag("nowloading");

		// set logo size & enable
		m_logo.guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		m_logo.guiTexture.enabled = true;

		// disable intro
		m_intro.active = false;

		// set title size
		m_title.guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);

		// set now loading size
		m_nowLoading.guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);
		

		// enable logo
		m_fadeInLogo.active = true;
		
		Debug.Log("### " + this.name + ":Start() 2");
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Step 0 waits for fade callbacks; step 1 watches the intro animation; steps 2 and 3 do
		// nothing here.
		if (m_step == 0) {
			// nothing
			return;
		} else if (m_step == 1) {
			Debug.Log("### " + this.name + ":Update() 1");
			// start intro
			if (!m_intro.animation.isPlaying) {
				// Back to waiting for a fade callback, so the fade-out starts once.
				BeginFadeOutIntro();
				m_step = 0;
			}
			
		}
	}

	private void EndFadeInLogo()
	{
		Debug.Log("### " + this.name + ":EndFadeInLogo() 1");

		m_fadeInLogo.active = false;
		
		// invoke fade-out logo
		Invoke("BeginFadeOutLogo", 1.0f);
		
		Debug.Log("### " + this.name + ":EndFadeInLogo() 2");
	}

	private void BeginFadeOutLogo()
	{
		Debug.Log("### " + this.name + ":BeginFadeOutLogo() 1");

		// enable logo fade-out
		m_fadeOutLogo.active = true;

		FadeInOut fadeinout = m_fadeOutLogo.GetComponent<FadeInOut>();
		if (fadeinout) {
			fadeinout.SetDelegate(new Delegate(EndFadeOutLogo));
		}
		
		Debug.Log("### " + this.name + ":BeginFadeOutLogo() 2");
	}

	private void EndFadeOutLogo()
	{
		Debug.Log("### " + this.name + ":EndFadeOutLogo() 1");

		m_fadeOutLogo.active = false;
		m_logo.active = false;
		
		// begin intro
		BeginIntro();

		Debug.Log("### " + this.name + ":EndFadeOutLogo() 2");
	}

	private void BeginIntro()
	{
		Debug.Log("### " + this.name + ":BeginIntro() 1");

		// begin intro
		m_fadeInIntro.active = true;
		
		// wait
		Invoke("BeginIntroEx", 1.0f);
		
		Debug.Log("### " + this.name + ":BeginIntro() 2");
	}

	private void BeginIntroEx()
	{
		// Activates the intro one second after its fade starts so the animation plays under the
		// fade.
		m_fadeInIntro.active = true;
		m_intro.active = true;
		m_step = 1;
	}

	private void BeginFadeOutIntro()
	{
		Debug.Log("### " + this.name + ":BeginFadeOutIntro() 1");

		// enable intro fade-out
		m_fadeOutIntro.active = true;

		FadeInOut fadeinout = m_fadeOutIntro.GetComponent<FadeInOut>();
		if (fadeinout) {
			fadeinout.SetDelegate(new Delegate(EndFadeOutIntro));
		}
		
		Debug.Log("### " + this.name + ":BeginFadeOutIntro() 2");
	}

	private void EndFadeOutIntro()
	{
		Debug.Log("### " + this.name + ":EndFadeOutIntro() 1");

		// end intro
		m_fadeOutIntro.active = false;
		m_intro.active = false;

		// begin title
		BeginTitle();
		
		Debug.Log("### " + this.name + ":EndFadeOutIntro() 2");
	}

	private void BeginTitle()
	{
		Debug.Log("### " + this.name + ":BeginTitle() 1");
		
		// begin title
		m_title.guiTexture.enabled = true;
		m_fadeInTitle.active = true;
		FadeInOut fadeinout = m_fadeInTitle.GetComponent<FadeInOut>();
		if (fadeinout) {
			fadeinout.SetDelegate(new Delegate(BeginFadeOutTitle));
		}
		
		// ready to end this scene
		m_step = 2;
		
		Debug.Log("### " + this.name + ":BeginTitle() 2");
	}

	private void BeginFadeOutTitle()
	{
		Debug.Log("### " + this.name + ":BeginFadeOutTitle() 1");

		// enable title fade-out
		m_fadeOutTitle.active = true;

		FadeInOut fadeinout = m_fadeOutTitle.GetComponent<FadeInOut>();
		if (fadeinout) {
			fadeinout.SetDelegate(new Delegate(EndFadeOutTitle));
		}
		
		Debug.Log("### " + this.name + ":BeginFadeOutTitle() 2");
	}

	private void EndFadeOutTitle()
	{
		Debug.Log("### " + this.name + ":EndFadeOutTitle() 1");

		// stop fade-out title
		m_fadeOutTitle.active = false;
		
		// begin now loading
		BeginNowLoading();
		
		Debug.Log("### " + this.name + ":EndFadeOutTitle() 2");
	}

	private void BeginNowLoading()
	{
		Debug.Log("### " + this.name + ":BeginNowLoading() 1");

		// enable now loading
		m_nowLoading.guiTexture.enabled = true;

		// The loading image survives the scene change and stays up while Game loads.
		DontDestroyOnLoad(m_nowLoading);

		// begin fade-in title
		m_fadeInTitle.active = true;
		
		// ready to end this scene
		m_step = 3;
		
		// move to next scene
		Application.LoadLevel("Game");

		Debug.Log("### " + this.name + ":BeginNowLoading() 2");
	}

}
