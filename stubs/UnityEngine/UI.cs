// A stand-in for the Unity engine's UI and events, written for this project: graphics that hold
// their values, buttons that call their listeners.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke()
		{
			foreach (UnityAction call in calls.ToArray())
				call();
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
		public RectTransform rectTransform => (RectTransform)transform;
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
		/// <summary>No renderer: an image's size matters to nothing here.</summary>
		public void SetNativeSize() { }
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Slider : Selectable
	{
		float current;
		public float minValue { get; set; } = 0f;
		public float maxValue { get; set; } = 1f;
		public float value { get => current; set => current = value < minValue ? minValue : value > maxValue ? maxValue : value; }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}
}
