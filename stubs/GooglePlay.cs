// Stand-in for the Google Play plugin (Stan's Android Native) that ModeSelection uses. A sign-in service is not
// rebuilt here: it starts disconnected, connect() connects, and the screens it would show are only logged.
using UnityEngine;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public class GPLeaderBoard {
}

public enum GPBoardTimeSpan { ALL_TIME }

public enum GPCollectionType { GLOBAL }

public class SA_Singleton<T> where T : new() {
	public static readonly T instance = new T ();
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection> {
	public static GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;

	public void connect () {
		state = GPConnectionState.STATE_CONNECTED;
		Debug.Log ("Google Play: connected");
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager> {
	public void showLeaderBoardById (string leaderboardId) {
		Debug.Log ("Google Play: leaderboard " + leaderboardId + " shown");
	}

	public void ShowAchievementsUI () {
		Debug.Log ("Google Play: achievements shown");
	}
}
