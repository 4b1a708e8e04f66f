/*
 * Plays one of two clips after the static gameOver or popUp is called. Each sets its counter to 0,
 * the next Update plays the clip (audio2 at pitch 3), and every Update increments both counters,
 * so each call sounds once.
 */
using UnityEngine;

public class GameOverSEController : MonoBehaviour {
	
	public static int count;
	public static int count2;
	private AudioSource gameOverSE;
	public AudioClip audio1;
	public AudioClip audio2;


	void Start () {
		count = 1;
		count2 = 1;
	}

	void Update () {
		if (count == 0) {
			gameOverSE = this.gameObject.GetComponent<AudioSource> ();
			gameOverSE.clip = audio1;

			gameOverSE.pitch = 1f;

			gameOverSE.PlayOneShot (audio1);
		}

		if (count2 == 0) {
			gameOverSE = this.gameObject.GetComponent<AudioSource> ();
			gameOverSE.clip = audio2;

			gameOverSE.pitch = 3.0f;

			gameOverSE.PlayOneShot (audio2);


		}


		count++;
		count2++;
	}

	public static void gameOver ()
	{
		if (count > 0) {
			count = 0;

		}
	}

	public static void popUp ()
	{
		if (count2 > 0) {
			count2 = 0;
		
		}
	}
}
