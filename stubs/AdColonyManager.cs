// Plain stand-in for the AdColony video ad plug-in's manager: there is no ad network here, so no
// video ad is ever available; PlayVideoAd says so and returns false.
using UnityEngine;

public class AdColonyManager : MonoBehaviour
{
	public bool PlayVideoAd()
	{
		Debug.Log("AdColonyManager.PlayVideoAd: no video ad available");
		return false;
	}
}
