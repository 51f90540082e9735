using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Saves skin pictures of cases that download their images (DOWNLOAD_IMAGES).
/// </summary>
public class SkinDownloader : MonoBehaviour {

	/// <summary>
	/// Writes the picture to persistentDataPath/skins/skinId.png unless it is there already.
	/// </summary>
	public void download(string url, string skinId) {
		string path = Application.persistentDataPath + "/skins/" + skinId + ".png";
		if(File.Exists(path)) return;
		StartCoroutine(save(url, path));
	}

	IEnumerator save(string url, string path) {
		WWW www = new WWW(url);
		yield return www;
		if(www.error == null) {
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllBytes(path, www.bytes);
			print("Saved " + path);
		} else {
			print("Download failed: " + url + " " + www.error);
		}
		www.Dispose();
	}
}
