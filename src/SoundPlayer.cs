/*
 * Plays the opening, result, click and contract sounds on one AudioSource, each only when
 * StatsManager's sound setting is on. Start caches the source and the stats manager.
 */
using UnityEngine;

/**
 * Komponent od odtwarzania dźwięków.
 */
public class SoundPlayer : MonoBehaviour {

	public AudioClip openSound;
	public AudioClip resultSound;
	public AudioClip goodResultSound;
	public AudioClip clickSound;
	public AudioClip contractSound;

	private AudioSource source;
	private StatsManager stats;

	void Start () {
		source = GetComponent<AudioSource>();
		stats = StatsManager.getInstance();
	}

	public static SoundPlayer getInstance() {
		return GameObject.Find("Main Camera").GetComponent<SoundPlayer>();
	}
	
	public void playOpening() {
		if(stats.sound)
			source.PlayOneShot(openSound);
	}
	
	public void playResult(bool good) {
		if(stats.sound) {
			if(good) {
				// Good results play at volume 0.45 and ordinary results at 0.3.
				source.PlayOneShot(goodResultSound, 0.45f);
			} else {
				source.PlayOneShot(resultSound, 0.3f);
			}
		}
	}

	public void playClick() {
		if(stats.sound)
			source.PlayOneShot(clickSound, 0.5f);
	}

	public void playContract(int times) {
		if(stats.sound) {
			source.clip = contractSound;
			for(int i=0; i<times; i++) {
				// The same source is scheduled once per count, with delays of 0, 0.2, 0.4 s and so
				// on.
				source.PlayDelayed(i*0.2f);
			}
		}
	}
}
