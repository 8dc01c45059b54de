/*
 * Holds the Levels scene's popup objects; its two methods each switch one popup on or off and
 * leave every other popup as it is.
 */
using UnityEngine;

/// <summary>
/// The Levels scene's popups.
/// </summary>
public class GalleryCanvasViewWindows : MonoBehaviour
{
	public GameObject fb_beatFriend;
	public GameObject fb_ConnectionFailed;
	public GameObject fb_ConnectionSuccess;
	public GameObject NoCupsPanel;
	public GameObject BuyPackPanel;
	public GameObject TurnireOpenedWindow;
	public GameObject CongratsPanel;
	public GameObject fbNewObj;
	public GameObject fbNewObjConnected;
	public Animator ToDoAnimator;

	public void CloseToDoList()
	{
		// Deactivates the animator's whole GameObject, not just its Animator component.
		ToDoAnimator.gameObject.SetActive(false);
	}

	public void ShowTurnireOpened()
	{
		TurnireOpenedWindow.SetActive(true);
	}
}
