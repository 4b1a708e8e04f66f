/*
 * A state whose enter, exit and update hooks do nothing.
 */
using UnityEngine;

public class GameState_Wait : State<GameController>
{
    public override void OnEnter()
    {

    }

    public override void OnExit()
    {

    }

    private void Update()
    {
        
    }
}
