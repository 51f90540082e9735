using UnityEngine;

//Komponent dodawany do danego obiektu na ktynm ma byc on tworzony na konkretnej platformie 
// bez tego komponentu obiekt bedzie widoczny nawet z niewspieranych platform
public class SinglePlatfromObject : MonoBehaviour {

	public bool forUniversalWindows;
	public RuntimePlatform platform = RuntimePlatform.Android;
	public bool allowEditor = true;
	// Use this for initialization
	void Start () {
		// Keeps the object only on the chosen platform, in the editor if allowed, or on Windows
		// when flagged; otherwise it is deactivated at start.
		if (Application.platform == platform || (Application.isEditor && allowEditor) || (forUniversalWindows && PlatformUtils.isWindows()))
			return;
		else
			gameObject.SetActive (false);
	}

	void OnEnable() {
	}


}
