/*
 * Opens the menu screen when this state is entered and closes it on leaving.
 */
using UnityEngine;

public class ApplicationState_Menu : State<ApplicationManager>
{
	public override void OnEnter()
	{
		App.UI.Menu.Open();
	}

	public override void OnExit()
	{
		App.UI.Menu.Close();
	}
}
