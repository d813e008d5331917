// Stand-in for the Unity engine's WWWForm (fields sent as application/x-www-form-urlencoded).
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

		internal HttpContent Content() { return new FormUrlEncodedContent(fields); }
	}
}
