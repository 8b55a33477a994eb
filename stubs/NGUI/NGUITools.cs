// Plain stand-in for the NGUI widget kit: the NGUITools helpers the game's code uses.
using UnityEngine;

public static class NGUITools
{
	// Activates or deactivates the object and all its children.
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
		{
			go.SetActiveRecursively(state);
		}
	}
}
