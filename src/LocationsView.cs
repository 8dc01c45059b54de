using UnityEngine;

/// <summary>
/// The "Locations" scene's view: enters the Menu state.
/// </summary>
public class LocationsView : MonoBehaviour
{
	void Start()
	{
		GameManager.instance.OnStateChange(GameManager.gameState.Menu);
	}
}
