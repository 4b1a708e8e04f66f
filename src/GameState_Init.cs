using UnityEngine;

/// <summary>
/// Class of game state initialize.
/// </summary>
public class GameState_Init : State<GameController>{
	
	public override void OnEnter(){
		Owner.Reset();
	}
	
	public override void OnExit(){
	}
	
	/// <summary>
	/// INIT lasts one frame, then moves to START.
	/// </summary>
	void Update(){
		Owner.ChangeState(GameController.STATE.START);
	}
}
