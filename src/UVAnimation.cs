/*
 * Scrolls the renderer's main texture offset diagonally at scrollSpeed per second of real time, so
 * scrolling ignores time scale.
 */
using UnityEngine;

public class UVAnimation : MonoBehaviour 
{	
	private float prevTime;
	
    public float scrollSpeed = 1.0f;
	
	void Start ()
	{
		prevTime = Time.realtimeSinceStartup;
	}
	
    void Update ()
    {
		float time = Time.realtimeSinceStartup - prevTime;
		prevTime = Time.realtimeSinceStartup;
		float offset = (time * scrollSpeed) * 1.0f;
        Vector2 temp = renderer.material.mainTextureOffset + new Vector2(offset, offset);
        // Resets an axis to zero once it passes -1, which can only happen with a negative
        // scrollSpeed.
        if (temp.y < -1.0f)
        {
            temp.y = 0;
        }
        if (temp.x < -1.0f)
        {
            temp.x = 0;
        }        
        renderer.material.mainTextureOffset = temp;
    }
}
