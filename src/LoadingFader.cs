using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component of the loading screen.
/// </summary>
public class LoadingFader : MonoBehaviour {

	/// <summary>
	/// Fades the screen's Image out in half a second, then hides the screen.
	/// </summary>
	public void fadeOut() {
		Image image = GetComponent<Image>();
		LeanTween.value(gameObject, image.color.a, 0f, 0.5f).setOnUpdate((float a) => {
			Color c = image.color;
			c.a = a;
			image.color = c;
		}).setOnComplete(() => {
			gameObject.SetActive(false);
		});
	}
}
