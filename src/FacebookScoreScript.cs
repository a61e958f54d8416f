using UnityEngine;

/// <summary>
/// Score screen shown after a stage: holds the last session for sharing, asks the hosting page
/// for the friends or general ranking, and keeps hasDone, which ClickFBScoreScript raises when the
/// player continues.
/// </summary>
public class FacebookScoreScript : MonoBehaviour {
	public bool hasDone;
	public GameSessionScript lastSession;

	void Start () {
		//set last game session
		GamePersistenceScript pst = new GamePersistenceScript();
		lastSession = pst.restoreGameSession();
	}

	public void updateFriendsTopRank() {
		Application.ExternalCall("updateFriendsTopRank");
	}

	public void updateGeneralTopRank() {
		Application.ExternalCall("updateGeneralTopRank");
	}
}
