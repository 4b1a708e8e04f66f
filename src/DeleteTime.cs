using UnityEngine;
using System.Collections;

public class DeleteTime : MonoBehaviour {
	public  float time=0.5f;

	// Use this for initialization
	void Start () {
		StartCoroutine ("Wait");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	IEnumerator Wait()
	{
		// Lifetime in seconds; change it in the Inspector before Start runs.
		yield return new WaitForSeconds(time);
		Destroy (gameObject);//削除
	}
}
