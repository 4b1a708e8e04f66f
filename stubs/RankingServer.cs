// Stands in for the game's online ranking server: a loopback HTTP server (System.Net.HttpListener on
// 127.0.0.1) that keeps scores per ranking in memory and answers "ranking/send" and "ranking/get" in the
// form RankingController sends and reads, including its {"status":false,"message":"User name error"} answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

public class RankingServer : IDisposable
{
	public const int RANKING_TYPE_INCREMENT = 0;
	public const int RANKING_TYPE_HIGH_SCORE = 1;
	public const int SCORE_CONDITION_HIGHSCORE = 0;
	public const int SCORE_CONDITION_BESTTIME = 1;
	public const int RANKING_TERM_TOTAL = 0;
	public const int RANKING_TERM_DAILY = 1;
	public const int RANKING_TERM_WEEKLY = 2;

	private class Entry
	{
		public string UserKey;
		public string UserName;
		public string Data;
		public long Score;
		// when the kept score was reached (breaks ties: earlier is ranked higher)
		public DateTime ScoreTime;
		// when the user last sent a score (decides the daily and weekly terms)
		public DateTime LastTime;
	}

	private class BadRequestException : Exception
	{
	}

	private readonly object m_Lock = new object();
	private readonly Dictionary<(long appId, long rankingId), Dictionary<string, Entry>> m_Rankings =
		new Dictionary<(long appId, long rankingId), Dictionary<string, Entry>>();

	private HttpListener m_Listener;
	private Task m_Loop;
	private Func<DateTime> m_Clock = () => DateTime.UtcNow;

	/// <summary>Base address with a trailing slash, e.g. "http://127.0.0.1:5123/"; null when not started.</summary>
	public string Url { get; private set; }

	/// <summary>The port listened on; 0 when not started.</summary>
	public int Port { get; private set; }

	public bool IsRunning { get { lock( m_Lock ) { return m_Listener != null; } } }

	/// <summary>The server's notion of "now" (UTC); tests can replace it to move time.</summary>
	public Func<DateTime> Clock
	{
		get { return m_Clock; }
		set { m_Clock = value ?? ( () => DateTime.UtcNow ); }
	}

	/// <summary>Listens on http://127.0.0.1:port/ (port 0 picks a free port). Returns the port.</summary>
	public int Start( int port = 0 )
	{
		lock( m_Lock )
		{
			if( m_Listener != null )
			{
				throw new InvalidOperationException( "RankingServer is already started." );
			}

			HttpListener listener = null;
			int chosen = port;
			int attempts = ( port == 0 ) ? 10 : 1;
			for( int i = 0; i < attempts; ++i )
			{
				if( port == 0 )
				{
					chosen = FindFreePort();
				}
				listener = new HttpListener();
				listener.Prefixes.Add( "http://127.0.0.1:" + chosen + "/" );
				try
				{
					listener.Start();
					break;
				}
				catch( HttpListenerException )
				{
					listener.Close();
					listener = null;
					if( i == attempts - 1 )
					{
						throw;
					}
				}
			}

			m_Listener = listener;
			Port = chosen;
			Url = "http://127.0.0.1:" + chosen + "/";
			m_Loop = Task.Run( () => AcceptLoop( listener ) );
			return chosen;
		}
	}

	public void Stop()
	{
		HttpListener listener;
		Task loop;
		lock( m_Lock )
		{
			listener = m_Listener;
			loop = m_Loop;
			m_Listener = null;
			m_Loop = null;
			Url = null;
			Port = 0;
		}
		if( listener == null )
		{
			return;
		}
		try
		{
			listener.Stop();
			listener.Close();
		}
		catch( Exception )
		{
		}
		try
		{
			loop?.Wait( 5000 );
		}
		catch( Exception )
		{
		}
	}

	public void Dispose()
	{
		Stop();
	}

