// Stand-in for the Unity engine (not the engine itself): the UI components and pointer events as
// plain data. Nothing is drawn; the host calls the pointer handlers and presses the buttons itself.
namespace UnityEngine
{
	public class RectTransform : Component
	{
		public Vector2 anchoredPosition;
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
		public float fillAmount = 1;
		public RectTransform rectTransform => GetComponent<RectTransform> ();
	}

	/// <summary>Its value stays between minValue and maxValue.</summary>
	public class Slider : Behaviour
	{
		public float minValue = 0, maxValue = 1;
		float current;
		public float value { get => current; set => current = Mathf.Clamp (value, minValue, maxValue); }
	}

	/// <summary>A press is the host calling onClick.Invoke.</summary>
	public class Button : Behaviour
	{
		public readonly Events.UnityEvent onClick = new Events.UnityEvent ();
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	/// <summary>Calls its listeners in the order they were added.</summary>
	public class UnityEvent
	{
		UnityAction listeners;
		public void AddListener (UnityAction call) => listeners += call;
		public void Invoke () => listeners?.Invoke ();
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData { }

	public interface IPointerDownHandler
	{
		void OnPointerDown (PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp (PointerEventData eventData);
	}
}
