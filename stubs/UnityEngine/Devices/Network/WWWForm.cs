// Stands in for UnityEngine.WWWForm: fields sent as application/x-www-form-urlencoded.
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			m_Fields.Add(new KeyValuePair<string, string>(fieldName ?? "", value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		// name=value pairs joined by '&', each part URL-encoded as UTF-8 (a space becomes '+').
		public byte[] data
		{
			get
			{
				StringBuilder body = new StringBuilder();
				foreach (KeyValuePair<string, string> pair in m_Fields)
				{
					if (body.Length > 0)
						body.Append('&');
					body.Append(WebUtility.UrlEncode(pair.Key));
					body.Append('=');
					body.Append(WebUtility.UrlEncode(pair.Value));
				}
				return Encoding.UTF8.GetBytes(body.ToString());
			}
		}

		internal const string ContentType = "application/x-www-form-urlencoded";
	}
}