	/// <summary>Drops all rankings.</summary>
	public void Clear()
	{
		lock( m_Lock )
		{
			m_Rankings.Clear();
		}
	}

	private static int FindFreePort()
	{
		TcpListener probe = new TcpListener( IPAddress.Loopback, 0 );
		probe.Start();
		int port = ( (IPEndPoint)probe.LocalEndpoint ).Port;
		probe.Stop();
		return port;
	}

	private async Task AcceptLoop( HttpListener listener )
	{
		while( listener.IsListening )
		{
			HttpListenerContext context;
			try
			{
				context = await listener.GetContextAsync().ConfigureAwait( false );
			}
			catch( Exception )
			{
				// stopped (HttpListenerException / ObjectDisposedException) or a broken connection
				if( !listener.IsListening )
				{
					break;
				}
				continue;
			}
			_ = Task.Run( () => Handle( context ) );
		}
	}

	private void Handle( HttpListenerContext context )
	{
		try
		{
			HttpListenerRequest request = context.Request;
			string path = request.Url.AbsolutePath.TrimEnd( '/' );
			bool isSend = string.Equals( path, "/ranking/send", StringComparison.OrdinalIgnoreCase );
			bool isGet = string.Equals( path, "/ranking/get", StringComparison.OrdinalIgnoreCase );

			if( !isSend && !isGet )
			{
				Respond( context, 404, WriteMessage( false, "Not found" ) );
				return;
			}
			if( !string.Equals( request.HttpMethod, "POST", StringComparison.OrdinalIgnoreCase ) )
			{
				Respond( context, 405, WriteMessage( false, "Bad request" ) );
				return;
			}

			string body;
			using( StreamReader reader = new StreamReader( request.InputStream, Encoding.UTF8 ) )
			{
				body = reader.ReadToEnd();
			}

			byte[] answer;
			try
			{
				Dictionary<string, string> form = ParseForm( body );
				answer = isSend ? HandleSend( form ) : HandleGet( form );
			}
			catch( BadRequestException )
			{
				Respond( context, 400, WriteMessage( false, "Bad request" ) );
				return;
			}
			Respond( context, 200, answer );
		}
		catch( Exception )
		{
			try
			{
				Respond( context, 500, WriteMessage( false, "Server error" ) );
			}
			catch( Exception )
			{
			}
		}
	}

	private static void Respond( HttpListenerContext context, int statusCode, byte[] body )
	{
		HttpListenerResponse response = context.Response;
		response.StatusCode = statusCode;
		response.ContentType = "application/json; charset=utf-8";
		response.ContentLength64 = body.Length;
		response.OutputStream.Write( body, 0, body.Length );
		response.OutputStream.Close();
		response.Close();
	}

	// application/x-www-form-urlencoded: name=value pairs joined by '&', '+' for space, %XX escapes.
	private static Dictionary<string, string> ParseForm( string body )
	{
		Dictionary<string, string> form = new Dictionary<string, string>( StringComparer.Ordinal );
		if( string.IsNullOrEmpty( body ) )
		{
			return form;
		}
		foreach( string pair in body.Split( '&' ) )
		{
			if( pair.Length == 0 )
			{
				continue;
			}
			int eq = pair.IndexOf( '=' );
			string name = eq < 0 ? pair : pair.Substring( 0, eq );
			string value = eq < 0 ? string.Empty : pair.Substring( eq + 1 );
			form[Decode( name )] = Decode( value );
		}
		return form;
	}

	private static string Decode( string text )
	{
		try
		{
			return Uri.UnescapeDataString( text.Replace( '+', ' ' ) );
		}
		catch( Exception )
		{
			throw new BadRequestException();
		}
	}

	private static string GetString( Dictionary<string, string> form, string name )
	{
		string value;
		return form.TryGetValue( name, out value ) ? value : null;
	}

