using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// An on-screen control button: pressing runs on, releasing runs off. A disabled button is hidden
/// and ignores presses, but remembers a finger that is still on it.
/// </summary>
public class IGUIControllsButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public enum State { Normal, Pressed }

	public Action on;
	public Action off;
	public State state = State.Normal;
	public bool _enabled = true;
	public bool _isPressed;

	public void OnPointerDown(PointerEventData eventData)
	{
		_isPressed = true;
		if (_enabled)
		{
			onPress();
		}
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		_isPressed = false;
		if (state == State.Pressed)
		{
			state = State.Normal;
			if (off != null) off();
		}
	}

	public void onPress()
	{
		state = State.Pressed;
		if (on != null) on();
	}

	public void EnableBtn()
	{
		_enabled = true;
		Show(true);
	}

	public void DisableBtn()
	{
		_enabled = false;
		state = State.Normal;
		Show(false);
	}

	private void Show(bool shown)
	{
		Image image = GetComponent<Image>();
		if (image != null)
		{
			image.enabled = shown;
		}
	}
}
