/*
 * Pause state that only logs its entry and does nothing per frame.
 */
using UnityEngine;

public class GameState_Pause : State<GameController>
{

	public override void OnEnter(){
		Debug.Log("Pause Enter");
	}

	public override void OnExit(){

	}

	void Update(){
	}
}
