/*
 * Static button flags for left, right, jump and slide, shared between input readers and gameplay;
 * Reset clears all four.
 */
using UnityEngine;

/// <summary>
/// Global input.
/// </summary>
public class GlobalInput {
		
	public static bool m_leftButton = false;
	public static bool m_rightButton;

	public static bool m_jumpButton;
	public static bool m_slideButton;

	// Reset
	public static void Reset() {
		m_leftButton = false;
		m_rightButton = false;
		m_jumpButton = false;
		m_slideButton = false;
	}	
}	
