/*
 * While not playing, blinks every child's material between opaque and transparent white. Once
 * setIsPlaying(true) sets the flag, every child is held transparent each frame.
 */
using UnityEngine;

public class StartController : MonoBehaviour {

	//今がゲーム中か
	bool isPlaying;
	int count;
	float alpha = 1.0f;
	// Use this for initialization
	void Start () {
		isPlaying = false;
	
	}
	
	// Update is called once per frame
	void Update () {
		if(!isPlaying)
		{
			count ++;
			// Counting Update calls, alpha first drops to 0 on the 20th frame, so blink speed
			// follows the frame rate.
			if(count %20 == 0){
				if(alpha > 0.0f){
					alpha = 0.0f;
				}else{
					alpha = 1.0f;
				}
			}
			for(int i=0, childCount = this.transform.childCount; i<childCount; ++i)
			{
				Transform child = this.transform.GetChild(i);
				child.renderer.material.color = new Color(1, 1, 1, alpha);
			}
		}
		else
		{
			for(int i=0, childCount = this.transform.childCount; i<childCount; ++i)
			{
				Transform child = this.transform.GetChild(i);
				child.renderer.material.color = new Color(1, 1, 1, 0.0f);
			}
		}
	
	}
	void setIsPlaying(bool _isPlaying)
	{
		isPlaying = _isPlaying;
	}
}
