/*
 * Shows the result screen on the first Update after entering; m_Flag, reset in OnEnter, stops it
 * repeating.
 */
using UnityEngine;

public class GameState_Clear : State<GameController>
{
	bool m_Flag;
	
	public override void OnEnter(){
		m_Flag  = false;
	}

	public override void OnExit(){

	}
	
	void Update(){
		
		string value = "100";
		int level = 10;


		if(m_Flag == false) {
			
			App.UI.CreateResult(value, level, true);
			
			m_Flag = true;
		}
		
	}
}
