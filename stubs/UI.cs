// Stand-in for Unity's UI package (UnityEngine.UI Image and Text) and the EventSystems namespace.
namespace UnityEngine.UI
{
	public sealed class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public sealed class Text : Behaviour
	{
		public string text = "";
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>Pointer events reach the scripts as the host's `send` command; nothing else is needed here.</summary>
	public sealed class EventSystem : Behaviour { }
}
