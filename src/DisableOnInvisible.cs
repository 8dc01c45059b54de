using UnityEngine;

/// <summary>
/// Switches a wreck off once no camera sees any of its parts, after one has been seen.
/// </summary>
public class DisableOnInvisible : MonoBehaviour
{
	private bool seen;

	void LateUpdate()
	{
		foreach (Renderer part in GetComponentsInChildren<Renderer>())
		{
			if (part.isVisible)
			{
				seen = true;
				return;
			}
		}
		if (seen)
		{
			gameObject.SetActive(false);
		}
	}
}
