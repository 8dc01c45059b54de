using UnityEngine;
using UnityEngine.Events;

namespace Lorvizo.DebugModule
{
	/// <summary>
	/// The debug switch. This build has no debug mode: debug buys would skip the store.
	/// </summary>
	public static class DebugFacade
	{
		public static bool isDebug
		{
			get { return false; }
		}
	}
}

namespace Lorvizo.DebugModule.DebugWindows
{
	public class ButtonInfo
	{
		public string caption;
		public UnityAction action;
		public int id;

		public ButtonInfo(string caption, UnityAction action, int id = -1)
		{
			this.caption = caption;
			this.action = action;
			this.id = id;
		}
	}

	/// <summary>
	/// A message with buttons; a pressed button runs its action and closes the window.
	/// </summary>
	public class ModalWindow : MonoBehaviour
	{
		private static ModalWindow _instance;
		public string text;
		public ButtonInfo[] buttons = new ButtonInfo[0];

		public static ModalWindow instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new GameObject("ModalWindow").AddComponent<ModalWindow>();
					_instance.gameObject.SetActive(false);
				}
				return _instance;
			}
		}

		public void Show(string text, params ButtonInfo[] buttons)
		{
			this.text = text;
			this.buttons = buttons;
			gameObject.SetActive(true);
		}

		public void Press(ButtonInfo button)
		{
			gameObject.SetActive(false);
			if (button.action != null)
			{
				button.action();
			}
		}
	}
}
