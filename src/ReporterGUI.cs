using UnityEngine;

/// <summary>
/// There is the simplest way to use Reporter (see below how to use it more advance way )
/// 
/// All you need to do is to create MonoBehaviour and call reporter's OnGUIDraw from OnGUI.
/// If you Reporter in non multi-scene application then create ReporterGUI gameobject somewhere in the first scene
/// If you Reporter in multi scene application then create ReporterGUI gameobject somewhere in the first scene and and set dontDestroyOnLoad to true
/// for the ReporterGUI gameobject.
/// 
/// You could also do more advance initalization of Reporter. 
/// To find out more about possible ways of Reporter initialization please check Reporter class description.
/// </summary>
public class ReporterGUI : MonoBehaviour {
	private Reporter reporter;
	
	void Awake()
	{
		// Reporter must sit on this same GameObject; OnGUI calls it with no null check.
		reporter = gameObject.GetComponent<Reporter>();
	}
	
	/// <summary>
	/// Unity can call OnGUI several times per frame, once per GUI event, so drawing is handed over
	/// on every call.
	/// </summary>
	void OnGUI()
	{
		reporter.OnGUIDraw();
	}
}
