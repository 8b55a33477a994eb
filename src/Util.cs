/*
 * Converts screen fractions to pixels using a width and height stored statically by InitScreen.
 * InitScreen must be called first, since until then both values are zero and every result is zero.
 */
using UnityEngine;

public class Util
{
	private static int m_screenWidth;
	private static int m_screenHeight;

	public Util(){}

	public static void InitScreen(int width, int height)
	{
		m_screenHeight = height;
		m_screenWidth = width;
	}

	public static float GetScreenX(float xPercent)
	{
		return m_screenWidth * xPercent;
	}

	public static float GetScreenY(float yPercent)
	{
		return m_screenHeight * yPercent;
	}

	/// <summary>
	/// The bounds are inclusive: on a 1000-pixel-wide screen, offsetX 0.1 and width 0.2 accept x
	/// from 100 to 300.
	/// </summary>
	public static bool IsInScreen(float x, float y, float offsetX, float offsetY, float width, float height)
	{
		if((x >= GetScreenX(offsetX) && 
		    x <= GetScreenX(offsetX) + GetScreenX(width)) && 				
			(y >= GetScreenY(offsetY) && 
		    y <= GetScreenY(offsetY) + GetScreenY(height)))			          
		{
			return true;
		}

		return false;
	}

    public static Rect ScreenRect(float offsetX, float offsetY, float width, float height)
    {
        Rect rect = new Rect(GetScreenX(offsetX), GetScreenY(offsetY), GetScreenX(width), GetScreenY(height));
        return rect;
    }
}
