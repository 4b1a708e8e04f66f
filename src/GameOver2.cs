/*
 * Plays a game-over burst with the sprites in pattern, after first recoloring all of them to one
 * fixed color. Start launches two coroutines that run side by side, and each calls its spawn
 * method three times, 0.3 s apart. One spawns a sprite that grows in place. The other spawns three
 * copies in fixed directions plus four randomly placed, randomly chosen sprites that fly outward.
 * Every spawned copy is a child of this object and is destroyed when its tween ends.
 */
using UnityEngine;
using System.Collections;

public class GameOver2 : MonoBehaviour
{

	/// <summary>
	/// Templates: index 0 is used for the three fixed-direction copies, index 7 for the growing
	/// sprite, and any index from 1 to the end can be picked at random, so at least eight entries
	/// are needed.
	/// </summary>
	public GameObject[] pattern;
	
	
	float defaultScale = 0.01f;
	float limitScale = 1.8f;
	float moveTime = 1.0f;
	float linemoveTime = 3.4f;
	float posi = 3.0f;
	int limit = 4;

	void Start ()
	{
		Color color = new Color (0.6862745f, 0.10980392f, 0.0f);
		for (int i = 0; i < pattern.Length; i++) {
			pattern [i].GetComponent<SpriteRenderer> ().color = color;
		}
		StartCoroutine ("Wait");
		StartCoroutine ("Wait2");
	}
	void Update ()
	{

	}
	void SetPlayer (bool right)
	{
		Color color;
		if (right) {
			color = new Color (0.30588236f, 0.6901961f, 0.9098039f);
		} else {
			color = new Color (0.6862745f, 0.10980392f, 0.0f);
		}
		for (int i = 0; i < pattern.Length; i++) {
			pattern [i].GetComponent<SpriteRenderer> ().color = color;
		}
	}

	IEnumerator Wait2 ()
	{
		for (int i = 0; i<3; i++) {
			MakeGameOver2 ();
			yield return new WaitForSeconds (0.3f);
		}
	}

	IEnumerator Wait ()
	{
		for (int i = 0; i<3; i++) {
			MakeGameOver ();
			yield return new WaitForSeconds (0.3f);
		}
	}

	void MakeGameOver2 ()

	{
		GameObject effect;
		float scale = 0.14f;

		effect = Instantiate (pattern [7], this.transform.position, Quaternion.identity) as GameObject;
		effect.transform.parent = this.transform;
		effect.transform.localScale = new Vector3 (scale, scale, scale);
		// Grows from 0.14 to 1.8 * 3.4 * 0.7 ≈ 4.28 over 1.2 s, and Destroy uses the same 1.2 s,
		// so the copy is removed as its growth ends.
		iTween.ScaleTo (effect.gameObject, iTween.Hash ("x", limitScale * linemoveTime * 0.7f, "y", limitScale * linemoveTime * 0.7f, "time", moveTime * 1.2f, "easetype", iTween.EaseType.linear));
		
		Destroy (effect, moveTime * 1.2f);
	}

	void MakeGameOver ()

	{
		GameObject effect;
		float scale = 0.2f;

		effect = Instantiate (pattern [0], this.transform.position, Quaternion.identity) as GameObject;
		effect.transform.parent = this.transform;
		effect.transform.localScale = new Vector3 (scale, scale, scale);
		// Three copies of pattern[0] move posi / 2 = 1.5 units: straight up, then down-right and
		// down-left at about (±1.06, -1.06).
		iTween.MoveBy (effect.gameObject, iTween.Hash ("y", posi / 2, "time", moveTime, "easetype", iTween.EaseType.linear));
		Destroy (effect.gameObject, moveTime);

		effect = Instantiate (pattern [0], this.transform.position, Quaternion.identity) as GameObject;
		effect.transform.parent = this.transform;
		effect.transform.localScale = new Vector3 (scale, scale, scale);
		iTween.MoveBy (effect.gameObject, iTween.Hash ("x", posi / 2 * Mathf.Cos (45.0f * Mathf.Deg2Rad), "y", posi / 2 * Mathf.Sin (45.0f * Mathf.Deg2Rad) * -1, "time", moveTime, "easetype", iTween.EaseType.linear));
		Destroy (effect.gameObject, moveTime);

		effect = Instantiate (pattern [0], this.transform.position, Quaternion.identity) as GameObject;
		effect.transform.parent = this.transform;
		effect.transform.localScale = new Vector3 (scale, scale, scale);
		iTween.MoveBy (effect.gameObject, iTween.Hash ("x", posi / 2 * Mathf.Cos (45.0f * Mathf.Deg2Rad) * -1, "y", posi / 2 * Mathf.Sin (45.0f * Mathf.Deg2Rad) * -1, "time", moveTime, "easetype", iTween.EaseType.linear));
		Destroy (effect.gameObject, moveTime);

		// Each pass gets a random direction within one quadrant. x and y use two independent
		// angles from 0 to 90 degrees, so the target lies inside a 3 by 3 square rather than on a
		// circle, and i % 4 picks the quadrant signs (+,+), (-,+), (+,-), (-,-).
		for (int i=0; i<limit; i++) {
			float x = posi * Mathf.Cos (1.0f * Mathf.Deg2Rad * (Random.Range (0f, 90f)));
			float y = posi * Mathf.Sin (1.0f * Mathf.Deg2Rad * (Random.Range (0f, 90f)));
			// Float range from 1 to 1.6 that divides both travel and final size; for num = 1.5 a
			// copy grows only to 1.2 and travels two thirds as far.
			float num = Random.Range (1, 1.6f);
			
			switch (i % 4) {
			case 0:
				break;
			case 1:
				x *= -1;
				break;
			case 2:
				y *= -1;
				break;
			case 3:
				x *= -1;
				y *= -1;
				break;
				
				
			}
			// The integer Random.Range excludes its upper bound, so this picks any index from 1 to
			// pattern.Length - 1, which includes index 7.
			effect = Instantiate (pattern [Random.Range (1, pattern.Length)], this.transform.position, Quaternion.identity) as GameObject;
			effect.transform.parent = this.transform;
			effect.transform.localScale = new Vector3 (defaultScale, defaultScale, defaultScale);
			iTween.MoveBy (effect.gameObject, iTween.Hash ("x", x / num, "y", y / num, "time", moveTime, "easetype", iTween.EaseType.linear));
			iTween.ScaleTo (effect.gameObject, iTween.Hash ("x", limitScale / num, "y", limitScale / num, "time", moveTime, "easetype", iTween.EaseType.linear));
			
			Destroy (effect.gameObject, moveTime); 
		}
		
	}
}
