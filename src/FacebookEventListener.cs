/*
 * Logs a failed Facebook login and passes it to the player's UI manager, listening only while
 * enabled.
 */
using UnityEngine;


public class FacebookEventListener : MonoBehaviour
{
	void OnEnable()
	{
		FacebookManager.loginFailedEvent += loginFailedEvent;
	}


	void OnDisable()
	{
		FacebookManager.loginFailedEvent -= loginFailedEvent;
	}


	void loginFailedEvent( string error )
	{
		Debug.Log( "loginFailedEvent: " + error );
		GlobalData.m_player.m_uiManager.FacebookLoginFail();
	}
}
