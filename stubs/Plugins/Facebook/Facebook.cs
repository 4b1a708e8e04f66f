// Stand-in for the Facebook sharing plug-in's static share data: what a post would link to and say.
// The game only sets these; hosts and tests read them. Engine.Reset empties them.
public static class Facebook
{
	public static string LinkName = "";
	public static string LinkURL = "";
	public static string Description = "";
	public static string Picture = "";
	public static string Caption = "";

	static Facebook()
	{
		UnityEngine.Engine.Resetting += Reset;
	}

	/// <summary>Empties the share data.</summary>
	public static void Reset()
	{
		LinkName = "";
		LinkURL = "";
		Description = "";
		Picture = "";
		Caption = "";
	}
}
