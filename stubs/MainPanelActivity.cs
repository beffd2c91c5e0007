// Stand-in for the game's Android activity. Ads, sign-in, the leaderboard, sharing and exit are
// services that are not rebuilt here: each method only logs its call. The scripts reach it
// through AndroidJavaClass. The player is signed out until onSignInButtonClicked().
using UnityEngine;

namespace com.games.apps.main
{
	public class MainPanelActivity
	{
		public static MainPanelActivity ctx = new MainPanelActivity();
		bool signedIn;

		static void Log(string call)
		{
			Debug.Log("Android: " + call);
		}

		public void hideAds(bool hide) { Log("hideAds(" + hide.ToString().ToLower() + ")"); }
		public void hideplusOneButton(bool hide) { Log("hideplusOneButton(" + hide.ToString().ToLower() + ")"); }
		public void onSignInButtonClicked() { Log("onSignInButtonClicked()"); signedIn = true; }
		public void onShowLeaderboardsRequested(string leaderboardId) { Log("onShowLeaderboardsRequested(" + leaderboardId + ")"); }
		public void submitScoreOnGBoard(int score, string board) { Log("submitScoreOnGBoard(" + score + ", " + board + ")"); }
		public void exit_Activity() { Log("exit_Activity()"); }

		public string ShareOption(string text)
		{
			Log("ShareOption(" + text + ")");
			return text;
		}

		public bool isLogin()
		{
			Log("isLogin() = " + signedIn.ToString().ToLower());
			return signedIn;
		}
	}
}
