using UnityEngine;
using PoqXert.MessageBox;

/// <summary>
/// Asks for a store rating until the player has agreed once.
/// </summary>
public class RateUs {
	private static RateUs instance = null;
	private readonly string ratedLabel = "rated";

	public static RateUs getInstance() {
		if(instance == null) {
			instance = new RateUs();
		}
		return instance;
	}

	public void checkForRate() {
		if(PlayerPrefs.GetInt(ratedLabel, 0) == 1) return;
		Translator t = Translator.getInstance();
		MsgBox.Show(0, t.getTranslation(Strings.RATE_QUESTION), t.getTranslation(Strings.RATE_TITLE), MsgBoxButtons.YES_NO, MsgBoxStyle.Question, answer, true, t.getTranslation(Strings.YES), t.getTranslation(Strings.NO), string.Empty);
	}

	/// <summary>
	/// No asks again the next time.
	/// </summary>
	public void answer(int id, DialogResult btn) {
		MsgBox.Close();
		if(btn == DialogResult.YES) {
			PlayerPrefs.SetInt(ratedLabel, 1);
			PlayerPrefs.Save();
			AppManager.openStore();
		}
	}
}
