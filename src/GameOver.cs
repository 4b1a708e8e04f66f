/*
 * Plays a radial burst around this object. On start, a coroutine fires three rings of sprite
 * copies 0.3 s apart, and each ring spawns eight children of this transform that fly outward while
 * growing. The two ring methods differ only in which of the two sprite templates goes on the
 * straight directions and which goes on the diagonals, so each direction alternates between the
 * two sprites from ring to ring. SetPlayer recolors both templates, which changes the color of
 * every copy spawned after it runs, so it has to run before Start for the first ring to take the
 * color. This class never destroys the copies, and they stay parented here.
 */
using UnityEngine;
using System.Collections;

public class GameOver : MonoBehaviour
{

	/// <summary>
	/// Reused to hold whichever template renderer SetPlayer is recoloring; after SetPlayer returns
	/// it holds the renderer of pattern2.
	/// </summary>
	SpriteRenderer sprite;
	/// <summary>
	/// Template for the sprite copies: MakePattern1 places it on the four straight directions and
	/// MakePattern2 on the four diagonals.
	/// </summary>
	public GameObject pattern1;
	/// <summary>
	/// Second template, placed on the opposite set of directions to pattern1 in each ring.
	/// </summary>
	public GameObject pattern2;
	public GameObject line;
	int count;
	/// <summary>
	/// Starting uniform scale of every spawned copy, which grows to limitScale (twelve times
	/// larger) over moveTime.
	/// </summary>
	float defaultScale = 0.01f;
	float limitScale = 0.12f;
	/// <summary>
	/// Duration in seconds of both the outward move and the growth, so each copy reaches its full
	/// distance and its full size at the same moment.
	/// </summary>
	float moveTime = 0.5f;
	float linemoveTime = 3.4f;
	/// <summary>
	/// Distance each copy travels from the center. Diagonal moves use posi times cos and sin of 45
	/// degrees, about 1.131 on each axis, so their total distance also comes to 1.6.
	/// </summary>
	float posi = 1.6f;
	void Start ()
	{
		// StartCoroutine runs Generate up to its first yield right here, so the first ring is
		// spawned during Start.
		StartCoroutine ("Generate");
	}
	void Update ()
	{

	}

	/// <summary>
	/// プレイヤーを変更。
	/// Changed player.
	/// </summary>
	public void SetPlayer (bool right)
	{
		Debug.Log (right);
		Color color;
		// Picks one of two fixed colors by the flag; passing true selects the first.
		if (right) {
			color = new Color (0.30588236f, 0.6901961f, 0.9098039f);
		} else {
			color = new Color (0.6862745f, 0.10980392f, 0.0f);
		}

		// The color is written onto the template objects rather than onto spawned copies, so
		// copies already on screen keep their old color and only later Instantiate calls pick up
		// the new one.
		sprite = pattern1.GetComponent<SpriteRenderer> ();
		sprite.color = color;
		sprite = pattern2.GetComponent<SpriteRenderer> ();
		sprite.color = color;

	}



	/// <summary>
	/// Spawns rings at 0, 0.3 and 0.6 seconds after Start, in the order MakePattern1, MakePattern2,
	/// MakePattern1; the coroutine then ends and spawns nothing more.
	/// </summary>
	IEnumerator Generate ()
	{
		MakePattern1 ();
		yield return new WaitForSeconds (0.3f);
		MakePattern2 ();
		yield return new WaitForSeconds (0.3f);
		MakePattern1 ();
	}

	/// <summary>
	/// Spawns one ring of eight copies at this object's position, going clockwise from straight up
	/// in 45 degree steps. pattern1 goes up, right, down and left, and pattern2 goes to the four
	/// diagonals. Every copy starts at defaultScale and moves and grows linearly for moveTime.
	/// </summary>
	void MakePattern1 ()

