// Plain stand-in for the Prime31 Facebook plug-in's event hub: the one static event the game
// subscribes to. FacebookAndroid.loginWithReadPermissions raises it, since no session ever opens here.
using System;

public static class FacebookManager
{
	public static event Action<string> loginFailedEvent;

	internal static void LoginFailed(string error)
	{
		if (loginFailedEvent != null) loginFailedEvent(error);
	}
}
