// Stand-in for the advert server: serves the files under ads/ for any host name, as an HTTP proxy on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs
{
	// HttpListener refuses proxy requests for other host names, so this is a minimal TcpListener server.
	public static class AdServer
	{
		static readonly object gate = new object();
		static int port;

		// Starts once; returns the port and points HttpClient.DefaultProxy at it.
		public static int Start()
		{
			lock (gate)
			{
				if (port == 0)
				{
					TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
					listener.Start();
					port = ((IPEndPoint)listener.LocalEndpoint).Port;
					Thread thread = new Thread(() => Accept(listener));
					thread.IsBackground = true;
					thread.Start();
				}
				HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
				return port;
			}
		}

		static void Accept(TcpListener listener)
		{
			while (true)
			{
				TcpClient client = listener.AcceptTcpClient();
				ThreadPool.QueueUserWorkItem(_ => Serve(client));
			}
		}

		static void Serve(TcpClient client)
		{
			try
			{
				using (client)
				using (NetworkStream stream = client.GetStream())
				{
					// Read the request line and headers (up to the blank line); a GET has no body.
					StringBuilder head = new StringBuilder();
					while (head.Length < 16384 && !(head.Length >= 4 && head.ToString(head.Length - 4, 4) == "\r\n\r\n"))
					{
						int b = stream.ReadByte();
						if (b < 0)
							return;
						head.Append((char)b);
					}
					string[] parts = head.ToString().Split("\r\n")[0].Split(' ');
					string file = parts.Length == 3 && parts[0] == "GET" ? Find(parts[1]) : null;
					byte[] body = file == null ? Encoding.ASCII.GetBytes("Not Found") : File.ReadAllBytes(file);
					string ext = Path.GetExtension(file ?? "");
					string type = file == null ? "text/plain" : ext == ".json" ? "application/json" : ext == ".png" ? "image/png" : "application/octet-stream";
					string header = "HTTP/1.1 " + (file == null ? "404 Not Found" : "200 OK") + "\r\nContent-Type: " + type
						+ "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
					stream.Write(Encoding.ASCII.GetBytes(header));
					stream.Write(body);
				}
			}
			catch (Exception)
			{
				// A dropped connection only ends that request.
			}
		}

		// The file for a request target (absolute-form proxy URI or origin-form path), query ignored; null if none.
		static string Find(string target)
		{
			Uri uri;
			if (!Uri.TryCreate(target, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
			{
				if (!target.StartsWith("/") || !Uri.TryCreate("http://host" + target, UriKind.Absolute, out uri))
					return null;
			}
			string root = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "ads"));
			string file = Path.GetFullPath(Path.Combine(root, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/')));
			if (!file.StartsWith(root + Path.DirectorySeparatorChar) || !File.Exists(file))
				return null;
			return file;
		}
	}
}
