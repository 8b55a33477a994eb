/*
 * Plays named clips on this object's Animation component for the runner's states, and on an
 * optional wings object. Each method picks a clip and a wrap mode: run, double jump, shop and
 * wings fly loop, while the others play once.
 */
using UnityEngine;

public class PlayerAnimation : MonoBehaviour {

	public string m_shopAnimation;
	public GameObject m_wings;

	void Start ()
	{
		Debug.Log("### " + this.name + ":Start() 1");
		// A crossfade blends the run in from whatever clip is playing, whereas the other actions
		// cut straight to their clip.
		this.animation.CrossFade ("run");
		this.animation.wrapMode = WrapMode.Loop;
		Debug.Log("### " + this.name + ":Start() 2");
	}
	void Update () {
	
	}

	public void AnimRun()
	{
		this.animation.CrossFade ("run");
		this.animation.wrapMode = WrapMode.Loop;
	} 
	
	public void AnimJump ()
	{
		this.animation.Play ("jump1");
		this.animation.wrapMode = WrapMode.Once;
	}
	
	public void AnimSlide ()
	{
		this.animation.Play ("slide1");
		this.animation.wrapMode = WrapMode.Once;
	}
	
	public void AnimHit ()
	{
		this.animation.Play ("hit");
		this.animation.wrapMode = WrapMode.Once;
	}
	
	public void AnimDoubleJump ()
	{
		this.animation.Play ("doublejump");
		this.animation.wrapMode = WrapMode.Loop;
	}
	
	public void AnimFeverJump ()
	{
		this.animation.Play ("feverjump");
		this.animation.wrapMode = WrapMode.Once;
	}
	
	public void AnimShop ()
	{
		// The clip name comes from the inspector, so it must match a clip on this Animation.
		this.animation.Play (m_shopAnimation);
		this.animation.wrapMode = WrapMode.Loop;
	}

	public void AnimWingsFly ()
	{
		// Wings are optional; with none assigned, the wing methods do nothing.
		if (m_wings == null) { return; }
		m_wings.animation.Play ("fly");
		m_wings.animation.wrapMode = WrapMode.Loop;
	}
	
	public void AnimWingsIdle ()
	{
		if (m_wings == null) { return; }
		m_wings.animation.Play ("idle");
		m_wings.animation.wrapMode = WrapMode.Once;
	}

	public void EnableWingsRenderer(bool b)
	{
		if (m_wings != null)
		{
			// Only the first renderer found under the wings is toggled.
			Renderer r = m_wings.GetComponentInChildren<Renderer>();
			if (r != null)
			{
				r.enabled = b;
			}
		}
	}
}
