// Small replacements for the outside scripts the game uses: PlayerPrefsX (bools and arrays over
// PlayerPrefs), MiniJSON.Json (over System.Text.Json), TextureScale, ScreenshotManager and
// RotatableGuiItem. Written from their callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using UnityEngine;

public static class PlayerPrefsX
{
	public static bool GetBool(string key) => PlayerPrefs.GetInt(key) == 1;
	public static void SetBool(string key, bool value) => PlayerPrefs.SetInt(key, value ? 1 : 0);

	/// <summary>Stored as "x,y,z;x,y,z"; a missing key gives an empty array.</summary>
	public static void SetVector3Array(string key, Vector3[] values) =>
		PlayerPrefs.SetString(key, string.Join(";", values.Select(v => string.Join(",", new[] { v.x, v.y, v.z }.Select(f => f.ToString("R", CultureInfo.InvariantCulture))))));
	/// <summary>
	/// Unlike the real PlayerPrefsX, which keeps arrays as Base64-encoded bytes, this stub stores
	/// them as plain comma and semicolon text.
	/// </summary>
	public static Vector3[] GetVector3Array(string key)
	{
		var s = PlayerPrefs.GetString(key);
		return s == "" ? new Vector3[0] : s.Split(';').Select(p => p.Split(',').Select(f => float.Parse(f, CultureInfo.InvariantCulture)).ToArray()).Select(f => new Vector3(f[0], f[1], f[2])).ToArray();
	}

	/// <summary>Stored as a JSON list of strings; a missing key gives an empty array.</summary>
	public static void SetStringArray(string key, string[] values) => PlayerPrefs.SetString(key, JsonSerializer.Serialize(values));
	public static string[] GetStringArray(string key)
	{
		var s = PlayerPrefs.GetString(key);
		return s == "" ? new string[0] : JsonSerializer.Deserialize<string[]>(s);
	}
}

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>Objects become Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, whole numbers long, others double.</summary>
		public static object Deserialize(string json)
		{
			try { using var doc = JsonDocument.Parse(json); return Convert(doc.RootElement); }
			catch (JsonException) { return null; }
		}

		static object Convert(JsonElement e) => e.ValueKind switch
		{
			JsonValueKind.Object => e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value)),
			JsonValueKind.Array => e.EnumerateArray().Select(Convert).ToList(),
			JsonValueKind.String => e.GetString(),
			JsonValueKind.Number => e.TryGetInt64(out var l) ? l : (object)e.GetDouble(),
			JsonValueKind.True => true,
			JsonValueKind.False => false,
			_ => null,
		};

		public static string Serialize(object obj)
		{
			using var ms = new MemoryStream();
			using (var w = new Utf8JsonWriter(ms)) Write(w, obj);
			return Encoding.UTF8.GetString(ms.ToArray());
		}

		static void Write(Utf8JsonWriter w, object o)
		{
			switch (o)
			{
				case null: w.WriteNullValue(); break;
				case string s: w.WriteStringValue(s); break;
				case bool b: w.WriteBooleanValue(b); break;
				case IDictionary d:
					w.WriteStartObject();
					foreach (DictionaryEntry p in d) { w.WritePropertyName(System.Convert.ToString(p.Key, CultureInfo.InvariantCulture)); Write(w, p.Value); }
					w.WriteEndObject();
					break;
				case IList l:
					w.WriteStartArray();
					foreach (var x in l) Write(w, x);
					w.WriteEndArray();
					break;
				case float f: w.WriteNumberValue(f); break;
				case double f: w.WriteNumberValue(f); break;
				case int or long or short or byte or uint or ulong: w.WriteNumberValue(System.Convert.ToInt64(o)); break;
				default: w.WriteStringValue(o.ToString()); break;
			}
		}
	}
}

public static class TextureScale
{
	/// <summary>Resizes the texture in place, sampling bilinearly.</summary>
	public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
	{
		var src = tex.GetPixels();
		int w = tex.width, h = tex.height;
		var dst = new Color[newWidth * newHeight];
		float rx = newWidth > 1 ? (w - 1f) / (newWidth - 1) : 0, ry = newHeight > 1 ? (h - 1f) / (newHeight - 1) : 0;
		for (int y = 0; y < newHeight; y++)
			for (int x = 0; x < newWidth; x++)
			{
				float fx = x * rx, fy = y * ry;
				int x0 = (int)fx, y0 = (int)fy, x1 = Math.Min(x0 + 1, w - 1), y1 = Math.Min(y0 + 1, h - 1);
				float tx = fx - x0, ty = fy - y0;
				Color Lerp(Color a, Color b, float t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
				dst[y * newWidth + x] = Lerp(Lerp(src[y0 * w + x0], src[y0 * w + x1], tx), Lerp(src[y1 * w + x0], src[y1 * w + x1], tx), ty);
			}
		tex.Resize(newWidth, newHeight);
		tex.SetPixels(dst);
		tex.Apply();
	}
}

public static class ScreenshotManager
{
	/// <summary>Writes the screen as a PNG into a folder named for the album under persistentDataPath.</summary>
	public static IEnumerator Save(string fileName, string albumName, bool callback)
	{
		yield return new WaitForEndOfFrame();
		var tex = new Texture2D(Screen.width, Screen.height);
		tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		var dir = Path.Combine(Application.persistentDataPath, albumName);
		Directory.CreateDirectory(dir);
		File.WriteAllBytes(Path.Combine(dir, fileName + ".png"), tex.EncodeToPNG());
	}
}

/// <summary>A spinner drawn over the GUI: its angle grows while it is enabled.</summary>
public class RotatableGuiItem : MonoBehaviour
{
	public float angle;
	public virtual void Update() => angle += 180 * Time.deltaTime;
}
