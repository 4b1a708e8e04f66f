/*
 * Shows a help panel that grows from near zero to full scale over half a second, using unscaled
 * time so it still animates while the game is frozen. OnBack shrinks it over 0.2 seconds, destroys
 * the listed targets and the panel after that delay, and restores normal time scale. FeedIn is a
 * coroutine that fades a plate out and then hides it.
 */
using UnityEngine;
using System.Collections;

public class Help : MonoBehaviour
{
	public GameObject[] target;
	public GameObject Plate;
	private Renderer spritePlate;
	public GameObject Scale;
	int count;

	// Use this for initialization
	void Start ()
	{
		Scale.transform.localScale = new Vector3(0.001f, 0.001f, 1f);
		iTween.ScaleTo (Scale, iTween.Hash("x",1f,"y",1f,"time", 0.5f, "ignoretimescale", true));
   }
	
	// Update is called once per frame
	void Update ()
	{
	}

	void OnBack()
	{
		iTween.ScaleTo (Scale, iTween.Hash("x",0.001f,"y",0.001f,"time",0.2f));
		for(int i = 0; i < target.Length; i++) {
			Destroy(target [i],0.2f);
		}
		Time.timeScale = 1;
		Destroy (gameObject,0.2f);
	}

	IEnumerator FeedIn()
	{
		Plate.active = true;
		spritePlate = Plate.GetComponent<Renderer>();
		spritePlate.material.color = new Color(spritePlate.material.color.r, 
		                                      spritePlate.material.color.g, 
		                                      spritePlate.material.color.b, 
		                                      1f);
		// Alpha drops by one thirtieth per frame over 30 frames, ending near 0.03 before the plate
		// is hidden.
		float c = 30f;
		for(int i = 0 ; i < c ; i++){
			yield return null;
			spritePlate.material.color = new Color(spritePlate.material.color.r, 
			                                      spritePlate.material.color.g, 
			                                      spritePlate.material.color.b, 
			                                      1f - i / c);
		}
		Plate.active = false;
	}
}
