// Stand-in for the Unity engine: WWW over HttpClient (file:// reads the file, http_proxy is followed); finishes within the frame loop
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { Proxy = new EnvironmentProxy() }) { Timeout = TimeSpan.FromSeconds(30) };

		readonly Task<(byte[], string)> request;
		AssetBundle bundle;

		public string url { get; private set; }
		public bool isDone { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }

		public WWW(string url) : this(url, (HttpContent)null)
		{
		}

		public WWW(string url, byte[] postData) : this(url, Content(postData))
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.Content())
		{
		}

		WWW(string url, HttpContent content)
		{
			this.url = url;
			this.request = Task.Run(() => Fetch(url, content));
			EngineLoop.downloads.Add(this);
		}

		static HttpContent Content(byte[] postData)
		{
			ByteArrayContent content = new ByteArrayContent(postData);
			content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
			return content;
		}

		static async Task<(byte[], string)> Fetch(string url, HttpContent content)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					return (File.ReadAllBytes(new Uri(url).LocalPath), null);
				}
				using (HttpResponseMessage response = content == null ? await client.GetAsync(url) : await client.PostAsync(url, content))
				{
					byte[] body = await response.Content.ReadAsByteArrayAsync();
					return (body, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
				}
			}
			catch (Exception e)
			{
				return (new byte[0], e.Message);
			}
		}

		internal void Finish()
		{
			(byte[] body, string failure) = this.request.Result;
			this.bytes = body;
			this.error = failure;
			this.isDone = true;
		}

		public float progress
		{
			// Progress only ever reads 0 or 1 here, unlike Unity's WWW, which also reports the
			// fraction downloaded so far.
			get { return this.isDone ? 1f : 0f; }
		}

		public string text
		{
			get { return this.bytes == null ? "" : Encoding.UTF8.GetString(this.bytes).TrimStart('\uFEFF'); }
		}

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D();
				this.LoadImageIntoTexture(t);
				return t;
			}
		}

		public AssetBundle assetBundle
		{
			// This stub never reads the downloaded bytes as a bundle: it returns a new AssetBundle
			// named after the URL's file name, and only after a download without an error.
			get
			{
				if (this.bundle == null && this.isDone && this.error == null)
				{
					this.bundle = new AssetBundle();
					this.bundle.name = Path.GetFileNameWithoutExtension(new Uri(this.url).AbsolutePath);
				}
				return this.bundle;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex)
		{
			if (this.bytes != null)
			{
				tex.LoadImage(this.bytes);
			}
		}

		/// <summary>
		/// Dispose does nothing in this stub, unlike Unity, where it aborts an unfinished request
		/// and frees the download.
		/// </summary>
		public void Dispose()
		{
		}

		/// <summary>
		/// The version is ignored and nothing is cached in this stub, so every call downloads
		/// again, unlike Unity, which keeps a cached copy for each URL and version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}
	}

	// The standard http_proxy setting, read at each request.
	class EnvironmentProxy : IWebProxy
	{
		public ICredentials Credentials { get; set; }

		public Uri GetProxy(Uri destination)
		{
			return new Uri(Environment.GetEnvironmentVariable("http_proxy"));
		}

		public bool IsBypassed(Uri host)
		{
			return string.IsNullOrEmpty(Environment.GetEnvironmentVariable("http_proxy"));
		}
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		readonly List<(string, byte[], string, string)> files = new List<(string, byte[], string, string)>();

		public void AddField(string fieldName, string value)
		{
			this.fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			this.files.Add((fieldName, contents, fileName, mimeType));
		}

		internal HttpContent Content()
		{
			if (this.files.Count == 0)
			{
				return new FormUrlEncodedContent(this.fields);
			}
			MultipartFormDataContent multipart = new MultipartFormDataContent();
			foreach (KeyValuePair<string, string> field in this.fields)
			{
				multipart.Add(new StringContent(field.Value), field.Key);
			}
			foreach ((string field, byte[] contents, string fileName, string mimeType) in this.files)
			{
				ByteArrayContent file = new ByteArrayContent(contents);
				file.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType);
				multipart.Add(file, field, fileName);
			}
			return multipart;
		}
	}
}
