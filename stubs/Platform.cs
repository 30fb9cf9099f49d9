// Stand-in for the Unity engine's platform services: Time, Screen, Input, Application, Debug,
// PlayerPrefs (kept in a file under persistentDataPath) and WWW/WWWForm (real requests; the hosts
// that the game names go to the web stand-in on 127.0.0.1, nothing else leaves the machine).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum RuntimePlatform { Android, IPhonePlayer }

	public static class Time
	{
		/// <summary>Frames run in fixed steps of 1/30 s.</summary>
		public const float Step = 1f / 30f;
		internal static int frame;
		internal static double timeAsDouble => frame / 30.0;
		public static float time => (float)timeAsDouble;
		public static float deltaTime => Step;
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1600;
		public static int height { get; internal set; } = 900;
		public static void SetSize(int w, int h) { width = w; height = h; }
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}

	/// <summary>Input as the host sets it for each frame.</summary>
	public static class Input
	{
		static Vector3 mouse, lastMouse;
		static bool[] buttons = new bool[3], lastButtons = new bool[3];
		static Touch[] touchList = new Touch[0];
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();

		internal static void Reset()
		{
			mouse = lastMouse = Vector3.zero;
			buttons = new bool[3];
			lastButtons = new bool[3];
			touchList = new Touch[0];
			keys.Clear();
			lastKeys.Clear();
		}
		internal static void EndFrame()
		{
			lastButtons = (bool[])buttons.Clone();
			lastMouse = mouse;
			lastKeys.Clear();
			lastKeys.UnionWith(keys);
			keys.Clear();
		}

		public static void SetMouse(Vector3 position, int button, bool down)
		{
			mouse = position;
			if (button >= 0) buttons[button] = down;
		}
		/// <summary>Touches for the next frame; the mouse position follows the first.</summary>
		public static void SetTouches(Touch[] touches)
		{
			touchList = touches;
			if (touches.Length > 0) mouse = touches[0].position;
		}
		public static void SetKey(KeyCode key) => keys.Add(key);

		public static Vector3 mousePosition => mouse;
		public static bool GetMouseButton(int b) => buttons[b];
		public static bool GetMouseButtonDown(int b) => buttons[b] && !lastButtons[b];
		public static bool GetMouseButtonUp(int b) => !buttons[b] && lastButtons[b];
		/// <summary>
		/// Every button name other than Fire2 reads mouse button 0; Unity looks the name up in its
		/// input settings and throws for a name that is not defined there.
		/// </summary>
		public static bool GetButtonDown(string name) => GetMouseButtonDown(name == "Fire2" ? 1 : 0);
		public static bool GetButtonUp(string name) => GetMouseButtonUp(name == "Fire2" ? 1 : 0);
		/// <summary>
		/// Only the two mouse axes give non-zero values, computed as the pixel change since the
		/// last frame times 0.1; keyboard axes such as Horizontal always read 0 here.
		/// </summary>
		public static float GetAxis(string name) => name == "Mouse X" ? (mouse.x - lastMouse.x) * 0.1f : name == "Mouse Y" ? (mouse.y - lastMouse.y) * 0.1f : 0;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);
		public static int touchCount => touchList.Length;
		public static Touch[] touches => (Touch[])touchList.Clone();
		public static Touch GetTouch(int i) => touchList[i];
		/// <summary>
		/// Orientation comes from the screen's shape rather than from a device sensor as in Unity,
		/// so values other than LandscapeLeft and Portrait never occur.
		/// </summary>
		public static DeviceOrientation deviceOrientation => Screen.width >= Screen.height ? DeviceOrientation.LandscapeLeft : DeviceOrientation.Portrait;
	}

	public static class Application
	{
		public static string persistentDataPath { get; internal set; } = ".";
		/// <summary>
		/// Always Android, whatever machine this runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static string loadedLevelName => Host.loadedLevel;
		public static void LoadLevel(string name) => Host.RequestLoad(name);
		public static void OpenURL(string url) => Host.Out.WriteLine("OpenURL " + url);
		public static void Quit() { Host.Out.WriteLine("Quit"); Host.QuitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Out.WriteLine(message);
		public static void LogError(object message) => Host.Out.WriteLine("Error: " + message);
	}

	/// <summary>Kept in PlayerPrefs.json under persistentDataPath; Save writes the file.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		internal static void Load()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(FilePath)) return;
			foreach (var p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
			{
				var v = p.Value.EnumerateArray().ToArray();
				values[p.Name] = v[0].GetString() switch { "int" => v[1].GetInt32(), "float" => v[1].GetSingle(), _ => (object)v[1].GetString() };
			}
		}
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values.ToDictionary(p => p.Key, p => new object[] { p.Value is int ? "int" : p.Value is float ? "float" : "string", p.Value })));
		}
		public static IEnumerable<KeyValuePair<string, object>> All => values.OrderBy(p => p.Key, StringComparer.Ordinal);

		public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0;
		public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
	}

	public sealed class WWWForm
	{
		internal readonly MultipartFormDataContent content = new MultipartFormDataContent();
		public void AddField(string fieldName, string value) => content.Add(new StringContent(value), fieldName);
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			var part = new ByteArrayContent(contents);
			part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType);
			content.Add(part, fieldName, fileName);
		}
	}

	public sealed class WWW : IDisposable
	{
		/// <summary>Hosts sent to a port on 127.0.0.1; a request to any other host that is not loopback fails.</summary>
		public static readonly Dictionary<string, int> HostMap = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static readonly List<Task> pending = new List<Task>();
		volatile bool done;
		byte[] data = new byte[0];

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			var task = Task.Run(() => Fetch(url, form));
			lock (pending) pending.Add(task);
		}

		void Fetch(string url, WWWForm form)
		{
			try
			{
				if (url.StartsWith("file://")) { data = File.ReadAllBytes(url.Substring(7)); return; }
				var uri = new UriBuilder(url);
				if (HostMap.TryGetValue(uri.Host, out var port)) { uri.Scheme = "http"; uri.Host = "127.0.0.1"; uri.Port = port; }
				else if (uri.Host != "127.0.0.1" && uri.Host != "localhost") throw new HttpRequestException("Cannot resolve destination host");
				var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, uri.Uri) { Content = form?.content };
				using var response = client.Send(request);
				data = response.Content.ReadAsByteArrayAsync().Result;
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception ex) { error = (ex is AggregateException a ? a.InnerException : ex).Message; }
			finally { done = true; }
		}

		/// <summary>The host waits for requests under way before each frame, so a reply takes one frame.</summary>
		internal static void WaitForPending()
		{
			Task[] tasks;
			lock (pending) { tasks = pending.ToArray(); pending.Clear(); }
			Task.WaitAll(tasks, TimeSpan.FromSeconds(15));
		}

		public bool isDone => done;
		public string error { get; private set; }
		public byte[] bytes => data;
		public string text => Encoding.UTF8.GetString(data);
		public void LoadImageIntoTexture(Texture2D tex) => tex.LoadImage(data);
		/// <summary>
		/// Does nothing, so a request that is under way is not aborted, unlike Unity's Dispose.
		/// </summary>
		public void Dispose() { }
	}
}
