/// <summary>
/// The answer a UIDialog passes to its callback: yes or no.
/// </summary>
public enum DIALOG_BUTTON
{
	YES,
	NO,
}
