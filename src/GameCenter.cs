using UnityEngine;

using UnityEngine.SocialPlatforms; // Required to use the IAchievement interface below

/// <summary>
/// Callbacks for Unity's Social API: after authentication it loads achievements, reports
/// Achievement01 complete and opens the achievements UI.
/// </summary>
public class GameCenter : MonoBehaviour {

	// Use this for initialization
	void Start () {	
		Social.localUser.Authenticate(ProcessAuthentication);
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	// This function gets called when Authenticate completes
	// Note that if the operation is successful, Social.localUser will contain data from the server. 
	void ProcessAuthentication(bool success) {
		if (success) {
			Debug.Log ("Authenticated, checking achievements");
			
			// Request loaded achievements, and register a callback to process them
			string debugstring = "Username: " + Social.localUser.userName +
				"\nUser ID: " + Social.localUser.id +
					"\nIsUnderage: " + Social.localUser.underage;
			Debug.Log(debugstring);
			
			Social.LoadAchievements (ProcessLoadedAchievements);
		}
		else
			Debug.Log ("Failed to authenticate");
	}
	
	// This function gets called when the LoadAchievement call completes
	void ProcessLoadedAchievements(IAchievement[] achievements) {
		if (achievements.Length == 0)
			Debug.Log ("Error: no achievements found");
		else
			Debug.Log ("Got " + achievements.Length + " achievements");
		


		
		// 100 marks it complete; it is reported even when zero achievements load.
		Social.ReportProgress ("Achievement01", 100.0f,(result) => 
       {

			if (result)
				Debug.Log ("Successfully reported achievement progress");
			else
				Debug.Log ("Failed to report achievement");
		});

		// Opens without waiting for the report callback.
		Social.ShowAchievementsUI();

	}
}
