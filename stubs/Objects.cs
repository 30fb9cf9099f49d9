// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour (coroutines, Invoke, messages), Transform and RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	public enum Space { World, Self }

	public class Object
	{
		internal bool destroyed;
		string objectName = "";
		public virtual string name { get => objectName; set => objectName = value; }

		static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name;

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void Destroy(Object obj) { if (!Dead(obj)) Host.pendingDestroy.Add(obj); }
		public static void DestroyObject(Object obj) => Destroy(obj);
		public static void DontDestroyOnLoad(Object obj) { if (obj is GameObject g) g.keepOnLoad = true; }
		/// <summary>
		/// Only a GameObject can be cloned: passing a component throws InvalidCastException here,
		/// whereas Unity clones the component's whole GameObject and returns the matching
		/// component.
		/// </summary>
		public static Object Instantiate(Object original) => Host.Clone((GameObject)original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Host.Clone((GameObject)original, position, rotation);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keepOnLoad, prefab;
		internal readonly int serial;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			serial = Host.NextSerial();
			AddComponent(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			foreach (var t in types) if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
			Host.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Renderer renderer => GetComponent<Renderer>();
		public GUITexture guiTexture => GetComponent<GUITexture>();

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool was = activeInHierarchy;
			active = value;
			if (was && !activeInHierarchy) Host.StopCoroutinesUnder(this);
			if (!was && activeInHierarchy) Host.AwakeHierarchy(this);
		}

		public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
		public T GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;
		public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
		public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c)).ToArray();

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (!Host.suspendAwake && activeInHierarchy && !prefab) Host.Awake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public void SendMessage(string methodName, object value = null)
		{
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb) Host.Call(mb, methodName, value == null ? Array.Empty<object>() : new[] { value }, true);
		}

		/// <summary>
		/// Names are compared whole, so a name containing a slash is matched literally, while Unity
		/// reads it as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Host.Live().FirstOrDefault(g => g.name == name);
		/// <summary>
		/// A tag that no object carries gives null here; Unity throws if the tag is not defined in
		/// its tag list.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Host.Live().FirstOrDefault(g => g.tag == tag);
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Host.Live().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public Renderer renderer => gameObject.renderer;
		public GUITexture guiTexture => gameObject.guiTexture;
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		internal bool awoken, started;
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		/// <summary>
		/// Setting enabled only stores the flag; Unity also calls OnEnable or OnDisable when the
		/// value changes, which this setter never does.
		/// </summary>
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal IEnumerator routine;
		internal object wait;
		internal double resumeAt;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var r = Host.Call(this, methodName, value == null ? Array.Empty<object>() : new[] { value }, false) as IEnumerator;
			return r == null ? null : Host.StartCoroutine(this, r, methodName);
		}
		public void StopCoroutine(string methodName) => Host.StopCoroutines(c => c.owner == this && c.methodName == methodName);
		public void StopCoroutine(IEnumerator routine) => Host.StopCoroutines(c => c.owner == this && c.routine == routine);
		public void Invoke(string methodName, float time) => Host.invokes.Add((this, methodName, Time.timeAsDouble + time));
		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component, IEnumerable
	{
		[SerializeField] internal Vector3 m_LocalPosition;
		[SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] internal Vector3 m_LocalScale = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
		public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
		public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
		public Vector3 lossyScale => parentTransform == null ? m_LocalScale : Vector3.Scale(parentTransform.lossyScale, m_LocalScale);
		public Quaternion rotation
		{
			get => parentTransform == null ? m_LocalRotation : parentTransform.rotation * m_LocalRotation;
			set => m_LocalRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}
		public Vector3 position
		{
			get => parentTransform == null ? m_LocalPosition : parentTransform.TransformPoint(m_LocalPosition);
			set => m_LocalPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var local = Quaternion.Inverse(rotation) * (p - position);
			var s = lossyScale;
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}
		static float Div(float a, float b) => Math.Abs(b) < 1e-12f ? 0 : a / b;

		public void Translate(Vector3 v, Space space) => position += space == Space.World ? v : rotation * v;
		public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position, Vector3.up);

		public Transform parent { get => parentTransform; set => SetParent(value, true); }
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, parentTransform)) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			if (!worldPositionStays) return;
			position = pos;
			rotation = rot;
			var ps = p == null ? Vector3.one : p.lossyScale;
			m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
		}
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public int GetSiblingIndex() => parentTransform == null ? 0 : parentTransform.children.IndexOf(this);
		/// <summary>
		/// Only direct children are searched, by whole name; Unity's Find also follows
		/// slash-separated paths down to grandchildren.
		/// </summary>
		public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
		public Transform FindChild(string n) => Find(n);
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	/// <summary>A UI transform whose anchors stretch over its parent's rect (the screen at the root).</summary>
	public sealed class RectTransform : Transform
	{
		/// <summary>
		/// Unity gives a new RectTransform anchors and pivot at the centre and a size of 100 by
		/// 100; here the defaults stretch over the parent with a zero sizeDelta, so rect equals the
		/// parent's size.
		/// </summary>
		public Vector2 anchorMin = new Vector2(0, 0), anchorMax = new Vector2(1, 1), pivot = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition, sizeDelta;

		public Vector2 offsetMin
		{
			get => anchoredPosition - new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y);
			set
			{
				var d = value - offsetMin;
				sizeDelta -= d;
				anchoredPosition += new Vector2(d.x * (1 - pivot.x), d.y * (1 - pivot.y));
			}
		}
		public Vector2 offsetMax
		{
			get => anchoredPosition + new Vector2(sizeDelta.x * (1 - pivot.x), sizeDelta.y * (1 - pivot.y));
			set
			{
				var d = value - offsetMax;
				sizeDelta += d;
				anchoredPosition += new Vector2(d.x * pivot.x, d.y * pivot.y);
			}
		}
		public Rect rect
		{
			get
			{
				var ps = parent is RectTransform p ? new Vector2(p.rect.width, p.rect.height) : new Vector2(Screen.width, Screen.height);
				float w = ps.x * (anchorMax.x - anchorMin.x) + sizeDelta.x, h = ps.y * (anchorMax.y - anchorMin.y) + sizeDelta.y;
				return new Rect(-w * pivot.x, -h * pivot.y, w, h);
			}
		}
	}
}
