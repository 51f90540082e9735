using UnityEngine;

public class LoadingCircle : MonoBehaviour {

	private RectTransform rect;
	// Use this for initialization
	void Start () {
		rect = GetComponent<RectTransform> ();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Rotates 5 degrees each physics step, so the speed depends on the fixed timestep.
		if (gameObject.activeSelf) {
			Vector3 angle = rect.eulerAngles;
			rect.rotation = Quaternion.Euler (0, 0, angle.z - 5f);
		}
	}
}
