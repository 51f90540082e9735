using UnityEngine;

/// <summary>
/// Sign-in, achievements and leaderboards through UnityEngine.Social. Nothing is reported before
/// the player has signed in.
/// </summary>
public class GooglePlayWrapper {
	private static GooglePlayWrapper instance = null;

	public static GooglePlayWrapper getInstance() {
		if(instance == null) {
			instance = new GooglePlayWrapper();
		}
		return instance;
	}

	public void Authenticate() {
		Social.localUser.Authenticate((bool success) => {
			Debug.Log("Google Play sign-in: " + success);
		});
	}

	private bool signedIn() {
		return Social.localUser.authenticated;
	}

	public void unlockAchievement(string id) {
		if(!signedIn()) return;
		Social.ReportProgress(id, 100.0, (bool success) => {
			Debug.Log("Achievement " + id + " unlocked: " + success);
		});
	}

	/// <summary>
	/// The steps are counted in PlayerPrefs also while signed out; the count is reported as the
	/// progress.
	/// </summary>
	public void increaseAchievement(string id) {
		string label = "achievement_" + id;
		int steps = PlayerPrefs.GetInt(label, 0) + 1;
		PlayerPrefs.SetInt(label, steps);
		PlayerPrefs.Save();
		if(!signedIn()) return;
		Social.ReportProgress(id, steps, (bool success) => {
			Debug.Log("Achievement " + id + " progress " + steps + ": " + success);
		});
	}

	public void postToLeaderboard(string id, long score) {
		if(!signedIn()) return;
		Social.ReportScore(score, id, (bool success) => {
			Debug.Log("Leaderboard " + id + " score " + score + ": " + success);
		});
	}

	public string getNick() {
		return signedIn() ? Social.localUser.userName : "You";
	}

	/// <summary>
	/// The player's picture, or null without sign-in or picture.
	/// </summary>
	public Sprite getAvatar() {
		if(!signedIn() || Social.localUser.image == null) return null;
		Texture2D image = Social.localUser.image;
		return Sprite.Create(image, new Rect(0, 0, image.width, image.height), new Vector2(0, 0), 1);
	}
}
