// Stand-in for the Unity engine (UnityEngine): WWW downloads through HttpClient.
using System;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	// The GET is done at once (deterministic); isDone turns true on a later frame than the one it was made in.
	public sealed class WWW : IDisposable
	{
		static HttpClient client;
		readonly int frame;

		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public string text => Encoding.UTF8.GetString(bytes);
		public bool isDone => Time.frameCount > frame;
		public float progress => isDone ? 1 : 0;

		public WWW(string url)
		{
			frame = Time.frameCount;
			try
			{
				// Made on first use so HttpClient.DefaultProxy set by the host applies.
				client ??= new HttpClient();
				using (HttpResponseMessage r = client.GetAsync(url).GetAwaiter().GetResult())
				{
					bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!r.IsSuccessStatusCode)
					{
						error = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				bytes = new byte[0];
				error = e.Message;
			}
		}

		// A new texture sized from the PNG header; null when the data is no PNG.
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(0, 0);
				return t.LoadImage(bytes) ? t : null;
			}
		}

		public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(bytes);

		public void Dispose()
		{
		}
	}
}
