using UnityEngine;

public class Moveback : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Grows the object to 300 by 120 over one second.
		iTween.ScaleTo (gameObject, iTween.Hash("x",300.0f,"y",120.0f,"time", 1.0f));
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
