/// <summary>
/// Holds app-wide settings as static fields. The static constructor runs init before first use, and
/// while release is true init switches ApiUrl to the production URL, turns debugLog off and sets
/// SAVE_VERSION to "9999", so SaveVersion returns "9999_".
/// </summary>
public static class Property
{
	public static string BundleIdentifier = "com.example.duo";
	
	public static string DEVELOPMENT_API_URL = "http://stg.api.example/";
	public static string PRODUCTION_API_URL = "https://api.example/";
	public static string SAVE_VERSION = "10000";
	
	public static bool release = true;
	
	public static bool debugLog = true;
	
	public static UnityEngine.Vector3 screen = new UnityEngine.Vector3 ( 480, 800, 0 );
	
	public static string ApiUrl = DEVELOPMENT_API_URL;
	
	public static bool WebviewDisable = false;
	
	static Property()
	{
		init();
	}
	
	public static string SaveVersion()
	{
		return Property.SAVE_VERSION + "_";
	}
	
	public static void init()
	{
		if(Property.release){
			Property.SAVE_VERSION = "9999";
			Property.debugLog = false;
			Property.ApiUrl = Property.PRODUCTION_API_URL;
			Property.WebviewDisable = false;
		}
	}
}
