/*
 * Pulses an Image's alpha up and down by 0.01 per step, turning around at about 0.9 and 0.05.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashingElement : MonoBehaviour {

	private float timeLeft = 0;
	private Image img;
	private bool isFadeIn = true;

	// Use this for initialization
	void Start () {
		img = GetComponent<Image> ();
	}
	
	// Update is called once per frame
	void Update () {
		// Adding 160 per second makes a step fire at most once a frame; at 60 fps each frame adds
		// about 2.7, so the alpha changes every frame.
		timeLeft += Time.deltaTime * 160;
		if (timeLeft > 1) {
			timeLeft = 0;
			if(isFadeIn) {
				if(img.color.a >= 0.9f)
					isFadeIn = false;
				else
					setA(img.color.a + 0.01f);
			} else {
				if(img.color.a <= 0.05f)
					isFadeIn = true;
				else
					setA(img.color.a - 0.01f);
			}
		}
	}

	private void setA(float a) {
		img.color = new Color(img.color.r,img.color.g,img.color.b,a);
	}
}
