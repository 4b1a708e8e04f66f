/*
 * Plays audio1 once on the Update after the static getCoin sets count to 0; every Update then
 * increments count, so the next call sounds again.
 */
using UnityEngine;

public class SoundEffectController : MonoBehaviour {

	public static int count;
	private AudioSource coinSE;
	public AudioClip audio1;

	void Start () {
		coinSE = this.gameObject.GetComponent<AudioSource> ();
		coinSE.clip = audio1;

		count = 1;
	}
	
	void Update () {
		if (count == 0) {
						coinSE.PlayOneShot (audio1);
				}
		count++;
	}

	public static void getCoin ()
	{
		if (count > 0) {
			count = 0;

		}
	}
}