	{
		GameObject effect;
		effect = Instantiate (pattern1, this.transform.position, Quaternion.identity) as GameObject;
		// Parenting keeps the copy under this object so it follows if this object moves, and the
		// scale set next is local to this parent.
		effect.transform.parent = this.transform;
		effect.transform.localScale = new Vector3 (defaultScale, defaultScale, defaultScale);
		iTween.MoveBy (effect.gameObject, iTween.Hash ("y", posi, "time", moveTime, "easetype", iTween.EaseType.linear));
		// Only x and y are scaled up to limitScale; z stays at defaultScale.
		iTween.ScaleTo (effect.gameObject, iTween.Hash ("x", limitScale, "y", limitScale, "time", moveTime, "easetype", iTween.EaseType.linear));
		
		effect = Instantiate (pattern2, this.transform.position, Quaternion.identity) as GameObject;
		effect.transform.parent = this.transform;
		effect.transform.localScale = new Vector3 (defaultScale, defaultScale, defaultScale);
		// Up-right diagonal: x = 1.6 * cos 45° ≈ 1.131 and y = 1.6 * sin 45° ≈ 1.131.
		iTween.MoveBy (effect.gameObject, iTween.Hash ("x", posi * Mathf.Cos (45.0f * Mathf.Deg2Rad), "y", posi * Mathf.Sin (45.0f * Mathf.Deg2Rad), "time", moveTime, "easetype", iTween.EaseType.linear));
		iTween.ScaleTo (effect.gameObject, iTween.Hash ("x", limitScale, "y", limitScale, "time", moveTime, "easetype", iTween.EaseType.linear));
		
		
		effect = Instantiate (pattern1, this.transform.position, Quaternion.identity) as GameObject;
		effect.transform.parent = this.transform;
		effect.transform.localScale = new Vector3 (defaultScale, defaultScale, defaultScale);
		iTween.MoveBy (effect.gameObject, iTween.Hash ("x", posi, "time", moveTime, "easetype", iTween.EaseType.linear));
		iTween.ScaleTo (effect.gameObject, iTween.Hash ("x", limitScale, "y", limitScale, "time", moveTime, "easetype", iTween.EaseType.linear));
		
		
		effect = Instantiate (pattern2, this.transform.position, Quaternion.identity) as GameObject;
		effect.transform.parent = this.transform;
		effect.transform.localScale = new Vector3 (defaultScale, defaultScale, defaultScale);
		// Down-right diagonal: the y component is negated, giving about (1.131, -1.131).
		iTween.MoveBy (effect.gameObject, iTween.Hash ("x", posi * Mathf.Cos (45.0f * Mathf.Deg2Rad), "y", posi * Mathf.Sin (45.0f * Mathf.Deg2Rad) * -1, "time", moveTime, "easetype", iTween.EaseType.linear));
		iTween.ScaleTo (effect.gameObject, iTween.Hash ("x", limitScale, "y", limitScale, "time", moveTime, "easetype", iTween.EaseType.linear));
		
		
		
		
		effect = Instantiate (pattern1, this.transform.position, Quaternion.identity) as GameObject;
		effect.transform.parent = this.transform;
		effect.transform.localScale = new Vector3 (defaultScale, defaultScale, defaultScale);
		iTween.MoveBy (effect.gameObject, iTween.Hash ("y", posi * -1, "time", moveTime, "easetype", iTween.EaseType.linear));
		iTween.ScaleTo (effect.gameObject, iTween.Hash ("x", limitScale, "y", limitScale, "time", moveTime, "easetype", iTween.EaseType.linear));
		
		effect = Instantiate (pattern2, this.transform.position, Quaternion.identity) as GameObject;
		effect.transform.parent = this.transform;
		effect.transform.localScale = new Vector3 (defaultScale, defaultScale, defaultScale);
		// Down-left diagonal: both components are negated.
		iTween.MoveBy (effect.gameObject, iTween.Hash ("x", posi * Mathf.Cos (45.0f * Mathf.Deg2Rad) * -1, "y", posi * Mathf.Sin (45.0f * Mathf.Deg2Rad) * -1, "time", moveTime, "easetype", iTween.EaseType.linear));
		iTween.ScaleTo (effect.gameObject, iTween.Hash ("x", limitScale, "y", limitScale, "time", moveTime, "easetype", iTween.EaseType.linear));
		
		
		
		effect = Instantiate (pattern1, this.transform.position, Quaternion.identity) as GameObject;
		effect.transform.parent = this.transform;
		effect.transform.localScale = new Vector3 (defaultScale, defaultScale, defaultScale);
		iTween.MoveBy (effect.gameObject, iTween.Hash ("x", posi * -1, "time", moveTime, "easetype", iTween.EaseType.linear));
		iTween.ScaleTo (effect.gameObject, iTween.Hash ("x", limitScale, "y", limitScale, "time", moveTime, "easetype", iTween.EaseType.linear));
		effect = Instantiate (pattern2, this.transform.position, Quaternion.identity) as GameObject;
		effect.transform.parent = this.transform;
		effect.transform.localScale = new Vector3 (defaultScale, defaultScale, defaultScale);
		// Up-left diagonal: only x is negated, which closes the clockwise sweep.
		iTween.MoveBy (effect.gameObject, iTween.Hash ("x", posi * Mathf.Cos (45.0f * Mathf.Deg2Rad) * -1, "y", posi * Mathf.Sin (45.0f * Mathf.Deg2Rad), "time", moveTime, "easetype", iTween.EaseType.linear));
		iTween.ScaleTo (effect.gameObject, iTween.Hash ("x", limitScale, "y", limitScale, "time", moveTime, "easetype", iTween.EaseType.linear));
	}

