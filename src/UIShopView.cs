using UnityEngine;

/// <summary>
/// The "ShopNew 2" scene's view: enters the Shop state and shows the tutorial until it is done.
/// </summary>
public class UIShopView : MonoBehaviour
{
	public GameObject TutorialGO;

	void Start()
	{
		GameManager.instance.OnStateChange(GameManager.gameState.Shop);
		TutorialGO.SetActive(ProgressManager.instance.tutorial.tutorShop == 0);
	}
}
