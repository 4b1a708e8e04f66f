using UnityEngine;

public class LockNormal : MonoBehaviour
{
	public GameObject[] target;
	public GameObject Scale;
	
	// Use this for initialization
	void Start ()
	{
		// Grows over 1 s; the targets are destroyed at once when it closes.
		Scale.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		iTween.ScaleTo (Scale, iTween.Hash("x",1f,"y",1f,"time", 1f));
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnBack()
	{
		for(int i = 0; i < target.Length; i++) {
			Destroy(target [i]);
		}
		Destroy (gameObject,0.1f);
	}
}
