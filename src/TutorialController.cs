using UnityEngine;

/// <summary>
/// Fades this object's material alpha by 0.05 per frame while hideFlag is set, which Start turns
/// on. sealPart places the object and starts an animator: for 0 and 3 it moves to x -1.4 and runs
/// the right animation, and for 1 and 4 it moves to x 1.4 and runs the left one. For 2 it moves far
/// off, hides both animations and restarts the fade. Any other value does nothing.
/// </summary>
public class TutorialController : MonoBehaviour {
	public GameObject leftAnimation;
	public GameObject rightAnimation;
	private int num;
	bool flag;
	bool hideFlag;
	float speed = 0.01f;
	float x = 1.95f;

	// Use this for initialization
	void Start () {
		num = 5;
		hideFlag = true;
	}
	
	// Update is called once per frame
	void Update () {

		if (hideFlag == true) {
			if (transform.renderer.material.color.a > 0) {
						transform.renderer.material.color-= new Color(0,0,0,0.05f);
			} else {
				hideFlag=false;
						// Alpha ends at or just below 0, then rises by 0.5 to about half; from 1.0
						// this takes about 20 frames.
						transform.renderer.material.color+= new Color(0,0,0,0.5f);
			}

		} 
	}
	void animationFinger(int num_){
	}

	void sealPart(int num){
		switch (num) {
		case 0:
			transform.localPosition = new Vector3(-1.4f, 0, 1f);
			rightAnimation.SetActive(true);
			rightAnimation.GetComponent<Animator>().SetBool("status", true);

			break;
		case 1:
			transform.localPosition = new Vector3(1.4f, 0, 1f);
			leftAnimation.SetActive(true);
			leftAnimation.GetComponent<Animator>().SetBool("status", true);
			break;
		case 2:
			hideFlag=true;
			transform.localPosition = new Vector3(-1500f, 0, -20f);
			leftAnimation.SetActive(false);
			rightAnimation.SetActive(false);
			break;
		case 3:
			transform.localPosition = new Vector3(-1.4f, 0, 1f);

			rightAnimation.SetActive(true);
			rightAnimation.GetComponent<Animator>().SetBool("status", true);
			
			break;
		case 4:
			transform.localPosition = new Vector3(1.4f, 0, 1f);

			leftAnimation.SetActive(true);
			leftAnimation.GetComponent<Animator>().SetBool("status", true);
			break;
		default:
			break;
		}

	}	
}
