/*
 * Switches the owner to the play state on this state's first Update.
 */
using UnityEngine;

public class GameState_Start : State<GameController>
{
	public override void OnEnter()
	{
	}
	
	public override void OnExit()
	{
	}
	
	private void Update()
	{
		Owner.ChangeState(GameController.STATE.PLAY);
	}
}
