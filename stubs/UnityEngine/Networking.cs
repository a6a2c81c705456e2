// Stand-in for the Unity engine's web access (WWW, WWWForm, UnityWebRequest). It answers from this machine only:
// file:// URLs, files under Server/web/<host>/<path>, and the services Server/web/services.json names (the clock,
// an image upload store). Nothing goes to the internet.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine
{
	static class LocalWeb
	{
		internal static byte[] Fetch(string url, string method, byte[] body, out string error)
		{
			error = null;
			try
			{
				Uri uri = new Uri(url);
				if (uri.IsFile)
					return File.ReadAllBytes(uri.LocalPath);
				string root = Path.Combine(Engine.ServerContentPath, "web");
				string route = uri.Host + uri.AbsolutePath.TrimEnd('/');
				string servicesFile = Path.Combine(root, "services.json");
				if (File.Exists(servicesFile))
				{
					var services = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(servicesFile));
					if (services.TryGetValue(route, out string service))
						return Serve(service, body);
				}
				string path = Path.Combine(root, uri.Host, Uri.UnescapeDataString(uri.AbsolutePath.TrimStart('/')));
				if (Directory.Exists(path))
					path = Path.Combine(path, "index.html");
				if (File.Exists(path))
					return File.ReadAllBytes(path);
				error = "404 Not Found";
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			return new byte[0];
		}

		static byte[] Serve(string service, byte[] body)
		{
			switch (service)
			{
				case "clock":
					return Encoding.UTF8.GetBytes(DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture));
				case "upload":
					string image = WWWForm.Field(body, "image");
					string dir = Path.Combine(Engine.ServerStatePath, "uploads");
					Directory.CreateDirectory(dir);
					string file = Path.Combine(dir, Guid.NewGuid().ToString("N") + ".png");
					File.WriteAllBytes(file, Convert.FromBase64String(image ?? string.Empty));
					return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { data = new { link = new Uri(file).AbsoluteUri }, success = true, status = 200 }));
				default:
					throw new InvalidOperationException("Unknown service " + service);
			}
		}
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		readonly Dictionary<string, byte[]> m_Binary = new Dictionary<string, byte[]>();
		/// <summary>
		/// These headers stay empty here, while Unity's WWWForm.headers carries the form's
		/// Content-Type.
		/// </summary>
		public Dictionary<string, string> headers { get; } = new Dictionary<string, string>();

		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddBinaryData(string fieldName, byte[] contents) { m_Binary[fieldName] = contents; }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents); }
		/// <summary>
		/// Binary fields are base64-encoded into the same URL-encoded text as the others, and the
		/// file name is dropped. Unity sends a form with binary data as multipart/form-data.
		/// </summary>
		public byte[] data
		{
			get
			{
				IEnumerable<string> parts = m_Fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? string.Empty))
					.Concat(m_Binary.Select(b => Uri.EscapeDataString(b.Key) + "=" + Uri.EscapeDataString(Convert.ToBase64String(b.Value))));
				return Encoding.UTF8.GetBytes(string.Join("&", parts));
			}
		}

		internal static string Field(byte[] body, string name)
		{
			if (body == null)
				return null;
			foreach (string pair in Encoding.UTF8.GetString(body).Split('&'))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0 && Uri.UnescapeDataString(pair.Substring(0, eq)) == name)
					return Uri.UnescapeDataString(pair.Substring(eq + 1));
			}
			return null;
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly byte[] m_Bytes;
		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.LoadImage(m_Bytes);
				return t;
			}
		}
		public override bool keepWaiting { get { return false; } }

		public WWW(string url) : this(url, null, "GET") { }
		/// <summary>
		/// The fetch finishes inside the constructor, so isDone is always true. Unity's WWW
		/// downloads in the background.
		/// </summary>
		WWW(string url, byte[] body, string method)
		{
			this.url = url;
			string err;
			m_Bytes = LocalWeb.Fetch(url, method, body, out err);
			error = err;
		}

		public void Dispose() { }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
	}
}

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		internal byte[] m_Data = new byte[0];
		public string text { get { return Encoding.UTF8.GetString(m_Data); } }
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }
	}

	public class UnityWebRequest : IDisposable
	{
		readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
		byte[] m_Body;
		public string url { get; set; }
		public string method { get; set; }
		public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
		public string error { get; private set; }
		public bool isDone { get; private set; }
		public bool isError { get { return error != null; } }
		public long responseCode { get; private set; }

		public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri, method = "GET" }; }
		public static UnityWebRequest Post(string uri, WWWForm formData) { return new UnityWebRequest { url = uri, method = "POST", m_Body = formData.data }; }

		public void SetRequestHeader(string name, string value) { m_Headers[name] = value; }

		public UnityWebRequestAsyncOperation Send() { return SendWebRequest(); }
		/// <summary>
		/// This answers at once from local files and services. Headers from SetRequestHeader are
		/// kept but never used, and any error other than a 404 gives response code 0. Unity sends a
		/// real HTTP request and reports its actual status.
		/// </summary>
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			string err;
			downloadHandler.m_Data = LocalWeb.Fetch(url, method, m_Body, out err);
			error = err;
			responseCode = err == null ? 200 : err.StartsWith("404") ? 404 : 0;
			isDone = true;
			return new UnityWebRequestAsyncOperation { webRequest = this, isDone = true };
		}
		public void Dispose() { }
	}
}
