/*
 * Pickup coin: when an object tagged "Player_ball" hits it, it spawns a pickup effect that eases
 * toward (0.5, 8.7) over 0.7 s and a score popup that is destroyed after 2 s. It then plays the
 * coin sound, adds to the score through the static controllers, and destroys itself, so each coin
 * registers at most one hit.
 */
using UnityEngine;

public class Coin : MonoBehaviour {

	public GameObject effect;
	public GameObject Score;
	public GameObject getEffect;

	private GameObject			child;
	private GameObject			GOeffect;
	private GameObject			sc;
	
	private float x = -1.0f;
	private float y = 7.92f;	// 最終的に倒した部分のY座標

	void Start () {
		sc = GameObject.Find("ScoreController");
	}
	
	void Update () {

	}
	
	void OnCollisionEnter2D(Collision2D other) {
		if(other.gameObject.tag == "Player_ball") {
			Vector3[] path = new Vector3[2];
			if (other.gameObject.name == "Player1" || other.gameObject.name == "Player1(Clone)") {
				path [0].Set (-0.179f, y + transform.position.y / 5 + 0.3f, 0.0f);
				// The effect's x is -1 for Player1 and 1 for Player2; a ball with any other name
				// keeps the field's current value, which starts at -1.
				x = -1f;
			}
			if (other.gameObject.name == "Player2" || other.gameObject.name == "Player2(Clone)") {
				x = 1f;
				path [0].Set (0.179f, y + transform.position.y / 5 + 0.3f, 0.0f);
			}
			path [1].Set (0.235f, 8.731f, 0f);

			// The spawn height is y plus a fifth of the coin's height: a coin at y = 5 gives 7.92
			// + 1 = 8.92.
			child = Instantiate(getEffect,new Vector3(x,y + transform.position.y / 5f,0.0f),Quaternion.identity) as GameObject;
			child.transform.localScale = new Vector3(1,1,1);
			iTween.MoveTo(child,iTween.Hash("x",0.5f,"y",8.7f,"time",0.7f,"easetype",iTween.EaseType.easeOutCubic));
			GOeffect = Instantiate (Score, new Vector3 (transform.position.x, transform.position.y, 2.0f), Quaternion.identity)as GameObject;
			Destroy (GOeffect, 2f);
			SoundEffectController.getCoin();
			ScoreController.getCoin();
			Destroy(gameObject);
		}
	}
}
