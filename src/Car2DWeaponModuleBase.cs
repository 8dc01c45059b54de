using System;
using UnityEngine;

/// <summary>
/// A car's weapon: it aims at the nearest car ahead and tells TargetEvent where that car is on
/// screen, or sends a zero vector when there is none.
/// </summary>
[Serializable]
public class Car2DWeaponModuleBase : Car2DModuleBase
{
	public static event Action<Vector2> TargetEvent;

	public Transform Aim(Transform car)
	{
		Transform target = null;
		foreach (Transform other in RaceManager.instance.carTransforms)
		{
			if (other != car && other.position.x > car.position.x && (target == null || other.position.x < target.position.x))
			{
				target = other;
			}
		}
		if (TargetEvent != null)
		{
			TargetEvent(target == null ? Vector2.zero : (Vector2)Camera.main.WorldToScreenPoint(target.position));
		}
		return target;
	}
}
