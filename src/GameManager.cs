using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Keeps the sign-in state. The Play Games platform is activated when the instance is first used,
/// so Social.Active is a PlayGamesPlatform before the menu signs in or reports a score.
/// </summary>
public class GameManager {
	private static GameManager instance;

	public static GameManager Instance {
		get {
			if (instance == null) {
				PlayGamesPlatform.Activate ();
				instance = new GameManager ();
			}
			return instance;
		}
	}

	public bool Authenticated {
		get { return Social.localUser.authenticated; }
	}
}
