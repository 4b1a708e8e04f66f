using UnityEngine;

/// <summary>
/// Returns to Title after 60 frames, so the wait in seconds depends on frame rate.
/// </summary>
public class toTitle : MonoBehaviour {
	private int count;
	// Use this for initialization
	void Start () {
		count = 0;
	
	}
	
	// Update is called once per frame
	void Update () {
		count ++;
		if (count >= 60) {
			Application.LoadLevel("Title");		
		}
	}
}
