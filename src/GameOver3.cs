/*
 * Plays the same burst as GameOver2, with a different fixed color applied in Start and four spawns
 * per coroutine instead of three, so the last copies appear 0.9 s after start. SetPlayer here does
 * nothing and leaves the color that Start set. Every spawned copy is parented here and destroyed
 * at the end of its tween.
 */
using UnityEngine;
using System.Collections;

public class GameOver3 : MonoBehaviour
{

	/// <summary>
	/// Index 0 feeds the fixed-direction copies, index 7 the growing sprite, and indices 1 to the
	/// end the random picks, so eight or more entries are needed.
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
		Color color = new Color (0.30588236f, 0.6901961f, 0.9098039f);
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
	}
	
	IEnumerator Wait2 ()
	{
		// Four rounds 0.3 s apart spawn at 0, 0.3, 0.6 and 0.9 s, with the first one spawned
		// during Start.
		for (int i = 0; i<4; i++) {
			MakeGameOver2 ();
			yield return new WaitForSeconds (0.3f);
		}
	}
	
	IEnumerator Wait ()
	{
		for (int i = 0; i<4; i++) {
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
		// Grows from 0.14 to about 4.28 over 1.2 s and is destroyed at that same moment.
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
		// Moves posi / 2 = 1.5 straight up; the next two copies go down-right and down-left at
		// about (±1.06, -1.06).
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
		
		// limit = 4 copies per call, one per quadrant chosen by i % 4; x and y take independent
		// random angles, so targets fill a square of up to 3 units per axis.
		for (int i=0; i<limit; i++) {
			float x = posi * Mathf.Cos (1.0f * Mathf.Deg2Rad * (Random.Range (0f, 90f)));
			float y = posi * Mathf.Sin (1.0f * Mathf.Deg2Rad * (Random.Range (0f, 90f)));
			// Divides travel and final scale alike, so copies that travel farther also end larger;
			// num = 1.2 gives a final scale of 1.5.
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
			// Random index from 1 to pattern.Length - 1, because the upper bound of the integer
			// overload is exclusive.
			effect = Instantiate (pattern [Random.Range (1, pattern.Length)], this.transform.position, Quaternion.identity) as GameObject;
			effect.transform.parent = this.transform;
			effect.transform.localScale = new Vector3 (defaultScale, defaultScale, defaultScale);
			iTween.MoveBy (effect.gameObject, iTween.Hash ("x", x / num, "y", y / num, "time", moveTime, "easetype", iTween.EaseType.linear));
			iTween.ScaleTo (effect.gameObject, iTween.Hash ("x", limitScale / num, "y", limitScale / num, "time", moveTime, "easetype", iTween.EaseType.linear));
			
			Destroy (effect.gameObject, moveTime); 
		}
		
	}
}
