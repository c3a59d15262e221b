// Stand-in for UnityEngine.WWWForm: form fields, sent by UnityWebRequest.Post as
// application/x-www-form-urlencoded (as Unity does for a form without binary data).
using System.Collections.Generic;
using System.Net;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString());
		}

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}

		public byte[] data
		{
			get
			{
				var text = new StringBuilder();
				foreach (var field in fields)
				{
					if (text.Length > 0)
					{
						text.Append('&');
					}
					text.Append(WebUtility.UrlEncode(field.Key)).Append('=').Append(WebUtility.UrlEncode(field.Value));
				}
				return Encoding.UTF8.GetBytes(text.ToString());
			}
		}
	}
}
