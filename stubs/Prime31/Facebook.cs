// Plain stand-in for the Prime31 Facebook plug-in (Graph API client and Android session): there is
// no session and no network here. Graph requests call back with an error (on the next frame, as
// the plug-in's answers come later), and so does a login, through FacebookManager.loginFailedEvent;
// posts, dialogs and the app token request do nothing more (the app token callback has no way to
// report an error, so it is never called).
using System;
using System.Collections.Generic;
using Prime31;
using UnityEngine;

public class Facebook
{
	const string NoSession = "no Facebook session: sign-in is not available in this build";
	static Facebook m_instance;

	public static Facebook instance
	{
		get
		{
			if (m_instance == null)
				m_instance = new Facebook();
			return m_instance;
		}
	}

	public string accessToken
	{
		get { return string.Empty; }
	}

	public void graphRequest(string path, Action<string, object> completionHandler)
	{
		graphRequest(path, HTTPVerb.GET, null, completionHandler);
	}

	public void graphRequest(string path, HTTPVerb verb, Action<string, object> completionHandler)
	{
		graphRequest(path, verb, null, completionHandler);
	}

	public void graphRequest(string path, HTTPVerb verb, Dictionary<string, object> parameters, Action<string, object> completionHandler)
	{
		Debug.Log("Facebook graph request " + verb + " " + path + ": " + NoSession);
		if (completionHandler != null)
			PluginCallbacks.Post(delegate { completionHandler(NoSession, null); });
	}

	public void getFriends(Action<string, object> completionHandler)
	{
		graphRequest("me/friends", completionHandler);
	}

	public void getScores(string userId, Action<string, object> completionHandler)
	{
		graphRequest(userId + "/scores", completionHandler);
	}

	public void getAppAccessToken(string appId, string appSecret, Action<string> completionHandler)
	{
		Debug.Log("Facebook.getAppAccessToken: " + NoSession);
	}

	public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
	{
		Debug.Log("Facebook post not sent: " + NoSession);
	}
}

public enum FacebookSessionDefaultAudience
{
	Everyone
}

public class FacebookAndroid
{
	public static void init(bool printDebugLog)
	{
	}

	public static bool isSessionValid()
	{
		return false;
	}

	public static string getAccessToken()
	{
		return string.Empty;
	}

	public static void loginWithReadPermissions(string[] permissions)
	{
		Debug.Log("FacebookAndroid login: sign-in is not available in this build");
		PluginCallbacks.Post(delegate { FacebookManager.LoginFailed("sign-in is not available in this build"); });
	}

	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience audience)
	{
		Debug.Log("FacebookAndroid reauthorize: sign-in is not available in this build");
	}

	public static void logout()
	{
	}

	public static void showDialog(string dialogType, Dictionary<string, string> parameters)
	{
		Debug.Log("FacebookAndroid dialog " + dialogType + " not shown: sign-in is not available in this build");
	}
}