	private static long GetLong( Dictionary<string, string> form, string name, long? fallback )
	{
		string value = GetString( form, name );
		if( string.IsNullOrWhiteSpace( value ) )
		{
			if( fallback.HasValue )
			{
				return fallback.Value;
			}
			throw new BadRequestException();
		}
		long result;
		if( !long.TryParse( value.Trim(), System.Globalization.NumberStyles.Integer,
			System.Globalization.CultureInfo.InvariantCulture, out result ) )
		{
			throw new BadRequestException();
		}
		return result;
	}

	private static bool IsValidUserName( string name )
	{
		if( string.IsNullOrEmpty( name ) )
		{
			return false;
		}
		foreach( char c in name )
		{
			bool ok = ( c >= 'a' && c <= 'z' ) || ( c >= 'A' && c <= 'Z' ) || ( c >= '0' && c <= '9' );
			if( !ok )
			{
				return false;
			}
		}
		return true;
	}

	private byte[] HandleSend( Dictionary<string, string> form )
	{
		string userKey = GetString( form, "user_key" );
		if( string.IsNullOrEmpty( userKey ) )
		{
			throw new BadRequestException();
		}
		long appId = GetLong( form, "app_id", null );
		long rankingId = GetLong( form, "ranking_id", null );
		long rankingType = GetLong( form, "ranking_type", null );
		long condition = GetLong( form, "score_condition", SCORE_CONDITION_HIGHSCORE );
		long score = GetLong( form, "score", null );
		string userName = GetString( form, "user_name" );
		string data = GetString( form, "data" ) ?? string.Empty;

		if( rankingType != RANKING_TYPE_INCREMENT && rankingType != RANKING_TYPE_HIGH_SCORE )
		{
			throw new BadRequestException();
		}
		if( condition != SCORE_CONDITION_HIGHSCORE && condition != SCORE_CONDITION_BESTTIME )
		{
			throw new BadRequestException();
		}
		if( !IsValidUserName( userName ) )
		{
			return WriteMessage( false, "User name error" );
		}

		DateTime now = Clock();
		lock( m_Lock )
		{
			Dictionary<string, Entry> ranking;
			if( !m_Rankings.TryGetValue( ( appId, rankingId ), out ranking ) )
			{
				ranking = new Dictionary<string, Entry>( StringComparer.Ordinal );
				m_Rankings[( appId, rankingId )] = ranking;
			}

			Entry entry;
			if( !ranking.TryGetValue( userKey, out entry ) )
			{
				entry = new Entry { UserKey = userKey, Score = score, ScoreTime = now };
				ranking[userKey] = entry;
			}
			else if( rankingType == RANKING_TYPE_INCREMENT )
			{
				if( score != 0 )
				{
					entry.Score += score;
					entry.ScoreTime = now;
				}
			}
			else
			{
				bool better = ( condition == SCORE_CONDITION_BESTTIME ) ? score < entry.Score : score > entry.Score;
				if( better )
				{
					entry.Score = score;
					entry.ScoreTime = now;
				}
			}
			entry.UserName = userName;
			entry.Data = data;
			entry.LastTime = now;
		}

		return WriteJson( writer =>
		{
			writer.WriteStartObject();
			writer.WriteBoolean( "status", true );
			writer.WriteString( "userName", userName );
			writer.WriteEndObject();
		} );
	}

