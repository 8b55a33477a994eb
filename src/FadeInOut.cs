/*
 * Fades a full-screen GUI texture in or out in black or white, and calls a stored callback when a
 * fade finishes. Start stretches the texture over the screen, picks its colour and, if
 * m_initialStart is set, runs the fade named by m_fadeType. Update then changes alpha each frame
 * until the fade reaches its end.
 */
using UnityEngine;

public class FadeInOut : MonoBehaviour {

	private enum FADE {E_NONE, E_FADEIN, E_FADEINDONE, E_FADEOUT, E_FADEOUTDONE};

	public enum FADETYPE {FadeInBlack, FadeInWhite, FadeOutBlack, FadeOutWhite};

	public Texture m_white;
	public Texture m_black;

	private Delegate m_delegate = null;
	
	public FADETYPE m_fadeType = FADETYPE.FadeInBlack;

	private FADE m_fade;
	
	public float m_fadeTime = 0.25f;
	
	public bool m_initialStart = true;
	
	public void SetDelegate(Delegate d)
	{
		Debug.Log ("### " + name + ":SetDelegate() 1");
		if (m_delegate != null)
		{
			m_delegate = null;
		}

		// A new wrapper around d's Invoke is stored, so the same callback runs after either a
		// fade-in or a fade-out completes.
		m_delegate = new Delegate(d.Invoke);

		Debug.Log ("### " + name + ":SetDelegate() 2");
	}

	// Use this for initialization
	void Start () {
		Debug.Log ("### " + name + ":Start() 1");
		
		m_fade = FADE.E_NONE;

		Rect pixelInsetRect = guiTexture.pixelInset;

		pixelInsetRect.width = Screen.width;

		pixelInsetRect.height = Screen.height;

		// Negative half-size offsets centre the inset on the texture's position.
		pixelInsetRect.x = -Screen.width / 2;

		pixelInsetRect.y = -Screen.height / 2;

		guiTexture.pixelInset = pixelInsetRect;


		if (m_fadeType == FADETYPE.FadeInBlack ||
		    m_fadeType == FADETYPE.FadeOutBlack )
		{
			guiTexture.texture = m_black;
		}
		else
			guiTexture.texture = m_white;


		if (m_initialStart)
		{		
			if ( m_fadeType == FADETYPE.FadeInBlack )
			{
				FadeInBlack();
			}
			else if ( m_fadeType == FADETYPE.FadeInWhite )
			{
				FadeInWhite ();
			}
			else if ( m_fadeType == FADETYPE.FadeOutBlack )
			{
				FadeOutBlack ();
			}
			else if ( m_fadeType == FADETYPE.FadeOutWhite )
			{
				FadeOutWhite ();
			}
		}




		Debug.Log ("### " + name + ":Start() 2");
	}
	
	// Update is called once per frame
	void Update () {
		
		if (m_fade == FADE.E_FADEIN)
		{
			Color color = guiTexture.color;
			
			// m_fadeTime is a rate per second, not a duration: at 0.25, going from 0.5 to 0 alpha
			// takes 2 seconds.
			color.a -= Time.deltaTime * m_fadeTime;
			
			if (color.a <= 0.0f)
			{
				color.a = 0.0f;
				m_fade = FADE.E_FADEINDONE;
				FadeInDone();
			}
			
			guiTexture.color = color;
			
		}
		else if (m_fade == FADE.E_FADEOUT)
		{
			Color color = guiTexture.color;
			
			color.a +=  Time.deltaTime * m_fadeTime;
			
			// Fade-out stops at half opacity, matching the 0.5 that FadeInBlack starts from.
			if (color.a >= 0.5f)
			{
				color.a = 0.5f;
				m_fade = FADE.E_FADEOUTDONE;
				FadeOutDone();
			}

			guiTexture.color = color;
		}
		
		
	}
	
	
	public void FadeInBlack()
	{
		Color color = guiTexture.color;

		color.a = 0.5f;

		guiTexture.color = color;

		guiTexture.texture = m_black;

		m_fade = FADE.E_FADEIN;
	}

	public void FadeInWhite()
	{
		// Unlike FadeInBlack, this keeps the current alpha, so the fade starts from wherever the
		// texture last stood.
		guiTexture.texture = m_white;
		
		m_fade = FADE.E_FADEIN;
	}

	public void FadeOutBlack()
	{
		guiTexture.texture = m_black;
		
		m_fade = FADE.E_FADEOUT;
		
		
	}

	public void FadeOutWhite()
	{
		guiTexture.texture = m_white;

		m_fade = FADE.E_FADEOUT;
	}

	public void FadeInDone()
	{
		if (m_delegate != null)
		{
			m_delegate();
		}
	}

	public void FadeOutDone()
	{
		if (m_delegate != null)
		{
			m_delegate();
		}
	}
	
}
