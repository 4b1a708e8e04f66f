/*
 * Grows the Scale object from near zero to full size over 0.5 seconds on start; OnBack shrinks it
 * and destroys the targets and itself after 0.2 seconds.
 */
using UnityEngine;

public class Lock : MonoBehaviour
{
	public GameObject[] target;
	public GameObject Scale;
	
	// Use this for initialization
	void Start ()
	{
		Scale.transform.localScale = new Vector3(0.001f, 0.001f, 1f);
		iTween.ScaleTo (Scale, iTween.Hash("x",1f,"y",1f,"time", 0.5f));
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
		Destroy (gameObject,0.2f);
	}
}
