/*
 * Obstacle that can spin and that reacts to contact with an object tagged Player_ball unless
 * GameState_Play.infiniteFlag is set. A hit raises the shared missFlag, saves ScoreController.time
 * as Score and schedules the game-over screen. In stages other than 0 the touching player is also
 * replaced by an effect and the game is paused. In stage 0 the flag follows the contact, and
 * leaving the wall pushes its children away.
 */
using UnityEngine;
using System.Collections;

public class wall : MonoBehaviour {

	public GameObject gameOver_b;
	public GameObject gameOver_r;
	private GameObject playerController;
	public GameObject warning;
	private GameObject[] ins;
	public float RotationSpeed;
	string id;
	int maxNum;
	int num;


	// Use this for initialization
	void Start () {
		maxNum = 10;
		ins = new GameObject[maxNum];
		playerController = GameObject.Find ("PlayerController");
	}
	
	// Update is called once per frame
	void Update () {
		if (RotationSpeed > 0) {
			// Turns at RotationSpeed degrees per second around Vector3.back; a zero or negative
			// speed leaves the wall still.
			transform.Rotate (Vector3.back, RotationSpeed * Time.deltaTime);
		}
	}

	void OnCollisionEnter (Collision other) {
		// 無敵なら動作させない
		if (GameState_Play.infiniteFlag) {
			return;
		}
		if (other.gameObject.tag == "Player_ball") {
			// missFlag guards Wait so the game-over screen is scheduled once even if more contacts
			// follow, while GameOver still starts on every contact. Both coroutines are started by
			// name, so the strings must match the method names.
			if (!GameState_Play.missFlag) {
				GameState_Play.missFlag = true;
				StartCoroutine ("Wait");
			}
			StartCoroutine ("GameOver", other);

			// ハイスコアを保存
			PlayerPrefs.SetInt ("Score", ScoreController.time);
			PlayerPrefs.Save ();
		}
	}
	IEnumerator ResetMissFlag() {
		yield return new WaitForSeconds (1.0f);
		GameState_Play.missFlag = false;
	}
	void OnCollisionStay(Collision other) {
		// 無敵なら動作させない
		if (GameState_Play.infiniteFlag) {
			return;
		}
		// 無限モードのときのみミスフラグを一時オンにする
		if (other.gameObject.tag == "Player_ball" && PlayerPrefs.GetInt ("Stage", 0) == 0) {
			GameState_Play.missFlag = true;
		}
	}
	void OnCollisionExit(Collision other) {
		// 無敵なら動作させない
		if (GameState_Play.infiniteFlag) {
			return;
		}
		Debug.Log ("OnCollisionExit");
		// 無限モードのときのみミスフラグを解除する
		if (other.gameObject.tag == "Player_ball" && PlayerPrefs.GetInt ("Stage", 0) == 0) {
			if (GameState_Play.missFlag) {
				GameState_Play.missFlag = false;
			}
			//障害物を破棄
			for (int i = 0; i < this.gameObject.transform.childCount; i++) {
				// Shifts each child 100 units along z instead of destroying it.
				this.gameObject.transform.GetChild (i).position += new Vector3 (0.0f, 0.0f, 100.0f);
			}

		}
	}
	IEnumerator GameOver(Collision other){
		yield return new WaitForSeconds (0.2f);
		// ハイスコアを保存
		if (PlayerPrefs.GetInt ("Stage", 0) != 0) {
			PlayerPrefs.SetInt ("Score", ScoreController.time);
			PlayerPrefs.Save ();

			// プレイヤーが順番通りに生成されていないかもしれない
			if (other.gameObject.name == "Player1" || other.gameObject.name == "Player1(Clone)") {
				GameObject ins = Instantiate (gameOver_b, new Vector3 (other.transform.position.x, other.transform.position.y, other.transform.position.z - 2), Quaternion.identity) as GameObject;
				Destroy (ins, 2.0f);
			} else {
				GameObject ins = Instantiate (gameOver_r, new Vector3 (other.transform.position.x, other.transform.position.y, other.transform.position.z - 2), Quaternion.identity) as GameObject;
				Destroy (ins, 2.0f);
			}
			Destroy (other.gameObject);
			GameOverSEController.gameOver ();
			GameController.SetPause (true);
		}
	}
	IEnumerator Wait(){
		yield return new WaitForSeconds (1.8f);
		PlayerPrefs.SetInt ("ResultState", 1);
		App.UI.GameOver.Open ();
		MapGenerator.loopNum = 0;
	}
}
