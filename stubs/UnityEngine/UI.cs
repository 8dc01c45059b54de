// Plain stand-in for the Unity engine (written from the calls in src/, not Unity's code): the UI
// components, events, pointer events and the scene management namespace.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void RemoveListener(UnityAction call) { listeners.Remove(call); }
		public void RemoveAllListeners() { listeners.Clear(); }

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray()) call();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
	}

	public interface IPointerDownHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>Present because the scripts import this namespace; the scripts load scenes through Application.</summary>
	public static class SceneManager
	{
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
		public Sprite overrideSprite;
		public Color color = Color.white;
		float _fillAmount = 1f;

		public float fillAmount
		{
			get { return _fillAmount; }
			set { _fillAmount = Mathf.Clamp01(value); }
		}
	}

	public class RawImage : MonoBehaviour
	{
		public Texture texture;
		public Color color = Color.white;
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
		public UnityEvent onClick = new UnityEvent();
	}

	/// <summary>Scrolls its content between 0 (left edge) and 1 (right edge).</summary>
	public class ScrollRect : MonoBehaviour
	{
		public float horizontalNormalizedPosition;
	}
}
