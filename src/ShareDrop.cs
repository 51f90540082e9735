using UnityEngine;

public class ShareDrop {
	private static ShareDrop instance = null;

	public static ShareDrop getInstance() {
		if(instance == null) {
			instance = new ShareDrop();
		}
		return instance;
	}

	/// <summary>
	/// Opens a tweet with the drop and its market link.
	/// </summary>
	public void share(Skin skin) {
		string text = "I got " + skin.getFormattedTitle() + " | " + skin.getSkinName() + " from a case!";
		Application.OpenURL("https://twitter.com/intent/tweet?text=" + WWW.EscapeURL(text) + "&url=" + WWW.EscapeURL(skin.getMarketURL()));
	}
}
