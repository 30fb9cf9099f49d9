// Stand-in for the game's own web server (link list, banners, player names, scene upload and the
// shared scenes). It is not the real server: a plain HttpListener on 127.0.0.1 that answers each
// request the game makes from what it holds, and keeps uploads in memory for the run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class WebStandIn : IDisposable
{
	/// <summary>The app name that the game's scripts look for in the link list.</summary>
	public const string AppName = "Blox 3D Junior";

	readonly HttpListener listener = new HttpListener();
	readonly List<(string file, string player, string json, byte[] image)> scenes = new List<(string, string, string, byte[])>();
	readonly byte[] bannerImage;
	int players, files;

	public int Port { get; }
	public string Address => "http://127.0.0.1:" + Port;

	public WebStandIn()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		var tex = new UnityEngine.Texture2D(200, 100);
		bannerImage = tex.EncodeToPNG();
		listener.Prefixes.Add(Address + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext ctx;
			try { ctx = listener.GetContext(); }
			catch (Exception) { return; }
			try { Answer(ctx); }
			catch (Exception ex) { Reply(ctx, 500, Encoding.UTF8.GetBytes(ex.Message)); }
		}
	}

	void Answer(HttpListenerContext ctx)
	{
		var path = ctx.Request.Url.AbsolutePath;
		int.TryParse(ctx.Request.QueryString["rowNum"], out var row);
		lock (scenes)
		{
			switch (path)
			{
				case "/appLinksToConnectTo": Text(ctx, AppName + "," + Address + "\n"); return;
				case "/Banner/bannerList.txt":
					Text(ctx, AppName + "," + Address + "/Banner/landscape.png,https://example.org/landscape,Android,Landscape\n" +
						AppName + "," + Address + "/Banner/portrait.png,https://example.org/portrait,Android,Portrait\n");
					return;
				case "/Banner/landscape.png":
				case "/Banner/portrait.png": Reply(ctx, 200, bannerImage); return;
				case "/BloxPhp/checkAddress.php": Text(ctx, "Player" + ++players); return;
				case "/BloxPhp/fileNameGen.php": Text(ctx, "scene" + (++files).ToString("D3")); return;
				case "/BloxPhp/SceneUpload.php": Upload(ctx); return;
				case "/BloxPhp/SceneCountRetrieve.php":
				case "/BloxPhp/SceneCountRatedRetrieve.php": Text(ctx, scenes.Count.ToString()); return;
				case "/BloxPhp/SlotDataRetrive.php":
				case "/BloxPhp/SlotRatedDataRetrive.php":
					if (row < 1 || row > scenes.Count) break;
					var s = scenes[row - 1];
					Text(ctx, s.json + "#" + Address + "/Scenes/" + s.file + ".jpg#" + s.player);
					return;
			}
			var image = scenes.FirstOrDefault(s => path == "/Scenes/" + s.file + ".jpg").image;
			if (image != null) { Reply(ctx, 200, image); return; }
		}
		Reply(ctx, 404, Encoding.UTF8.GetBytes("Not Found"));
	}

	void Upload(HttpListenerContext ctx)
	{
		var type = ctx.Request.ContentType ?? "";
		var boundary = "--" + type.Substring(type.IndexOf("boundary=", StringComparison.Ordinal) + 9).Trim('"');
		using var ms = new MemoryStream();
		ctx.Request.InputStream.CopyTo(ms);
		var parts = Multipart(ms.ToArray(), boundary);
		var file = Path.GetFileNameWithoutExtension(parts["file"].fileName);
		scenes.Add((file, Encoding.UTF8.GetString(parts["playerName"].data), Encoding.UTF8.GetString(parts["file"].data), parts["imgFile"].data));
		Text(ctx, "OK");
	}

	/// <summary>The parts of a multipart/form-data body by field name.</summary>
	static Dictionary<string, (string fileName, byte[] data)> Multipart(byte[] body, string boundary)
	{
		var result = new Dictionary<string, (string, byte[])>();
		var marker = Encoding.ASCII.GetBytes(boundary);
		int start = IndexOf(body, marker, 0);
		while (start >= 0)
		{
			int headStart = start + marker.Length + 2, next = IndexOf(body, marker, headStart);
			if (next < 0) break;
			int headEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), headStart);
			var head = Encoding.UTF8.GetString(body, headStart, headEnd - headStart);
			string Attr(string key)
			{
				int i = head.IndexOf(key + "=", StringComparison.Ordinal);
				return i < 0 ? "" : head.Substring(i + key.Length + 1).Split(';', '\r')[0].Trim().Trim('"');
			}
			var data = body.Skip(headEnd + 4).Take(next - 2 - (headEnd + 4)).ToArray();
			result[Attr("name")] = (Attr("filename"), data);
			start = next;
		}
		return result;
	}

	static int IndexOf(byte[] data, byte[] pattern, int from)
	{
		for (int i = from; i <= data.Length - pattern.Length; i++)
		{
			int j = 0;
			while (j < pattern.Length && data[i + j] == pattern[j]) j++;
			if (j == pattern.Length) return i;
		}
		return -1;
	}

	static void Text(HttpListenerContext ctx, string text) => Reply(ctx, 200, Encoding.UTF8.GetBytes(text));

	static void Reply(HttpListenerContext ctx, int status, byte[] body)
	{
		ctx.Response.StatusCode = status;
		ctx.Response.ContentLength64 = body.Length;
		ctx.Response.OutputStream.Write(body, 0, body.Length);
		ctx.Response.Close();
	}

	public void Dispose() => listener.Close();
}
