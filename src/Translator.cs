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
	private Dictionary<string, object> languages = new Dictionary<string, object>();
	private string language;

	public static Translator getInstance() {
		if(instance == null) {
			instance = new Translator();
		}
		return instance;
	}

	/// <summary>
	/// Starts with the kept language, else the system language when the file has it, else English.
	/// </summary>
	public Translator() {
		TextAsset asset = Resources.Load<TextAsset>("translations");
		if(asset != null) {
			languages = Json.Deserialize(asset.text) as Dictionary<string, object> ?? languages;
		}
		language = PlayerPrefs.GetString(languageLabel, string.Empty);
		if(!languages.ContainsKey(language)) {
			language = Application.systemLanguage.ToString().Replace("Polish", "Polski");
		}
		if(!languages.ContainsKey(language)) {
			language = defaultLanguage;
		}
		Debug.Log("Language: " + language);
	}

	public void setLanguage(string title) {
		if(!languages.ContainsKey(title)) {
			Debug.LogWarning("No translation for " + title);
			return;
		}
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
			Dictionary<string, object> texts = languages.ContainsKey(lang) ? languages[lang] as Dictionary<string, object> : null;
			if(texts != null && texts.ContainsKey(key)) {
				return (string)texts[key];
			}
		}
		return key;
	}
}
