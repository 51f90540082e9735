/*
 * Refills the Text with its translated string each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class FilterReset : MonoBehaviour {
    public Strings text;
	void OnEnable () {
        GetComponent<Text>().text = Translator.getInstance().getTranslation(text);
	}

}
