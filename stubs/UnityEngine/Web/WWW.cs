// Stand-in for the Unity engine's WWW and AssetBundle (real requests, run in the background).
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	// No asset bundles exist here.
	public class AssetBundle : Object
	{
		AssetBundle() { }

		public T[] LoadAllAssets<T>() where T : Object { return new T[0]; }
	}

	// http(s) goes through HttpClient, which follows HttpClient.DefaultProxy (from the http_proxy environment variable);
	// file:// reads the file.
	public class WWW : IDisposable
	{
		static WWW() { Encoding.RegisterProvider(CodePagesEncodingProvider.Instance); }

		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		byte[] data;
		string failure, charset;
		volatile bool done;

		public WWW(string url) : this(url, (WWWForm)null) { }

		// With a form the request is a POST, else a GET.
		public WWW(string url, WWWForm form)
		{
			HttpContent content = form == null ? null : form.Content();
			Task.Run(() => Run(url, content));
		}

		async Task Run(string url, HttpContent content)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					string path = url.Substring(7);
					if (!File.Exists(path)) path = Uri.UnescapeDataString(path);
					data = await File.ReadAllBytesAsync(path, cancel.Token);
				}
				else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				{
					using (var client = new HttpClient())
					using (var request = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, url))
					{
						request.Content = content;
						using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token))
						{
							data = await response.Content.ReadAsByteArrayAsync(cancel.Token);
							charset = response.Content.Headers.ContentType?.CharSet;
							if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
						}
					}
				}
				else failure = "URL is malformed: " + url;
			}
			catch (Exception e) { failure = e.Message; }
			done = true;
		}

		public bool isDone { get { return done; } }

		// null on success, else the message ("404 Not Found", or the exception's message); null while running.
		public string error { get { return done ? failure : null; } }

		// Empty while running.
		public byte[] bytes { get { return done && data != null ? data : new byte[0]; } }

		// Decoded with the response's charset, else UTF-8; a byte order mark is honoured and dropped.
		public string text
		{
			get
			{
				Encoding encoding = Encoding.UTF8;
				try { if (!string.IsNullOrEmpty(charset)) encoding = Encoding.GetEncoding(charset.Trim('"')); }
				catch (ArgumentException) { }
				return new StreamReader(new MemoryStream(bytes), encoding, true).ReadToEnd();
			}
		}

		public void LoadImageIntoTexture(Texture2D texture) { texture.LoadImage(bytes); }

		public AssetBundle assetBundle { get { return null; } }

		public void Dispose() { cancel.Cancel(); }

		// Unity's escaping: UTF-8, space as '+', the rest of the reserved and non-printable bytes as lowercase %xx.
		public static string EscapeURL(string s)
		{
			if (s == null) return null;
			const string forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";
			var result = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(s))
			{
				if (b == ' ') result.Append('+');
				else if (b < 32 || b > 126 || forbidden.IndexOf((char)b) >= 0) result.Append('%').Append(b.ToString("x2"));
				else result.Append((char)b);
			}
			return result.ToString();
		}
	}
}
