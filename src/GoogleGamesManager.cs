using UnityEngine;

public class GoogleGamesManager: Manager {

	public static GoogleGamesManager instance;
	public string clientID; //this is the client id from Google Play account if need

	/// <summary>
	/// Only the first instance becomes instance; later copies stay alive but are never referenced.
	/// </summary>
	void Awake(){
		if(instance==null)
			instance = this;
	}

	/// <summary>
	/// Silent sign-in runs only if the last quit or pause recorded a signed-in state.
	/// </summary>
	public override void Startup(){
		//initialize the Google games play plugin
		NerdGPG.Instance().init ();
		//if played before try to sign in silently
		if(GameManager.WasSignedIn())
			SilentSignIn();
	}

	public static void SubmitScore(string leaderboard, long score){
			NerdGPG.Instance().submitScore(leaderboard, score, null);
	}
	public static void SignIn(){
			NerdGPG.Instance().signIn(null);
	}
    
	public static void SignOut(){
			NerdGPG.Instance().signOut();
	}
	
	public static bool IsSignedIn(){
			return NerdGPG.Instance().isSignedIn();
	}
	
	public static void ShowAchievements(){
			NerdGPG.Instance().showAchievements();
	}

	public static void UnlockAchievement(string achievementId){
			NerdGPG.Instance().unlockAchievement(achievementId, null);
	}

	public static void IncrementAchievement(string achievementId, int numSteps){
			NerdGPG.Instance().incrementAchievement(achievementId, numSteps, null);
	}

	public static void ShowAllLeaderboards(){
			NerdGPG.Instance().showAllLeaderBoards();
	}

	public static void SilentSignIn(){
			NerdGPG.Instance().signIn(null);
	}

	// Make note of sign in state on resign
	void OnApplicationQuit(){
		GameManager.SignedIn(IsSignedIn());
	}
	
	/// <summary>
	/// State is recorded on pause too, since a mobile app can be killed without reaching
	/// OnApplicationQuit.
	/// </summary>
	void OnApplicationPause() {
		GameManager.SignedIn(IsSignedIn());
	}

}
