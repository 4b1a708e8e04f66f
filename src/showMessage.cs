/*
 * SpeedUpStart spawns font1 three units below this object, parents it here and queues two iTween
 * upward moves of y_up each: the first after 0.1 s, the second after 0.1×11+0.1 = 1.2 s, each
 * lasting time seconds.
 */
using UnityEngine;

public class showMessage : MonoBehaviour {

	public GameObject font1;

	private float time = 1;
	private float y_offset = -3.0f;
	private float y_up = 3.4f;
	private float delay = 0.1f;
	private float delay_offset = 11.0f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void SpeedUpStart()
	{
		Vector3 move = transform.position;
		GameObject go = Instantiate(font1,new Vector3(move.x,move.y+y_offset,move.z),Quaternion.identity) as GameObject;
		go.transform.parent = transform;
		iTween.MoveBy ( go, iTween.Hash ( "y", y_up, "time", time, "delay", delay*1 ) );	
		iTween.MoveBy ( go, iTween.Hash ( "y", y_up, "time", time, "delay", delay*delay_offset + delay ) );	
	}
}
