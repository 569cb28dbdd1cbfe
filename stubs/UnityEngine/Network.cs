// Stand-in for the Unity engine: WWW (real fetch in the background), WWWForm and Ping (real ICMP echo).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		byte[] data = new byte[0];
		public string error { get; private set; }
		public bool isDone => done;
		public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(data); return t; } }

		public WWW(string url)
		{
			if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				try { data = File.ReadAllBytes(new Uri(url).LocalPath); }
				catch (Exception e) { error = e.Message; }
				done = true;
				return;
			}
			Task.Run(async () =>
			{
				try
				{
					using (var r = await client.GetAsync(url))
					{
						data = await r.Content.ReadAsByteArrayAsync();
						if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
				catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
				done = true;
			});
		}
		public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(data);
		/// <summary>
		/// Unlike Unity, where Dispose stops a download still in progress, this only drops the
		/// bytes. A fetch still running will later set data and done when it finishes.
		/// </summary>
		public void Dispose() => data = new byte[0];
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		readonly List<Tuple<string, byte[], string, string>> files = new List<Tuple<string, byte[], string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
			=> files.Add(Tuple.Create(fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
		internal HttpContent Content()
		{
			if (files.Count == 0) return new FormUrlEncodedContent(fields);
			var m = new MultipartFormDataContent();
			foreach (var f in fields) m.Add(new StringContent(f.Value), f.Key);
			foreach (var f in files)
			{
				var c = new ByteArrayContent(f.Item2);
				c.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(f.Item4);
				m.Add(c, f.Item1, f.Item3);
			}
			return m;
		}
	}

	public sealed class Ping
	{
		volatile bool done;
		readonly Task task;
		// Done only when an answer comes; frames run faster than real time here, so each look waits up to a frame for it.
		public bool isDone { get { if (!done) task.Wait(TimeSpan.FromSeconds(EngineHost.FrameTime)); return done; } }
		public Ping(string address)
		{
			task = Task.Run(async () =>
			{
				try
				{
					using (var p = new System.Net.NetworkInformation.Ping())
					{
						var r = await p.SendPingAsync(address, 5000);
						if (r.Status == System.Net.NetworkInformation.IPStatus.Success) done = true;
					}
				}
				catch (Exception) { }
			});
		}
	}
}
