/*
 * Drives a wall through a phase machine. It waits for its own player to come near, then animates
 * toward the target that setPattern stored. For patterns above 4 it retracts once that player
 * leaves, then waits for the other player to extend it again. Each FixedUpdate moves moveRate by
 * 0.05, so a full extension takes about 20 steps.
 */
using UnityEngine;

public class moveWall : MonoBehaviour {

	private GameObject player;
	private GameObject sub_player;
	// 0:オブジェクトが生成されるまで(or 消滅してから生成されるまで)
	// 1:移動中
	// 2:停止中
	// 3:格納中
	// 4:格納完了
	private int phase, pattern;
	private float targetY, lines, moveRate;
	private Vector3 fromPos, toPos, fromScl, toScl;

	// Use this for initialization
	void Start () {
		// Walls left of x = 0 belong to Player1 and the rest to Player2; sub_player is the
		// opposite one, and each name falls back to its (Clone) form.
		if (this.transform.position.x < 0) {
			player = GameObject.Find ("Player1");
			if (player == null) {
				player = GameObject.Find ("Player1(Clone)");
			}
			sub_player = GameObject.Find ("Player2");
			if (sub_player == null) {
				sub_player = GameObject.Find ("Player2(Clone)");
			}
		} else {
			player = GameObject.Find ("Player2");
			if (player == null) {
				player = GameObject.Find ("Player2(Clone)");
			}
			sub_player = GameObject.Find ("Player1");
			if (sub_player == null) {
				sub_player = GameObject.Find ("Player1(Clone)");
			}
		}
		phase = 0;
	}
	
	void FixedUpdate () {
		if (player != null && sub_player != null){
			switch (phase) {
			case 0:
				if (Mathf.Abs (player.transform.position.x - this.transform.position.x) <= 5.0f) {
					phase = 1;
				}
				break;
			case 1:
				moveRate += 0.05f;
				// Vector3.Lerp clamps its factor, so the step where moveRate passes 1 still lands
				// exactly on toPos and toScl.
				if (moveRate > 1) {
					phase = 2;
				}
				switch (pattern) {
				case 1:
				case 2:
				case 5:
				case 6:
					this.transform.position = Vector3.Lerp (fromPos, toPos, moveRate);
					break;
				case 3:
				case 4:
				case 7:
				case 8:
					this.transform.position = Vector3.Lerp (fromPos, toPos, moveRate);
					this.transform.localScale = Vector3.Lerp (fromScl, toScl, moveRate);
					break;
				}
				break;
			case 2:
				this.GetComponent<Renderer> ().material.color = new Color (0.08235294f, 0.11764706f, 0.23529412f);

				for (int i = 0, n = this.transform.childCount; i < n; i++) {
					Transform obj = this.transform.GetChild (i);
					MapGenerator.gradationWall (this.gameObject);
				}
				// Patterns 1 to 4 never pass this test, so they stay in phase 2 for good; 5 to 8
				// retract once the own player is more than 5 units away in x.
				if (pattern > 4 && Mathf.Abs (player.transform.position.x - this.transform.position.x) > 5.0f) {
					phase = 3;
				}
				break;
			case 3:
				moveRate -= 0.05f;
				// Position and scale are written only on the step where moveRate drops below zero;
				// the clamped Lerp then snaps the wall back to fromPos and fromScl and restores
				// its pattern colour.
				if (moveRate < 0) {
					phase = 4;
					switch (pattern) {
					case 5:
						this.transform.position = Vector3.Lerp (fromPos, toPos, moveRate);
						this.GetComponent<Renderer> ().material.color = new Color (0.98823529f, 0.58039216f, 0.27058824f);
						break;
					case 6:
						this.transform.position = Vector3.Lerp (fromPos, toPos, moveRate);
						this.GetComponent<Renderer> ().material.color = new Color (0.70588235f, 0.40392157f, 0.83921569f);
						break;
					case 7:
						this.transform.position = Vector3.Lerp (fromPos, toPos, moveRate);
						this.transform.localScale = Vector3.Lerp (fromScl, toScl, moveRate);
						this.GetComponent<Renderer> ().material.color = new Color (0.9804f, 0.4f, 0.0f);
						break;
					case 8:
						this.transform.position = Vector3.Lerp (fromPos, toPos, moveRate);
						this.transform.localScale = Vector3.Lerp (fromScl, toScl, moveRate);
						this.GetComponent<Renderer> ().material.color = new Color (0.51764706f, 0.00784314f, 0.71764706f);
						break;
					default:
						break;
					}
				}
				break;
			case 4:
				if (Mathf.Abs (sub_player.transform.position.x - this.transform.position.x) <= 5.0f) {
					// Turns patterns 5 to 8 into 1 to 4 (7 becomes 3), so this second extension
					// ends in a permanent phase 2; moveRate restarts from just below zero.
					pattern -= 4;
					phase = 1;
				}
				break;
			default:
				break;
			}
		}
	}

	void setPattern(int pattern_) {
		moveRate = 0.05f;
		// lines is 3 when the saved Stage is 1 or unset, and 4 otherwise. Patterns 1 and 5 move up
		// by 7/lines, for example 7/3 ≈ 2.33 units, and patterns 2 and 6 move down by the same
		// amount.
		if (PlayerPrefs.GetInt ("Stage", 1) == 1) {
			lines = 3;
		} else {
			lines = 4;
		}
		pattern = pattern_;
		switch (pattern) {
		case 1:
		case 5:
			this.GetComponent<Renderer> ().material.color = new Color (0.98823529f, 0.58039216f, 0.27058824f);
			targetY = this.transform.position.y + 7.0f/lines;
			fromPos = this.transform.position;
			toPos = new Vector3 (fromPos.x, targetY, fromPos.z);
			break;
		case 2:
		case 6:
			this.GetComponent<Renderer> ().material.color = new Color (0.70588235f, 0.40392157f, 0.83921569f);
			targetY = this.transform.position.y - 7.0f/lines;
			fromPos = this.transform.position;
			toPos = new Vector3 (fromPos.x, targetY, fromPos.z);
			break;
		case 3:
		case 7:
			this.GetComponent<Renderer> ().material.color = new Color (0.9804f, 0.4f, 0.0f);
			// Doubles the y scale. Going from 2 to 4 gives targetY 4 and a shift of targetY/4 = 1,
			// which is half the scale increase. Patterns 4 and 8 lower the wall by that same shift
			// instead of raising it.
			targetY = this.transform.localScale.y * 2;
			fromPos = this.transform.position;
			toPos = fromPos + new Vector3 (0, targetY/4, 0);
			fromScl = this.transform.localScale;
			toScl = new Vector3 (fromScl.x, targetY, fromScl.z);
			break;
		case 4:
		case 8:
			this.GetComponent<Renderer> ().material.color = new Color (0.51764706f, 0.00784314f, 0.71764706f);
			targetY = this.transform.localScale.y * 2;
			fromPos = this.transform.position;
			toPos = fromPos - new Vector3 (0, targetY/4, 0);
			fromScl = this.transform.localScale;
			toScl = new Vector3 (fromScl.x, targetY, fromScl.z);
			break;
		default:
			break;
		}
	}
}
