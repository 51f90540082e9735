using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component of the always-active object "InfoToast". Child 0 is the panel; the Text of its child 0
/// shows the message.
/// </summary>
public class InfoToast : MonoBehaviour {
	private static InfoToast instance;
	// Counts the toasts, so only the newest one hides the panel.
	private int shown = 0;

	void Awake() {
		instance = this;
	}

	public static void showToast(string text, float seconds) {
		print("Toast: " + text);
		// Inventory's Awake may toast before this component's Awake has run.
		if(instance == null)
			instance = GameObject.Find("InfoToast").GetComponent<InfoToast>();
		instance.show(text, seconds);
	}

	private void show(string text, float seconds) {
		GameObject panel = transform.GetChild(0).gameObject;
		panel.transform.GetChild(0).GetComponent<Text>().text = text;
		panel.SetActive(true);
		shown++;
		StartCoroutine(hide(shown, seconds));
	}

	IEnumerator hide(int id, float seconds) {
		yield return new WaitForSeconds(seconds);
		if(id == shown) {
			transform.GetChild(0).gameObject.SetActive(false);
		}
	}
}
