/*
 * Unlock popup. Start grows Scale from near zero to full over 0.5 s and destroys particle after
 * 1.8 s. OnBack shrinks Scale over 0.2 s, then destroys every target and this object.
 */
using UnityEngine;

public class UnLock : MonoBehaviour {
	public GameObject[] target;
	public GameObject Scale;
	public GameObject particle;
	// Use this for initialization
	void Start () {
		Scale.transform.localScale = new Vector3 (0.001f, 0.001f, 1f);
		iTween.ScaleTo (Scale,iTween.Hash ("x",1f,"y",1f,"time",0.5f));
		Destroy (particle, 1.8f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnBack(){
		iTween.ScaleTo (Scale, iTween.Hash ("x",0.001f,"y",0.001f,"time",0.2f));
		for (int i = 0; i < target.Length; i++) {
			Destroy (target [i], 0.2f);
		}
		Destroy (this.gameObject,0.2f);
	}
}
