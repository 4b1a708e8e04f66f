/// <summary>
/// Texts shown by the app, looked up by id.
/// </summary>
public static class Message
{
	/// <summary>
	/// Each id's number is its index into m_CommonTexts.
	/// </summary>
	public enum Common_msg
	{
		RANKING_NETWORK_ERROR_TITLE,
		RANKING_NETWORK_ERROR_MESSAGE,
		RANKING_USER_NAME_ERROR_BUTTONCAPTION,
		RANKING_RANK,
		NAME,
		RANK,
		LINE_FEED,
	}

	public enum Game_msg
	{
		GAME_TITLE,
		ANDROID_URL,
		SNS_HASH_TAG,
		COMMON_NULL,
		COMMON_SNS_MSG,
		COMMON_SNS_MSG_TUTORIAL,
		COMMON_SNS_MSG_NORMAL,
		COMMON_SNS_MSG_NORMAL_AFTER,
		COMMON_SNS_MSG_EXTRA,
		COMMON_SNS_MSG_EXTRA_AFTER,
		RESULT_SNS_00_MSG,
		REMIND,
	}

	/// <summary>
	/// One text per id, in enum order; an id added without a text here makes Get throw
	/// IndexOutOfRangeException.
	/// </summary>
	static readonly string[] m_CommonTexts = {
		"Network error",
		"Could not connect to the server. Please check your network and try again.",
		"OK",
		"",
		"NAME :",
		"RANK :",
		"\n",
	};

	static readonly string[] m_GameTexts = {
		"Duo",
		"http://play.google.com/store/apps/details?id=com.example.duo",
		"#Duo",
		"",
		"Steer two balls at once! Can you keep both alive?",
		"I cleared the tutorial with ",
		"I scored ",
		" points in normal mode! ",
		"I scored ",
		" points in extra mode! ",
		"I played Duo! Can you beat my score?",
		"Both balls are waiting for you. Come back and beat your record!",
	};

	/// <summary>
	/// The cast gives the index directly, e.g. NAME is 4 and returns "NAME :".
	/// </summary>
	public static string Get(Common_msg id)
	{
		return m_CommonTexts[(int)id];
	}

	public static string Get(Game_msg id)
	{
		return m_GameTexts[(int)id];
	}
}
