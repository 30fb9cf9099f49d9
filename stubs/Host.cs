// Stand-in for the Unity engine's player loop: scene loading, Awake/Start/Update/LateUpdate/
// OnPostRender, mouse events through raycasts, coroutines, Invoke, deferred Destroy and
// Instantiate. The player (the host program) registers the scene builders and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static TextWriter Out = Console.Out;
		/// <summary>Scene builders by name; a builder creates the scene's objects and prefabs.</summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		public static bool QuitRequested;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
		internal static bool building, suspendAwake;
		internal static string loadedLevel = "", pendingLevel;
		static int serial;
		static GameObject mouseTarget;

		internal static int NextSerial() => ++serial;

		/// <summary>Forgets everything, as a new process would.</summary>
		public static void Reset(string dataPath, int width, int height, TextWriter output)
		{
			Out = output;
			objects = new List<GameObject>();
			pendingDestroy = new List<Object>();
			coroutines = new List<Coroutine>();
			invokes = new List<(MonoBehaviour, string, double)>();
			loadedLevel = "";
			pendingLevel = null;
			QuitRequested = false;
			mouseTarget = null;
			Time.frame = 0;
			Screen.width = width;
			Screen.height = height;
			Input.Reset();
			// Random is seeded with 1 on every start, so runs repeat exactly; Unity seeds it
			// differently on each launch.
			Random.rng = new System.Random(1);
			AudioSource.played = 0;
			Application.persistentDataPath = dataPath;
			PlayerPrefs.Load();
		}

		/// <summary>Takes an object built by a scene builder out of the scene: a prefab for scripts to instantiate.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (var t in Descendants(go))
			{
				t.prefab = true;
				objects.Remove(t);
			}
			return go;
		}

		/// <summary>The scene's active objects in creation order.</summary>
		public static IEnumerable<GameObject> LiveObjects() => Live();
		/// <summary>The scene's objects, inactive ones too, in creation order.</summary>
		public static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed);
		internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && g.activeInHierarchy);

		static List<GameObject> Descendants(GameObject go)
		{
			var list = new List<GameObject> { go };
			for (int i = 0; i < list.Count; i++) list.AddRange(list[i].transform.children.Select(c => c.gameObject));
			return list;
		}

		internal static void RequestLoad(string name) => pendingLevel = name;

		static void LoadLevel(string requested)
		{
			var key = Scenes.Keys.FirstOrDefault(k => string.Equals(k, requested, StringComparison.OrdinalIgnoreCase));
			if (key == null) { Debug.LogError("Level '" + requested + "' couldn't be loaded"); return; }
			// Objects unloaded by a level load are only marked destroyed, and their scripts get no
			// OnDisable or OnDestroy, which Unity calls.
			foreach (var g in objects.ToList())
				if (!KeptOnLoad(g)) Kill(g);
			objects.RemoveAll(g => g.destroyed);
			loadedLevel = key;
			building = true;
			try { Scenes[key](); }
			finally { building = false; }
			foreach (var g in objects.ToList())
				if (g.activeInHierarchy) foreach (var c in g.components.ToList()) Awake(c);
		}

		static bool KeptOnLoad(GameObject g)
		{
			for (var t = g.transform; t != null; t = t.parent) if (t.gameObject.keepOnLoad) return true;
			return false;
		}

		static void Kill(GameObject g)
		{
			g.destroyed = true;
			foreach (var c in g.components) c.destroyed = true;
			foreach (var child in g.transform.children.ToList()) Kill(child.gameObject);
		}

		internal static void Awake(Component c)
		{
			if (building || c.awoken || !(c is MonoBehaviour mb)) return;
			c.awoken = true;
			Call(mb, "Awake", Array.Empty<object>(), false);
		}

		internal static void AwakeHierarchy(GameObject go)
		{
			if (building || go.prefab) return;
			foreach (var g in Descendants(go))
				if (g.activeInHierarchy) foreach (var c in g.components.ToList()) Awake(c);
		}

		internal static GameObject Clone(GameObject original, Vector3? position, Quaternion? rotation)
		{
			var map = new Dictionary<Object, Object>();
			suspendAwake = true;
			GameObject copy;
			try
			{
				copy = CloneTree(original, null, map);
				foreach (var pair in map.ToList())
					if (pair.Key is Component src) CopyFields(src, (Component)pair.Value, map);
			}
			finally { suspendAwake = false; }
			copy.name = original.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			if (copy.activeInHierarchy) AwakeHierarchy(copy);
			return copy;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes) { tag = src.tag, layer = src.layer };
			copy.active = src.active;
			map[src] = copy;
			map[src.transform] = copy.transform;
			foreach (var c in src.components.Skip(1)) map[c] = copy.AddComponent(c.GetType());
			copy.transform.SetParent(parent, false);
			foreach (var child in src.transform.children.ToList()) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (var t = src.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Any public or SerializeField field is copied, and a Dictionary by the same
					// reference. Unity copies only fields of types it can serialize, so a clone
					// there would not share the original's dictionary.
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsInitOnly || f.IsNotSerialized) continue;
					var v = f.GetValue(src);
					if (v is Array a) v = a.Clone();
					else if (v is IList l && !(v is Object)) v = Activator.CreateInstance(v.GetType(), l);
					if (v is Object o && !ReferenceEquals(o, null) && map.TryGetValue(o, out var mapped)) v = mapped;
					f.SetValue(dst, v);
				}
		}

		// ---- messages and coroutines ----

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			return methods[(type, name)] = m;
		}

		/// <summary>What a UI event wired to one script does: calls that script's method.</summary>
		public static void Send(MonoBehaviour mb, string methodName, object value) => Call(mb, methodName, value == null ? Array.Empty<object>() : new[] { value }, true);

		/// <summary>Calls a script method by name; an exception is logged, as Unity does, and the frame goes on.</summary>
		internal static object Call(MonoBehaviour mb, string name, object[] args, bool startIfCoroutine)
		{
			var m = Find(mb.GetType(), name);
			if (m == null) return null;
			try
			{
				var ps = m.GetParameters();
				var actual = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray();
				var result = m.Invoke(mb, actual);
				if (startIfCoroutine && result is IEnumerator e) StartCoroutine(mb, e, name);
				return result;
			}
			catch (TargetInvocationException ex) { LogException(ex.InnerException); }
			catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is InvalidCastException) { LogException(ex); }
			return null;
		}

		static object Convert(object v, Type t) => v == null || t.IsInstanceOfType(v) ? v : System.Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);

		internal static void LogException(Exception ex) => Debug.LogError(ex.GetType().Name + ": " + ex.Message + " " + ex.StackTrace?.Split('\n').FirstOrDefault(l => l.Contains(" in ") || l.Contains("at "))?.Trim());

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, methodName = name, routine = routine };
			c.stack.Push(routine);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				var top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { LogException(ex); c.done = true; return; }
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.wait = y;
				c.resumeAt = y is WaitForSeconds w ? Time.timeAsDouble + w.seconds : Time.frame;
				return;
			}
		}

		static bool Ready(Coroutine c) => c.wait switch
		{
			WaitForSeconds _ => Time.timeAsDouble >= c.resumeAt - 1e-6,
			WaitForEndOfFrame _ => false,
			Coroutine other => other.done,
			WWW www => www.isDone,
			_ => Time.frame > c.resumeAt,
		};

		internal static void StopCoroutines(Func<Coroutine, bool> which)
		{
			foreach (var c in coroutines.Where(which).ToList()) c.done = true;
		}

		internal static void StopCoroutinesUnder(GameObject go)
		{
			var set = new HashSet<GameObject>(Descendants(go));
			StopCoroutines(c => set.Contains(c.owner.gameObject));
		}

		static bool Alive(MonoBehaviour mb) => !mb.destroyed && !mb.gameObject.destroyed && mb.gameObject.activeInHierarchy && !mb.gameObject.prefab;

		// ---- the frame ----

		/// <summary>Runs one frame in Unity's order.</summary>
		public static void Frame()
		{
			WWW.WaitForPending();
			if (pendingLevel != null)
			{
				var level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
			Time.frame++;
			// The frame calls no FixedUpdate or OnGUI, which Unity also runs.
			ForEachBehaviour(mb => { if (!mb.started) { mb.started = true; var r = Call(mb, "Start", Array.Empty<object>(), false); if (r is IEnumerator e) StartCoroutine(mb, e, "Start"); } });
			MouseEvents();
			ForEachBehaviour(mb => { if (mb.started) Call(mb, "Update", Array.Empty<object>(), false); });
			foreach (var c in coroutines.ToList())
			{
				if (c.done) continue;
				if (!Alive(c.owner)) { c.done = true; continue; }
				if (Ready(c)) Step(c);
			}
			foreach (var inv in invokes.Where(i => i.at <= Time.timeAsDouble + 1e-6).ToList())
			{
				invokes.Remove(inv);
				if (!inv.owner.destroyed && !inv.owner.gameObject.destroyed) Call(inv.owner, inv.method, Array.Empty<object>(), false);
			}
			ForEachBehaviour(mb => { if (mb.started) Call(mb, "LateUpdate", Array.Empty<object>(), false); });
			foreach (var g in Live().Where(g => g.GetComponent<Camera>() is Camera cam && cam.enabled).ToList())
				foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) Call(mb, "OnPostRender", Array.Empty<object>(), false);
			foreach (var c in coroutines.Where(c => !c.done && c.wait is WaitForEndOfFrame).ToList())
				if (Alive(c.owner)) Step(c); else c.done = true;
			coroutines.RemoveAll(c => c.done);
			Input.EndFrame();
			DestroyPending();
		}

		static void ForEachBehaviour(Action<MonoBehaviour> act)
		{
			foreach (var g in objects.ToList())
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
					if (!mb.destroyed && mb.enabled && g.activeInHierarchy) act(mb);
			}
		}

		/// <summary>
		/// Only OnMouseDown and OnMouseUp are sent, and only for button 0. Unity also sends
		/// OnMouseUpAsButton, OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseDrag.
		/// </summary>
		static void MouseEvents()
		{
			if (Input.GetMouseButtonDown(0))
			{
				mouseTarget = null;
				var cam = Camera.main;
				if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out var hit))
				{
					mouseTarget = hit.collider.gameObject;
					SendMouse(mouseTarget, "OnMouseDown");
				}
			}
			if (Input.GetMouseButtonUp(0) && mouseTarget != null)
			{
				SendMouse(mouseTarget, "OnMouseUp");
				mouseTarget = null;
			}
		}

		static void SendMouse(GameObject go, string message)
		{
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
				if (mb.enabled) Call(mb, message, Array.Empty<object>(), false);
		}

		static void DestroyPending()
		{
			var list = pendingDestroy;
			pendingDestroy = new List<Object>();
			foreach (var o in list)
			{
				if (o.destroyed) continue;
				if (o is GameObject g)
				{
					g.transform.parent?.children.Remove(g.transform);
					Kill(g);
				}
				else if (o is Component c && !(c is Transform))
				{
					c.gameObject.components.Remove(c);
					c.destroyed = true;
				}
				else o.destroyed = true;
			}
			objects.RemoveAll(g => g.destroyed);
		}
	}
}
