/*
 * Wraps Google Play Games sign-in, Firebase authentication and leaderboard access in a singleton
 * that persists across scenes. Awake activates the Play Games platform before any Social call. The
 * Authenticate callback then fetches the server auth code and exchanges it for a Firebase
 * credential. bLogin mirrors the last sign-in result and decides whether a score report is sent on
 * pause and on quit.
 */
using UnityEngine;
using System;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

using Firebase;
using Firebase.Auth;

public class GPGSManager : MonoSingleton<GPGSManager> {

	string authCode;
	FirebaseAuth auth;
	public bool bLogin{ get; set;}

	private string m_strLeaderBoard = "YOUR_LEADERBOARD_ID";

	void Awake () {
		DontDestroyOnLoad (this);
		InitializeGPGS();
	}

	public void InitializeGPGS(){
		bLogin = false;

		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.RequestServerAuthCode(false)
			.Build();

		PlayGamesPlatform.InitializeInstance(config);
		// Activate makes PlayGamesPlatform the Social.Active implementation, which the later casts
		// to PlayGamesPlatform rely on.
		PlayGamesPlatform.Activate();
	}

	public void LoginGPGS(){
		if(Social.localUser.authenticated == false)
		{
			Social.localUser.Authenticate((bool result)=> LoginCallBackGPGS(result));
		}
	}
	
	public void LoginCallBackGPGS(bool result){
		// Runs whatever the result is, so a Firebase sign-in is attempted even when Play Games
		// authentication returned false.
		authCode = PlayGamesPlatform.Instance.GetServerAuthCode();
		connectFirebase (authCode);

		bLogin = result;
		Debug.Log ("Login! == "+Social.localUser.authenticated);
	}

	public void connectFirebase(string _authCode){
		auth = FirebaseAuth.DefaultInstance;

		Credential credential = PlayGamesAuthProvider.GetCredential(_authCode);
		// Sign-in completes asynchronously; cancellation and faults are only logged.
		auth.SignInWithCredentialAsync(credential).ContinueWith(task => {
			if (task.IsCanceled) {
				Debug.LogError("SignInWithCredentialAsync was canceled.");
				return;
			}
			if (task.IsFaulted) {
				Debug.LogError("SignInWithCredentialAsync encountered an error: " + task.Exception);
				return;
			}
			
			Firebase.Auth.FirebaseUser newUser = task.Result; 
			Debug.LogFormat("User signed in successfully: {0} ({1})",
			                newUser.DisplayName, newUser.UserId);
		});
	}

	public string getFirebaseUser(){
		// Returns null until connectFirebase has run, or when no Firebase user is signed in.
		FirebaseUser user = auth != null ? auth.CurrentUser : null;
		string userId = null;
		if(user != null){
			userId = user.UserId;
		}
		return userId;
	}

	public void firebaseLogout(){
		FirebaseAuth.DefaultInstance.SignOut();
	}

	public void LogoutGPGS()
    {
        if (Social.localUser.authenticated == true)
		{
			firebaseLogout ();
			((PlayGamesPlatform)Social.Active).SignOut ();
			bLogin = false;
		}
    }

	public Texture2D GetImageGPGS()
	{
        if (Social.localUser.authenticated == true)
			return Social.localUser.image;
        else
            return null;
	}

	public string GetNameGPGS()
	{
        if (Social.localUser.authenticated == true)
			return Social.localUser.userName;
        else
            return null;
	}

	public void SendBoardScore()
	{
		if (Social.localUser.authenticated == true) 
		{
			if (MonoSingleton<WorldManager>.instance.GetCurSceneType () == SCENE_TYPE.SCENE_GAME) 
			{	
				// The score is the player's total gained money scaled by 0.1 and truncated, so
				// 12345.6 becomes 1234; the report callback ignores the result.
				Social.ReportScore ((long)(MonoSingleton<WorldManager>.instance.m_Player.GetTotalGainMoney () * 0.1), m_strLeaderBoard, (bool success) => 
				{
				});
			}
		}
		else
		{
			// When the player is not signed in, this only starts sign-in and sends no score.
			Social.localUser.Authenticate((bool result)=> LoginCallBackGPGS(result));
		}
	}

	public void ShowLeaderBoard()
	{
		if (Social.localUser.authenticated == true) 
			Social.ShowLeaderboardUI ();
		else
			Social.localUser.Authenticate((bool result)=> LoginCallBackGPGS(result));
	}

	public void SpecialShowLeaderBoard()
	{
		if (Social.localUser.authenticated == true) {
			((PlayGamesPlatform)Social.Active).ShowLeaderboardUI(m_strLeaderBoard);
		}
		else {
			Social.localUser.Authenticate((bool result)=> LoginCallBackGPGS(result));
		}
	}

	void OnApplicationPause(bool pause) {
		if (pause) {
			if(bLogin)
				SendBoardScore();
		}
	}

	void OnApplicationQuit()
	{
		if(bLogin)
			SendBoardScore();

		LogoutGPGS ();
	}
}
