/*
 * Hides both children at start and, when shown, swaps the English role words in the credits label
 * for their translations.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsWindow : MonoBehaviour {
	private Translator translator;
	void Start () {
		translator = Translator.getInstance();
		show(false);
	}

	public void show(bool b){
		transform.GetChild(0).gameObject.SetActive(b);
		transform.GetChild(1).gameObject.SetActive(b);
		if(b){
			Text credits = transform.GetChild(1).GetChild(1).GetChild(1).GetComponent<Text>();
			// The label is edited in place, so later calls only find words that a translation left
			// behind.
			credits.text = credits.text.
				Replace("Artist", translator.getTranslation(Strings.CREDITS_ARTIST)).
					Replace("Assistance", translator.getTranslation(Strings.CREDITS_ASSISTANCE)).
					Replace("Translators", translator.getTranslation(Strings.CREDITS_TRANSLATORS));
		}
	}
}
