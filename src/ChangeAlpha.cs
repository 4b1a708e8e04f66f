/*
 * After a 0.7 second delay, fades this object's SpriteRenderer alpha from 0.9 down to 0.1, one
 * step per frame, then sets it to 0, keeping RGB.
 */
using UnityEngine;
using System.Collections;

public class ChangeAlpha : MonoBehaviour {
	SpriteRenderer sprite;

	// Use this for initialization
	void Start () {
		sprite=gameObject.GetComponent<SpriteRenderer>();
		StartCoroutine ("Wait");
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	IEnumerator Wait()
	{
		yield return new WaitForSeconds(0.7f);
		for (int i = 1; i < 10; i++) {
			sprite.color=new Color(sprite.color.r,sprite.color.g,sprite.color.b,1-(i/10f));
			yield return null;
		}
		sprite.color=new Color(sprite.color.r,sprite.color.g,sprite.color.b,0);
	}


}