	private byte[] HandleGet( Dictionary<string, string> form )
	{
		string userKey = GetString( form, "user_key" ) ?? string.Empty;
		long appId = GetLong( form, "app_id", null );
		long rankingId = GetLong( form, "ranking_id", null );
		long term = GetLong( form, "ranking_term", RANKING_TERM_TOTAL );
		long limit = GetLong( form, "limit", 0 );
		string order = ( GetString( form, "order" ) ?? string.Empty ).Trim();

		bool descending;
		if( order.Length == 0 || string.Equals( order, "DESC", StringComparison.OrdinalIgnoreCase ) )
		{
			descending = true;
		}
		else if( string.Equals( order, "ASC", StringComparison.OrdinalIgnoreCase ) )
		{
			descending = false;
		}
		else
		{
			throw new BadRequestException();
		}
		if( term < RANKING_TERM_TOTAL || term > RANKING_TERM_WEEKLY || limit < 0 )
		{
			throw new BadRequestException();
		}

		DateTime now = Clock();
		DateTime since = DateTime.MinValue;
		if( term == RANKING_TERM_DAILY )
		{
			since = now - TimeSpan.FromDays( 1 );
		}
		else if( term == RANKING_TERM_WEEKLY )
		{
			since = now - TimeSpan.FromDays( 7 );
		}

		List<Entry> list = new List<Entry>();
		lock( m_Lock )
		{
			Dictionary<string, Entry> ranking;
			if( m_Rankings.TryGetValue( ( appId, rankingId ), out ranking ) )
			{
				foreach( Entry entry in ranking.Values )
				{
					if( term == RANKING_TERM_TOTAL || entry.LastTime > since )
					{
						// copy, so the answer is written outside the lock
						list.Add( new Entry
						{
							UserKey = entry.UserKey,
							UserName = entry.UserName,
							Data = entry.Data,
							Score = entry.Score,
							ScoreTime = entry.ScoreTime,
							LastTime = entry.LastTime,
						} );
					}
				}
			}
		}

		if( list.Count == 0 )
		{
			return WriteJson( writer =>
			{
				writer.WriteStartObject();
				writer.WriteBoolean( "status", false );
				writer.WriteStartObject( "rankingData" );
				writer.WriteEndObject();
				writer.WriteEndObject();
			} );
		}

		list.Sort( ( a, b ) =>
		{
			int c = descending ? b.Score.CompareTo( a.Score ) : a.Score.CompareTo( b.Score );
			if( c != 0 )
			{
				return c;
			}
			c = a.ScoreTime.CompareTo( b.ScoreTime );
			if( c != 0 )
			{
				return c;
			}
			return string.CompareOrdinal( a.UserKey, b.UserKey );
		} );

		int userRanking = 0;
		if( userKey.Length > 0 )
		{
			for( int i = 0; i < list.Count; ++i )
			{
				if( list[i].UserKey == userKey )
				{
					userRanking = i + 1;
					break;
				}
			}
		}

		int count = ( limit > 0 && limit < list.Count ) ? (int)limit : list.Count;

		return WriteJson( writer =>
		{
			writer.WriteStartObject();
			writer.WriteBoolean( "status", true );
			writer.WriteStartObject( "rankingData" );
			writer.WriteStartObject( "rankingData" );
			for( int i = 0; i < count; ++i )
			{
				Entry entry = list[i];
				writer.WriteStartObject( ( i + 1 ).ToString( System.Globalization.CultureInfo.InvariantCulture ) );
				writer.WriteString( "userName", entry.UserName );
				writer.WriteNumber( "score", entry.Score );
				writer.WriteString( "data", entry.Data );
				writer.WriteEndObject();
			}
			writer.WriteEndObject();
			// a user without a place in this term gets no "userRanking"
			if( userRanking > 0 )
			{
				writer.WriteNumber( "userRanking", userRanking );
			}
			writer.WriteEndObject();
			writer.WriteEndObject();
		} );
	}

	private static byte[] WriteMessage( bool status, string message )
	{
		return WriteJson( writer =>
		{
			writer.WriteStartObject();
			writer.WriteBoolean( "status", status );
			writer.WriteString( "message", message );
			writer.WriteEndObject();
		} );
	}

	private static byte[] WriteJson( Action<Utf8JsonWriter> write )
	{
		using( MemoryStream stream = new MemoryStream() )
		{
			// quotes, backslashes and control characters are escaped; other text stays as UTF-8
			JsonWriterOptions options = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
			using( Utf8JsonWriter writer = new Utf8JsonWriter( stream, options ) )
			{
				write( writer );
			}
			return stream.ToArray();
		}
	}
}
