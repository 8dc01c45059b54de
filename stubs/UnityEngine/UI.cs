// Plain stand-in for the Unity engine (written from the calls in src/, not Unity's code): the UI
// components, events, pointer events and the scene management namespace.
using System;
using System.Collections.Generic;
using System.Linq;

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

		/// <summary>A copy with its own listeners, each passed through remap.</summary>
		internal UnityEvent Copy(Func<UnityAction, UnityAction> remap)
		{
			UnityEvent copy = new UnityEvent();
			foreach (UnityAction call in listeners) copy.listeners.Add(remap(call));
			return copy;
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

	/// <summary>
	/// Scrolls its content between 0 (left edge) and 1 (right edge): the content's x runs from 0
	/// at 0 to minus its width at 1, its width being the span of its children.
	/// </summary>
	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
		float position;

		public float horizontalNormalizedPosition
		{
			get { return position; }
			set
			{
				position = value;
				if (content == null) return;
				float[] xs = content.Cast<Transform>().Select(t => t.localPosition.x).DefaultIfEmpty(0f).ToArray();
				Vector3 at = content.localPosition;
				content.localPosition = new Vector3(-(xs.Max() - xs.Min()) * value, at.y, at.z);
			}
		}
	}
}
