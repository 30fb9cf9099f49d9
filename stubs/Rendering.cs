// Stand-in for the Unity engine's cameras, renderers, colliders, physics raycasts, GUITexture,
// textures (pixels, PNG/JPG through StbImageSharp and StbImageWriteSharp), sprites, meshes,
// Resources.Load (files under Resources/ beside the binaries), Animator, audio and particles.
// Nothing is drawn: the screen is the background colour of the enabled camera of lowest depth.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// The projection is always orthographic, whatever the orthographic field holds. Unity projects
	/// in perspective when that field is false. ScreenToWorldPoint and ScreenPointToRay below do
	/// the same, so every ray runs along the camera's forward axis.
	/// </summary>
	public enum TextureFormat { RGB24, RGBA32 }

	public sealed class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5, depth, nearClipPlane = 0.3f, farClipPlane = 1000;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 1);
		public RenderTexture targetTexture;

		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
		public float aspect => (float)Screen.width / Screen.height;
		/// <summary>
		/// These give the whole screen and ignore the camera's viewport rect, which Unity takes
		/// into account.
		/// </summary>
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(l.x / (2 * orthographicSize * aspect) + 0.5f, l.y / (2 * orthographicSize) + 0.5f, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			var l = new Vector3((s.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect, (s.y / Screen.height - 0.5f) * 2 * orthographicSize, s.z);
			return transform.position + transform.rotation * l;
		}
		public Ray ScreenPointToRay(Vector3 s) => new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, nearClipPlane)), transform.forward);
	}

	public sealed class RenderTexture : Object
	{
		public static RenderTexture active;
	}

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public Material material;
		public int sortingLayerID, sortingOrder;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);

		/// <summary>World bounds of a local box centred on the object.</summary>
		protected Bounds Box(Vector3 size)
		{
			Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
			for (int i = 0; i < 8; i++)
			{
				var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
				var p = transform.TransformPoint(Vector3.Scale(corner, size));
				min = Vector3.Min(min, p);
				max = Vector3.Max(max, p);
			}
			return new Bounds((min + max) * 0.5f, max - min);
		}
	}

	/// <summary>Draws the object's mesh, the unit cube.</summary>
	public sealed class MeshRenderer : Renderer
	{
		/// <summary>
		/// The bounds come from a unit cube whatever mesh the object holds. Unity takes them from
		/// the mesh.
		/// </summary>
		public override Bounds bounds => Box(Vector3.one);
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public override Bounds bounds => sprite == null ? base.bounds : Box(new Vector3(sprite.rect.width / sprite.pixelsPerUnit, sprite.rect.height / sprite.pixelsPerUnit, 0));
	}

	public sealed class Mesh : Object
	{
		Vector3[] vertexArray = new Vector3[0];
		Vector2[] uvArray = new Vector2[0], uv2Array = new Vector2[0];
		public Vector3[] vertices { get => (Vector3[])vertexArray.Clone(); set => vertexArray = (Vector3[])value.Clone(); }
		public Vector2[] uv { get => (Vector2[])uvArray.Clone(); set => uvArray = (Vector2[])value.Clone(); }
		public Vector2[] uv2 { get => (Vector2[])uv2Array.Clone(); set => uv2Array = (Vector2[])value.Clone(); }
		internal Mesh Copy() => new Mesh { name = name, vertexArray = vertexArray, uvArray = uvArray, uv2Array = uv2Array };
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;
		Mesh own;
		/// <summary>Each object gets its own copy of the shared mesh on first use.</summary>
		public Mesh mesh
		{
			get
			{
				if (own == null && sharedMesh != null) own = sharedMesh.Copy();
				return own;
			}
		}
	}

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		/// <summary>
		/// Raycast fills this with a face code from Faces. Unity gives -1 here for any collider
		/// that is not a MeshCollider.
		/// </summary>
		public int triangleIndex;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.PositiveInfinity);

		/// <summary>Nearest enabled BoxCollider on an active object, layer 2 ignored; triangleIndex tells the face.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			bool found = false;
			foreach (var g in Host.Live().Where(g => g.layer != 2).ToList())
				foreach (var box in g.components.OfType<BoxCollider>())
					if (box.enabled && Intersect(ray, box, out var d, out var face) && d <= maxDistance && (!found || d < hit.distance))
					{
						found = true;
						hit = new RaycastHit { collider = box, distance = d, point = ray.GetPoint(d), triangleIndex = face };
					}
			return found;
		}

		static readonly int[,] Faces = { { 8, 10 }, { 6, 2 }, { 4, 0 } };

		static bool Intersect(Ray ray, BoxCollider box, out float distance, out int face)
		{
			var t = box.transform;
			var scale = t.lossyScale;
			var centre = t.TransformPoint(box.center);
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			distance = 0;
			face = 0;
			for (int i = 0; i < 3; i++)
			{
				var axis = t.rotation * (i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward);
				float half = Math.Abs((i == 0 ? box.size.x * scale.x : i == 1 ? box.size.y * scale.y : box.size.z * scale.z) / 2);
				float e = Vector3.Dot(axis, centre - ray.origin), f = Vector3.Dot(axis, ray.direction);
				if (Math.Abs(f) < 1e-9f)
				{
					if (Math.Abs(e) > half) return false;
					continue;
				}
				float t1 = (e - half) / f, t2 = (e + half) / f;
				if (t1 > t2) (t1, t2) = (t2, t1);
				if (t1 > tMin) { tMin = t1; face = Faces[i, f > 0 ? 0 : 1]; }
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax) return false;
			}
			distance = tMin;
			return tMin >= 0;
		}
	}

	/// <summary>Placed in viewport units by its transform's position and scale.</summary>
	public sealed class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		public Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = transform.lossyScale;
			float w = s.x * Screen.width, h = s.y * Screen.height;
			return new Rect(p.x * Screen.width - w / 2 + pixelInset.x, p.y * Screen.height - h / 2 + pixelInset.y, w + pixelInset.width, h + pixelInset.height);
		}
		public bool HitTest(Vector3 screenPosition) => GetScreenRect().Contains(screenPosition);
	}

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	/// <summary>Pixels bottom row first, as in Unity; allocated on first use.</summary>
	public sealed class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { this.width = Math.Max(1, width); this.height = Math.Max(1, height); }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		Color[] Pixels => pixels ??= Enumerable.Repeat(new Color(0.8f, 0.8f, 0.8f, 1), width * height).ToArray();
		public Color[] GetPixels() => (Color[])Pixels.Clone();
		public Color[] GetPixels(int x, int y, int w, int h)
		{
			var result = new Color[w * h];
			for (int j = 0; j < h; j++)
				for (int i = 0; i < w; i++)
					result[j * w + i] = Pixels[Math.Clamp(y + j, 0, height - 1) * width + Math.Clamp(x + i, 0, width - 1)];
			return result;
		}
		/// <summary>
		/// An array of the wrong length is dropped silently and the pixels stay as they were. Unity
		/// reports an error instead.
		/// </summary>
		public void SetPixels(Color[] colors) { if (colors.Length == width * height) pixels = (Color[])colors.Clone(); }
		public bool Resize(int w, int h) { width = w; height = h; pixels = null; return true; }
		/// <summary>
		/// This does nothing, so pixels live only in memory. Unity uploads them to the GPU here.
		/// </summary>
		public void Apply() { }

		/// <summary>
		/// No rendered image is read. Every pixel inside the source size becomes one flat colour,
		/// and the source position is ignored. Unity reads the active render target.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			var cam = Host.Live().Select(g => g.GetComponent<Camera>()).Where(c => c != null && c.enabled).OrderBy(c => c.depth).FirstOrDefault();
			var screen = cam == null ? new Color(0, 0, 0, 1) : cam.backgroundColor;
			for (int j = 0; j < (int)source.height; j++)
				for (int i = 0; i < (int)source.width; i++)
					if (destX + i < width && destY + j < height) Pixels[(destY + j) * width + destX + i] = screen;
		}

		byte[] Rgba(bool flip)
		{
			var bytes = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					var c = Pixels[(flip ? height - 1 - y : y) * width + x];
					int k = (y * width + x) * 4;
					bytes[k] = B(c.r); bytes[k + 1] = B(c.g); bytes[k + 2] = B(c.b); bytes[k + 3] = B(c.a);
				}
			return bytes;
		}
		static byte B(float f) => (byte)Math.Round(Math.Clamp(f, 0, 1) * 255);

		public byte[] EncodeToPNG()
		{
			using var ms = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(Rgba(true), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
			return ms.ToArray();
		}
		public byte[] EncodeToJPG(int quality = 75)
		{
			using var ms = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WriteJpg(Rgba(true), width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms, quality);
			return ms.ToArray();
		}
		/// <summary>Takes the size and pixels of a PNG or JPG; false, and unchanged, when the bytes are no image.</summary>
		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult img;
			try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			width = img.Width;
			height = img.Height;
			pixels = new Color[width * height];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					int k = ((height - 1 - y) * width + x) * 4;
					pixels[y * width + x] = new Color(img.Data[k] / 255f, img.Data[k + 1] / 255f, img.Data[k + 2] / 255f, img.Data[k + 3] / 255f);
				}
			return true;
		}
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public float pixelsPerUnit { get; private set; } = 100;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) =>
			new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture?.name ?? "" };
	}

	public sealed class Material : Object { }

	public sealed class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public static class Resources
	{
		/// <summary>Reads Resources/&lt;path&gt;.* beside the binaries; null where there is no such file.</summary>
		public static Object Load(string path, Type type)
		{
			var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			var file = Directory.Exists(Path.GetDirectoryName(full)) ? Directory.GetFiles(Path.GetDirectoryName(full), Path.GetFileName(full) + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			var name = Path.GetFileName(path);
			if (type == typeof(Material)) return new Material { name = name };
			if (type == typeof(TextAsset)) return new TextAsset(File.ReadAllText(file)) { name = name };
			// Any type other than Material or TextAsset yields a Texture2D, or a Sprite over it,
			// even when the file is no image. Unity returns null for an asset of the wrong type.
			var tex = new Texture2D(1, 1) { name = name };
			tex.LoadImage(File.ReadAllBytes(file));
			return type == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
		}
		public static void UnloadUnusedAssets() { }
	}

	/// <summary>Keeps its parameters; triggers stay set once fired.</summary>
	public sealed class Animator : Behaviour
	{
		public readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
		public void SetTrigger(string name) => parameters[name] = true;
		public void SetBool(string name, bool value) => parameters[name] = value;
		public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v;
	}

	public sealed class AudioClip : Object { }

	public sealed class AudioSource : Behaviour
	{
		/// <summary>Sounds are not played; the count of calls is kept.</summary>
		public static int played;
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => played++;
	}

	public sealed class ParticleSystem : Component
	{
		public int playCount;
		public void Play() => playCount++;
	}
}
