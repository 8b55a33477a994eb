using UnityEngine;

public class Speedline : MonoBehaviour
{
	public Texture[] m_texture;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void SetTexture(ESpeedline flag)
	{
		Debug.Log ("### " + name + ":SetTexture() 1");
		
		// The enum value is used as the array index, so the textures must be ordered to match
		// ESpeedline.
		this.renderer.material.mainTexture = m_texture[(int)flag];
		
		Debug.Log ("### " + name + ":SetTexture() 2");
	}	
}
