using UnityEngine;

/// <summary>
/// A state in which the app leaves the screens to the game or the ranking.
/// </summary>
public class ApplicationState_Idle : State<ApplicationManager>
{
}
