/*
 * Scrolls the road texture at game speed and lets callers swap its texture; its material is
 * registered with GlobalMaterial on Awake.
 */
using UnityEngine;

public class RoadAnimation : MonoBehaviour
{
	public Material[] m_materialList;
	public Texture[] m_textureList;


	void Awake()
	{
		// AddMaterial
		GlobalMaterial.AddMaterial(renderer.material);
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		float offset;
		// At speed 20 and 0.05 s per frame, the offset moves by 0.1; below -10 it wraps to 0.
		offset = Time.deltaTime * GlobalData.m_speed / 10f;		
		Vector2 texOffset = renderer.material.GetTextureOffset("_MainTex") + new Vector2(0, -offset);
		if (texOffset.y < -10.0f) {
			texOffset.y = 0.0f;
		}
		renderer.material.SetTextureOffset("_MainTex", texOffset);
	}
	
	public void SetMaterial(int index)
	{
		renderer.material.mainTexture = m_textureList[index];
	}
}
