using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RankingController : MonoBehaviour
{
	public enum RANKING_TERM
	{
		TOTAL,
		DAYLY,
		WEEKLY,
		MAX_NUM,
	};

	public enum RANKING_TYPE
	{
		INCREMENT,
		HIGH_SCORE,
		MAX_NUM,
	};

	public enum SCORE_CONDITION
	{
		HIGHSCORE,
		BESTTIME,
		MAX_NUM,
	}

	public enum ORDER_TYPE
	{
		ASC,
		DESC,
		MAX_NUM,
	}

	private bool m_IsSendSuccess;
	public bool IsSendSuccess { get { return m_IsSendSuccess; } }

	static public readonly int ERROR_SCORE = -1;

	private string m_EncryptedUniqueId;
	private JSONObject m_JSONRankingData;
	private JSONObject m_SendResponse;

	void Start()
	{
		Native.getUserKey();
	}

	public void getUniqueId( string uniqueId )
	{
		m_EncryptedUniqueId = uniqueId;
	}

	public IEnumerator sendScore( string url, string userKey, string os, int appId, int rankingId, int rankingType,
		int score, int condition, string userName, string data )
	{
		m_IsSendSuccess = false;

		// ネットワークの状態に合わせて、
		if( false == Native.IsConnectedNetwork() )
			yield break;

		WWWForm form = new WWWForm();

		form.AddField( "user_key", userKey );
		form.AddField( "os", os );
		form.AddField( "app_id", appId );
		form.AddField( "ranking_id", rankingId );
		form.AddField( "ranking_type", rankingType );
		form.AddField( "score_condition", condition );
		form.AddField( "score", score );
		form.AddField( "user_name", userName );
		form.AddField( "data", data );

		Debug.Log( "score_condition : " + condition );
		Debug.Log( "ranking_type : " + rankingType );
		Debug.Log( "ranking_id : " + rankingId );
		Debug.Log( "score : " + score );
		Debug.Log( "Send Croutine Data : " + data );

		WWW www = new WWW( url, form );

		yield return www;

		m_SendResponse = new JSONObject( www.text );

		if( string.IsNullOrEmpty( www.error ) && m_SendResponse != null )
		{
			if( m_SendResponse.GetField( "status" ).b )
			{
				string saveUserName = SaveData.SystemSaveData.UserName;
				if( saveUserName == string.Empty )
				{
					SaveData.SystemSaveData.UserName = m_SendResponse.GetField( "userName" ).str;
				}

				m_IsSendSuccess = true;
			}
			// 「status」 が falseの場合は「{"status":false,"message":"User name error"}」が返ってくるので　「status」が falseかつ 「message」が「User name error」の場合
			else if( false == m_SendResponse.GetField( "status" ).b && m_SendResponse.GetField( "message" ).str == "User name error")
			{
				m_IsSendSuccess = false;

				Native.ShowMessage(
					App.UI.GetCommonMessage( Message.Common_msg.RANKING_NETWORK_ERROR_TITLE ),
					App.UI.GetCommonMessage( Message.Common_msg.RANKING_NETWORK_ERROR_MESSAGE ),
					App.UI.GetCommonMessage( Message.Common_msg.RANKING_USER_NAME_ERROR_BUTTONCAPTION )
				);
			}
		}
		else
		{
			m_IsSendSuccess = false;

			Native.ShowMessage(
				App.UI.GetCommonMessage( Message.Common_msg.RANKING_NETWORK_ERROR_TITLE ),
				App.UI.GetCommonMessage( Message.Common_msg.RANKING_NETWORK_ERROR_MESSAGE ),
				App.UI.GetCommonMessage( Message.Common_msg.RANKING_USER_NAME_ERROR_BUTTONCAPTION )
			);
		}



		Debug.Log( "m_IsSendSuccess" );
		Debug.Log( m_IsSendSuccess );
	}

	public IEnumerator GetRankingData( string url, string userKey, string os, int appId, int rankingId, int rankingType,
		string order, int limit )
	{
		WWWForm form = new WWWForm();

		if( userKey == null )
		{
			userKey = string.Empty;
		}

		// 総合情報
		form.AddField( "user_key", userKey );
		form.AddField( "os", os );
		form.AddField( "app_id", appId );
		form.AddField( "ranking_id", rankingId );
		form.AddField( "ranking_type", rankingType );
		form.AddField( "ranking_term", (int)RANKING_TERM.TOTAL );
		form.AddField( "order", order );
		form.AddField( "limit", limit );

		WWW www = new WWW( url, form );

		yield return www;

		m_JSONRankingData = new JSONObject( www.text );

		if( string.IsNullOrEmpty( www.error ) && m_JSONRankingData != null )
		{
			JSONObject rankingDataField = m_JSONRankingData.GetField( "rankingData" );
			bool ranking_status = ( m_JSONRankingData.GetField( "status" ).b &&
									rankingDataField.keys.Contains( "rankingData" ) );

			if( ranking_status )
			{
				JSONObject in_rankingData = rankingDataField.GetField( "rankingData" );

				System.Func<int, RankingData> GetIndexData = delegate( int ranking_index )
				{
					RankingData data = new RankingData();

					JSONObject node = in_rankingData.GetField( ranking_index.ToString() );

					if( node == null )
					{
						return data;
					}

					data.rank = ranking_index;
					data.name = node.GetField( "userName" ).str;
					data.score = node.GetField( "score" ).n.ToString();
					data.track_record = node.GetField( "data" ).str;

					return data;
				};

				int total_count = 0;

				total_count = in_rankingData.keys.Count;

				// 全てのランキング情報を取得
				List<RankingData> top_100_list = new List<RankingData>();

				int index = 1;
				{
					while( in_rankingData.keys.Contains( index.ToString() ) && index <= 100
					)
					{
						top_100_list.Add( GetIndexData( index ) );

						index++;
					}
				}

				// 自分のランキング情報を取得
				RankingData my_ranking_data = new RankingData();
				List<RankingData> my_ranking_list = new List<RankingData>();

				int my_rank = 0;

				if( rankingDataField.keys.Contains( "userRanking" ) )
				{
					my_rank = System.Convert.ToInt32( rankingDataField.GetField( "userRanking" ).n );

					int start_index = Mathf.Max( my_rank - 50, 1 );
					int end_index = my_rank + 50;

					my_ranking_data.rank = my_rank;

					if( my_rank == 1 )
					{
						SaveData.SystemSaveData.TrackRecord = SaveData.TRACK_RECORD.MASTER;
						SaveData.Save();
					}

					for( int i = start_index; i < end_index; ++i )
					{
						if( false == in_rankingData.keys.Contains( i.ToString() ) )
						{
							break;
						}

						my_ranking_list.Add( GetIndexData( i ) );

						if( i == my_rank )
						{
							my_ranking_data = GetIndexData( i );
						}

					}
				}


				// 週間情報
				form = new WWWForm();

				form.AddField( "user_key", userKey );
				form.AddField( "os", os );
				form.AddField( "app_id", appId );
				form.AddField( "ranking_id", rankingId );
				form.AddField( "ranking_type", rankingType );
				form.AddField( "ranking_term", (int)RANKING_TERM.WEEKLY );
				form.AddField( "order", order );
				form.AddField( "limit", limit );
				www = new WWW( url, form );
				yield return www;

				List<RankingData> weekly_list = new List<RankingData>();

				m_JSONRankingData = new JSONObject( www.text );
				rankingDataField = m_JSONRankingData.GetField( "rankingData" );
				ranking_status = ( string.IsNullOrEmpty( www.error ) && rankingDataField != null &&
									m_JSONRankingData.GetField( "status" ).b &&
									rankingDataField.keys.Contains( "rankingData" ) );

				if( ranking_status )
				{
					in_rankingData = rankingDataField.GetField( "rankingData" );

					int weekly_my_rank = rankingDataField.keys.Contains( "userRanking" ) ? System.Convert.ToInt32( rankingDataField.GetField( "userRanking" ).n ) : 0;

					if( 0 < weekly_my_rank && weekly_my_rank <= 10 )
					{
						SaveData.TRACK_RECORD track_record_temp = (SaveData.TRACK_RECORD)weekly_my_rank;

						if( track_record_temp < SaveData.SystemSaveData.TrackRecord 
							|| SaveData.SystemSaveData.TrackRecord == SaveData.TRACK_RECORD.NONE )
						{
							SaveData.SystemSaveData.TrackRecord = track_record_temp;
							SaveData.Save();
						}
					}

					index = 1;
					{
						while( in_rankingData.keys.Contains( index.ToString() ) && index <= 100
						)
						{
							weekly_list.Add( GetIndexData( index ) );

							index++;
						}
					}

				}

				// データを反映
				App.UI.Ranking.UpdateRanking( ref my_ranking_data, weekly_list, top_100_list, my_ranking_list, total_count );
			}
			else if( false == Property.release )
			{
				//サーバーのランキングが存在しない場合は全て仮のランキング情報を作成する
				List<RankingData> top_100 = new List<RankingData>();

				int ranking_num = UnityEngine.Random.Range( 0, 100 );
				for( int i = 0; i < ranking_num; ++i )
				{
					RankingData data = new RankingData();

					data.rank = i + 1;
					data.name = "WWWWW" + UnityEngine.Random.Range( 0, 1000 );
					data.score = UnityEngine.Random.Range( 0, 9999999 ).ToString();
					data.track_record = UnityEngine.Random.Range( 0, 10 ).ToString();

					top_100.Add( data );
				}


				List<RankingData> weekly_list = new List<RankingData>();

				ranking_num = UnityEngine.Random.Range( 0, 100 );
				for( int i = 0; i < ranking_num; ++i )
				{
					RankingData data = new RankingData();

					data.rank = i + 1;
					data.name = "WWWWW" + UnityEngine.Random.Range( 0, 1000 );
					data.score = UnityEngine.Random.Range( 0, 9999999 ).ToString();
					data.track_record = UnityEngine.Random.Range( 0, 10 ).ToString();

					weekly_list.Add( data );
				}

				List<RankingData> my_ranking_list = new List<RankingData>();

				ranking_num = UnityEngine.Random.Range( 0, 100 );
				var rank_start = UnityEngine.Random.Range( 0, 9900 );
				for( int i = 0; i < ranking_num; ++i )
				{
					RankingData data = new RankingData();

					data.rank = i + rank_start + 1;
					data.name = "WWWWW" + UnityEngine.Random.Range( 0, 1000 );
					data.score = UnityEngine.Random.Range( 0, 9999999 ).ToString();
					data.track_record = UnityEngine.Random.Range( 0, 10 ).ToString();

					my_ranking_list.Add( data );
				}


				int my_rank = UnityEngine.Random.Range( 1, 100 );
				if( App.UI.Ranking != null )
				{
					RankingData my_rank_data = new RankingData();

					my_rank_data.rank = my_rank;
					my_rank_data.name = SaveData.SystemSaveData.UserName;
					my_rank_data.score = "12345678";
					my_rank_data.track_record = UnityEngine.Random.Range( 0, 10 ).ToString();

					App.UI.Ranking.UpdateRanking( ref my_rank_data, top_100, weekly_list, my_ranking_list, 5463 );
				}
			}
		}
		else
		{
			Native.ShowMessage(
				App.UI.GetCommonMessage( Message.Common_msg.RANKING_NETWORK_ERROR_TITLE ),
				App.UI.GetCommonMessage( Message.Common_msg.RANKING_NETWORK_ERROR_MESSAGE ),
				App.UI.GetCommonMessage( Message.Common_msg.RANKING_USER_NAME_ERROR_BUTTONCAPTION )
			);
		}
	}

	// ランキング情報を取得する
	public IEnumerator GetRankingData2( string url, string userKey, string os, int appId, int rankingId, int rankingType,
	string order, int limit )
	{
		rankingId = 1;

		WWWForm form = new WWWForm();

		if( userKey == null )
		{
			userKey = string.Empty;
		}

		// 総合情報
		form.AddField( "user_key", userKey );
		form.AddField( "os", os );
		form.AddField( "app_id", appId );
		form.AddField( "ranking_id", rankingId );
		form.AddField( "ranking_type", rankingType );
		form.AddField( "ranking_term", (int)RANKING_TERM.TOTAL );
		form.AddField( "order", order );
		form.AddField( "limit", limit );

		WWW www = new WWW( url, form );
		Debug.Log(url);
		yield return www;

		Debug.Log(www.text);

		m_JSONRankingData = new JSONObject( www.text );

		if( string.IsNullOrEmpty( www.error ) && m_JSONRankingData != null )
		{
			JSONObject rankingDataField = m_JSONRankingData.GetField( "rankingData" );
			bool ranking_status = ( m_JSONRankingData.GetField( "status" ).b &&
									rankingDataField.keys.Contains( "rankingData" ) );

			if( ranking_status )
			{
				JSONObject in_rankingData = rankingDataField.GetField( "rankingData" );

				System.Func<int, RankingData> GetIndexData = delegate( int ranking_index )
				{
					RankingData data = new RankingData();

					JSONObject node = in_rankingData.GetField( ranking_index.ToString() );

					if( node == null )
					{
						return data;
					}

					data.rank = ranking_index;
					data.name = node.GetField( "userName" ).str;
					data.score = node.GetField( "score" ).n.ToString();
					data.track_record = node.GetField( "data" ).str;

					return data;
				};

				int total_count = 0;

				total_count = in_rankingData.keys.Count;

				// 全てのランキング情報を取得
				List<RankingData> top_100_list = new List<RankingData>();

				int index = 1;
				{
					while( in_rankingData.keys.Contains( index.ToString() ) && index <= 100
					)
					{
						top_100_list.Add( GetIndexData( index ) );

						index++;
					}
				}

				// 自分のランキング情報を取得
				RankingData my_ranking_data = new RankingData();
				List<RankingData> my_ranking_list = new List<RankingData>();

				int my_rank = 0;

				if( rankingDataField.keys.Contains( "userRanking" ) )
				{
					my_rank = System.Convert.ToInt32( rankingDataField.GetField( "userRanking" ).n );

					int start_index = Mathf.Max( my_rank - 50, 1 );
					int end_index = my_rank + 50;

					my_ranking_data.rank = my_rank;

					if( my_rank == 1 )
					{
						SaveData.SystemSaveData.TrackRecord = SaveData.TRACK_RECORD.MASTER;
						SaveData.Save();
					}

					for( int i = start_index; i < end_index; ++i )
					{
						if( false == in_rankingData.keys.Contains( i.ToString() ) )
						{
							break;
						}

						my_ranking_list.Add( GetIndexData( i ) );

						if( i == my_rank )
						{
							my_ranking_data = GetIndexData( i );
						}

					}
				}
			

				// 週間情報
				form = new WWWForm();

				form.AddField( "user_key", userKey );
				form.AddField( "os", os );
				form.AddField( "app_id", appId );
				form.AddField( "ranking_id", rankingId );
				form.AddField( "ranking_type", rankingType );
				form.AddField( "ranking_term", (int)RANKING_TERM.WEEKLY );
				form.AddField( "order", order );
				form.AddField( "limit", limit );
				www = new WWW( url, form );
				yield return www;

				List<RankingData> weekly_list = new List<RankingData>();

				m_JSONRankingData = new JSONObject( www.text );
				rankingDataField = m_JSONRankingData.GetField( "rankingData" );
				ranking_status = ( string.IsNullOrEmpty( www.error ) && rankingDataField != null &&
									m_JSONRankingData.GetField( "status" ).b &&
									rankingDataField.keys.Contains( "rankingData" ) );

				if( ranking_status )
				{
					in_rankingData = rankingDataField.GetField( "rankingData" );

					int weekly_my_rank = rankingDataField.keys.Contains( "userRanking" ) ? System.Convert.ToInt32( rankingDataField.GetField( "userRanking" ).n ) : 0;

					if( 0 < weekly_my_rank && weekly_my_rank <= 10 )
					{
						SaveData.TRACK_RECORD track_record_temp = (SaveData.TRACK_RECORD)weekly_my_rank;

						if( track_record_temp < SaveData.SystemSaveData.TrackRecord 
							|| SaveData.SystemSaveData.TrackRecord == SaveData.TRACK_RECORD.NONE )
						{
							SaveData.SystemSaveData.TrackRecord = track_record_temp;
							SaveData.Save();
						}
					}

					index = 1;
					{
						while( in_rankingData.keys.Contains( index.ToString() ) && index <= 100
						)
						{
							weekly_list.Add( GetIndexData( index ) );

							index++;
						}
					}

				}

				// データを反映
				App.UI.Ranking.UpdateRanking2( ref my_ranking_data, weekly_list, top_100_list, my_ranking_list, total_count );
			}
			else if( false == Property.release )
			{
				//サーバーのランキングが存在しない場合は全て仮のランキング情報を作成する
				List<RankingData> top_100 = new List<RankingData>();

				int ranking_num = UnityEngine.Random.Range( 0, 100 );
				for( int i = 0; i < ranking_num; ++i )
				{
					RankingData data = new RankingData();

					data.rank = i + 1;
					data.name = "WWWWW" + UnityEngine.Random.Range( 0, 1000 );
					data.score = UnityEngine.Random.Range( 0, 9999999 ).ToString();
					data.track_record = UnityEngine.Random.Range( 0, 10 ).ToString();

					top_100.Add( data );
				}


				List<RankingData> weekly_list = new List<RankingData>();

				ranking_num = UnityEngine.Random.Range( 0, 100 );
				for( int i = 0; i < ranking_num; ++i )
				{
					RankingData data = new RankingData();

					data.rank = i + 1;
					data.name = "WWWWW" + UnityEngine.Random.Range( 0, 1000 );
					data.score = UnityEngine.Random.Range( 0, 9999999 ).ToString();
					data.track_record = UnityEngine.Random.Range( 0, 10 ).ToString();

					weekly_list.Add( data );
				}

				List<RankingData> my_ranking_list = new List<RankingData>();

				ranking_num = UnityEngine.Random.Range( 0, 100 );
				var rank_start = UnityEngine.Random.Range( 0, 9900 );
				for( int i = 0; i < ranking_num; ++i )
				{
					RankingData data = new RankingData();

					data.rank = i + rank_start + 1;
					data.name = "WWWWW" + UnityEngine.Random.Range( 0, 1000 );
					data.score = UnityEngine.Random.Range( 0, 9999999 ).ToString();
					data.track_record = UnityEngine.Random.Range( 0, 10 ).ToString();

					my_ranking_list.Add( data );
				}


				int my_rank = UnityEngine.Random.Range( 1, 100 );
				if( App.UI.Ranking != null )
				{
					RankingData my_rank_data = new RankingData();

					my_rank_data.rank = my_rank;
					my_rank_data.name = SaveData.SystemSaveData.UserName;
					my_rank_data.score = "12345678";
					my_rank_data.track_record = UnityEngine.Random.Range( 0, 10 ).ToString();

					App.UI.Ranking.UpdateRanking2( ref my_rank_data, top_100, weekly_list, my_ranking_list, 5463 );
				}
			}
		}
		else
		{
			Native.ShowMessage(
				App.UI.GetCommonMessage( Message.Common_msg.RANKING_NETWORK_ERROR_TITLE ),
				App.UI.GetCommonMessage( Message.Common_msg.RANKING_NETWORK_ERROR_MESSAGE ),
				App.UI.GetCommonMessage( Message.Common_msg.RANKING_USER_NAME_ERROR_BUTTONCAPTION )
			);
		}
	}

	public void sendData2( string userKey, int score, string userName, string data, int rankingId )
	{
		string os = string.Empty;

#if UNITY_IPHONE
        os = "ios";
#endif
#if UNITY_ANDROID
		os = "android";
#endif

		string url = Property.ApiUrl;

		GameControllerBase.RankingModeInfo rankingMode = App.GameControl.RankingMode;

		StartCoroutine( sendScore( url + "ranking/send",
									userKey, os,
									rankingMode.APP_ID,
									rankingId,
									(int)rankingMode.Type,
									score,
									(int)rankingMode.Condition,
									userName,
									data ) );
	}

	public void getData( string userKey, RANKING_TYPE type, ORDER_TYPE order, int limit, int rankingId)
	{
		string os = string.Empty;

#if UNITY_IPHONE
        os = "ios";
#endif
#if UNITY_ANDROID
		os = "android";
#endif

		string url = Property.ApiUrl;

		// the hard ranking is kept first: the hard tab marks my row with it
		StartCoroutine( GetRankingData2( url + "ranking/get",
									userKey, os,
									App.GameControl.RankingMode.APP_ID,
									rankingId,
									(int)type,
									order.ToString(),
									limit ) );
		StartCoroutine( GetRankingData( url + "ranking/get",
									userKey, os,
									App.GameControl.RankingMode.APP_ID,
									rankingId,
									(int)type,
									order.ToString(),
									limit ) );
	}

	/// <summary>
	/// ユーザー名作成後のランキング通信用
	/// </summary>
	/// <param name="userName">ユーザー名</param>
	public void sendDataAndUserCreate( string userName )
	{
		string created_user_key = m_EncryptedUniqueId;
		int point = SaveData.SystemSaveData.CurrentRankingPoint;
		string track_record = ( (int)SaveData.SystemSaveData.TrackRecord ).ToString();

		sendData2( created_user_key, point, userName, track_record, 0 );
	}
	public void sendData()
	{
		string userKey = m_EncryptedUniqueId;
		int score = SaveData.SystemSaveData.CurrentRankingPoint;
		string userName = SaveData.SystemSaveData.UserName;
		string data = (int)SaveData.SystemSaveData.TrackRecord + "";

		sendData2( userKey, score, userName, data, 0 );
	}
	public void sendDataHard()
	{
		string userKey = m_EncryptedUniqueId;
		int score = SaveData.SystemSaveData.CurrentRankingPoint2;
		string userName = SaveData.SystemSaveData.UserName;
		string data = (int)SaveData.SystemSaveData.TrackRecord + "";

		sendData2( userKey, score, userName, data, 1 );
	}

	public void getData()
	{
		var rankingMode = App.GameControl.RankingMode;

		getData( m_EncryptedUniqueId, rankingMode.Type, rankingMode.Order, rankingMode.RankingReadNum, 0 );
	}
	public void getDataHard()
	{
		var rankingMode = App.GameControl.RankingMode;

		getData( m_EncryptedUniqueId, rankingMode.Type, rankingMode.Order, rankingMode.RankingReadNum, 1 );
	}

}
