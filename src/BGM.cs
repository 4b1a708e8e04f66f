/*
 * Plays the assigned clip from this object's AudioSource at start, then lets callers change pitch
 * through a fade-out, a wait and a fade-in. SetPitch starts Fadeout, which lowers the shared
 * volume counter one step per frame and then starts Wait; Wait applies the stored pitch and calls
 * PlaySound, whose Fadein raises the counter back to its maximum.
 */
using UnityEngine;
using System.Collections;

public class BGM : MonoBehaviour {
	
	public AudioClip audioClip;
	
	private AudioSource audioSource;
	
	private float pitch = 1.0f;
	private float volume = 100.0f;
	private float volume_max = 100.0f;
	private float wait_time = 1.0f;
	
	
	// Use this for initialization
	void Start () {
		audioSource = this.gameObject.GetComponent<AudioSource>();
		audioSource.clip = audioClip;
		audioSource.Play();
	}
	
	void Update () {
	}
	
	public void PlaySound(){
		StartCoroutine("Fadein");
	}

	/// <summary>
	/// setting needs at least two elements: pitch at index 0 and wait seconds at index 1. The pitch
	/// is applied only after the fade and the wait.
	/// </summary>
	public void SetPitch(float[] setting){
		StartCoroutine ( "Fadeout" );
		pitch = setting[0];
		wait_time = setting[1];
	}
	
	private IEnumerator Fadein(){
		audio.enabled = true;

		while(volume < volume_max){
			audio.volume = volume / volume_max;
			yield return null;
			volume += 1.0f;
		}
		audio.volume = 1.0f;
	}

	private IEnumerator Fadeout(){
		// volume is a 0–100 counter stepped by 1 each frame, so fading from 100 takes 100 frames.
		while(volume > 0.0f){
			audioSource.volume = volume / volume_max;
			yield return null;
			volume -= 1.0f;
		}
		audioSource.volume = 0.0f;
		StartCoroutine("Wait");
	}

	private IEnumerator Wait(){
		yield return new WaitForSeconds ( wait_time );
		audioSource.pitch = pitch;
		PlaySound();
	}
}
