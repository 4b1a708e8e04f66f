using UnityEngine;

/// <summary>
/// Warning marker that blinks and removes itself after 2 seconds.
/// </summary>
public class Dangerous : MonoBehaviour {

	int count;

	// Use this for initialization
	void Start () {
		Delete ();
	}
	
	// Update is called once per frame
	void Update () {
		count++;
		// Toggles visibility every 10 frames, so the blink rate depends on frame rate.
		if (count == 10) {
			count = 0;
			//map2 点滅
			if(renderer.enabled == true) {
				renderer.enabled = false;
			}else {
				renderer.enabled = true;
			}
		}
	}

	void Delete() {
		Destroy (gameObject, 2.0f);
	}
}
