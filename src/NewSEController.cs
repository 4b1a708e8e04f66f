/*
 * Same one-frame trigger as the static sound controllers, but with per-instance counters that
 * sound and sound2 set to 0; Update plays audio1 or audio2 once and then increments both.
 */
using UnityEngine;

public class NewSEController : MonoBehaviour {
	private AudioSource gameOverSE;
	private AudioSource gameOverSE2;

	public AudioClip audio1;
	public AudioClip audio2;

	private int count = 1;
	private int count2 = 1;

	// Use this for initialization
	void Start () {
		gameOverSE = this.gameObject.GetComponent<AudioSource> ();
		gameOverSE.clip = audio1;
		
		// GetComponent returns the same first AudioSource both times, so both fields share one
		// source whose clip ends as audio2; PlayOneShot is given its clip directly.
		gameOverSE2 = this.gameObject.GetComponent<AudioSource> ();
		gameOverSE2.clip = audio2;
	}
	
	// Update is called once per frame
	void Update () {

		if(count == 0)
		{
			Debug.Log(gameOverSE);
			gameOverSE.PlayOneShot (audio1);
		}

		if(count2 == 0)
		{
			Debug.Log (gameOverSE2);
			gameOverSE2.PlayOneShot (audio2);
		}
		count ++;
		count2 ++;
	}

	void sound()
	{

		if (count > 0) {
			count = 0;
						
		}

	}
	void sound2()
	{

		Debug.Log (count2);

		if (count2 > 0) {
			count2 = 0;
			
		}
		
	}



}
