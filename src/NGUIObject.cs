/*
 * Deactivates its own GameObject through NGUITools when HideNGUIObject is called.
 */
using UnityEngine;

public class NGUIObject : MonoBehaviour
{
	public void HideNGUIObject () 
	{
		NGUITools.SetActive(gameObject, false);
	}
}