	/// <summary>
	/// Uses the same eight directions and timing as MakePattern1 with the templates swapped:
	/// pattern2 goes up, right, down and left, and pattern1 goes on the diagonals. A direction that
	/// showed one sprite in the previous ring therefore shows the other sprite here.
	/// </summary>
	void MakePattern2 ()
	{
		GameObject effect;
		effect = Instantiate (pattern2, this.transform.position, Quaternion.identity) as GameObject;
		effect.transform.parent = this.transform;
		effect.transform.localScale = new Vector3 (defaultScale, defaultScale, defaultScale);
		iTween.MoveBy (effect.gameObject, iTween.Hash ("y", posi, "time", moveTime, "easetype", iTween.EaseType.linear));
		iTween.ScaleTo (effect.gameObject, iTween.Hash ("x", limitScale, "y", limitScale, "time", moveTime, "easetype", iTween.EaseType.linear));

		effect = Instantiate (pattern1, this.transform.position, Quaternion.identity) as GameObject;
		effect.transform.parent = this.transform;
		effect.transform.localScale = new Vector3 (defaultScale, defaultScale, defaultScale);
		iTween.MoveBy (effect.gameObject, iTween.Hash ("x", posi * Mathf.Cos (45.0f * Mathf.Deg2Rad), "y", posi * Mathf.Sin (45.0f * Mathf.Deg2Rad), "time", moveTime, "easetype", iTween.EaseType.linear));
		iTween.ScaleTo (effect.gameObject, iTween.Hash ("x", limitScale, "y", limitScale, "time", moveTime, "easetype", iTween.EaseType.linear));
		
		
		effect = Instantiate (pattern2, this.transform.position, Quaternion.identity) as GameObject;
		effect.transform.parent = this.transform;
		effect.transform.localScale = new Vector3 (defaultScale, defaultScale, defaultScale);
		iTween.MoveBy (effect.gameObject, iTween.Hash ("x", posi, "time", moveTime, "easetype", iTween.EaseType.linear));
		iTween.ScaleTo (effect.gameObject, iTween.Hash ("x", limitScale, "y", limitScale, "time", moveTime, "easetype", iTween.EaseType.linear));
		
		
		effect = Instantiate (pattern1, this.transform.position, Quaternion.identity) as GameObject;
		effect.transform.parent = this.transform;
		effect.transform.localScale = new Vector3 (defaultScale, defaultScale, defaultScale);
		iTween.MoveBy (effect.gameObject, iTween.Hash ("x", posi * Mathf.Cos (45.0f * Mathf.Deg2Rad), "y", posi * Mathf.Sin (45.0f * Mathf.Deg2Rad) * -1, "time", moveTime, "easetype", iTween.EaseType.linear));
		iTween.ScaleTo (effect.gameObject, iTween.Hash ("x", limitScale, "y", limitScale, "time", moveTime, "easetype", iTween.EaseType.linear));
		
		
		
		
		effect = Instantiate (pattern2, this.transform.position, Quaternion.identity) as GameObject;
		effect.transform.parent = this.transform;
		effect.transform.localScale = new Vector3 (defaultScale, defaultScale, defaultScale);
		iTween.MoveBy (effect.gameObject, iTween.Hash ("y", posi * -1, "time", moveTime, "easetype", iTween.EaseType.linear));
		iTween.ScaleTo (effect.gameObject, iTween.Hash ("x", limitScale, "y", limitScale, "time", moveTime, "easetype", iTween.EaseType.linear));
		
		effect = Instantiate (pattern1, this.transform.position, Quaternion.identity) as GameObject;
		effect.transform.parent = this.transform;
		effect.transform.localScale = new Vector3 (defaultScale, defaultScale, defaultScale);
		iTween.MoveBy (effect.gameObject, iTween.Hash ("x", posi * Mathf.Cos (45.0f * Mathf.Deg2Rad) * -1, "y", posi * Mathf.Sin (45.0f * Mathf.Deg2Rad) * -1, "time", moveTime, "easetype", iTween.EaseType.linear));
		iTween.ScaleTo (effect.gameObject, iTween.Hash ("x", limitScale, "y", limitScale, "time", moveTime, "easetype", iTween.EaseType.linear));
		
		
		
		effect = Instantiate (pattern2, this.transform.position, Quaternion.identity) as GameObject;
		effect.transform.parent = this.transform;
		effect.transform.localScale = new Vector3 (defaultScale, defaultScale, defaultScale);
		iTween.MoveBy (effect.gameObject, iTween.Hash ("x", posi * -1, "time", moveTime, "easetype", iTween.EaseType.linear));
		iTween.ScaleTo (effect.gameObject, iTween.Hash ("x", limitScale, "y", limitScale, "time", moveTime, "easetype", iTween.EaseType.linear));
		effect = Instantiate (pattern1, this.transform.position, Quaternion.identity) as GameObject;
		effect.transform.parent = this.transform;
		effect.transform.localScale = new Vector3 (defaultScale, defaultScale, defaultScale);
		iTween.MoveBy (effect.gameObject, iTween.Hash ("x", posi * Mathf.Cos (45.0f * Mathf.Deg2Rad) * -1, "y", posi * Mathf.Sin (45.0f * Mathf.Deg2Rad), "time", moveTime, "easetype", iTween.EaseType.linear));
		iTween.ScaleTo (effect.gameObject, iTween.Hash ("x", limitScale, "y", limitScale, "time", moveTime, "easetype", iTween.EaseType.linear));
	}
}
