using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Texts of every language from Resources/translations.json, {"English":{"KEY":"text"},"Polski":{...}}.
/// The chosen language (a dropdown title) is kept in PlayerPrefs.
/// </summary>
public class Translator {
	private static Translator instance = null;
	private readonly string languageLabel = "language";
	private readonly string defaultLanguage = "English";
	private Dictionary<string, object> languages;
	private string language;

	public static Translator getInstance() {
		if(instance == null) {
			instance = new Translator();
		}
		return instance;
	}

	/// <summary>
	/// Starts with the kept language, else English.
	/// </summary>
	public Translator() {
		languages = Json.Deserialize(Resources.Load<TextAsset>("translations").text) as Dictionary<string, object>;
		language = PlayerPrefs.GetString(languageLabel, defaultLanguage);
		Debug.Log("Language: " + language);
	}

	public void setLanguage(string title) {
		language = title;
		PlayerPrefs.SetString(languageLabel, title);
		PlayerPrefs.Save();
	}

	public string getTranslation(Strings key) {
		return getText(key.ToString());
	}

	/// <summary>
	/// Example: FACTORY_NEW gives "Factory New" in English.
	/// </summary>
	public string getTranslatedCondition(SkinCondition con) {
		return getText(con.ToString());
	}

	/// <summary>
	/// A key missing in the chosen language falls back to English, then to the key name.
	/// </summary>
	private string getText(string key) {
		foreach(string lang in new string[]{language, defaultLanguage}) {
			Dictionary<string, object> texts = (Dictionary<string, object>)languages[lang];
			if(texts.ContainsKey(key)) {
				return (string)texts[key];
			}
		}
		return key;
	}
}
