// Plain stand-in for the Prime31 Twitter plug-in for Android: there is no session here, so no one
// is ever logged in and a post is not sent.
using UnityEngine;

public class TwitterAndroid
{
	public static void init(string consumerKey, string consumerSecret)
	{
	}

	public static bool isLoggedIn()
	{
		return false;
	}

	public static void postUpdateWithImage(string status, byte[] image)
	{
		Debug.Log("TwitterAndroid post not sent: sign-in is not available in this build");
	}
}
