/// <summary>
/// A button's path under its screen and the name of the handler it calls.
/// </summary>
public struct ButtonCallbackInfo
{
	public string Path;
	public string FunctionName;

	public ButtonCallbackInfo(string path, string functionName)
	{
		Path = path;
		FunctionName = functionName;
	}
}
