using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fortune wheel window; its close button hides it. No discount is on offer in this build.
/// </summary>
public class Fortune : MonoBehaviour
{
	public static bool DiscountCarsIsAvailable;

	public Button btnClose;

	void Awake()
	{
		btnClose.onClick.AddListener(() => gameObject.SetActive(false));
	}
}
