using System;
using UnityEngine;

/// <summary>
/// Challenge coefficients, a settings asset loaded from Resources like InAppSettings; without the
/// asset the defaults below are used.
/// </summary>
public class ChallengesConfig : ScriptableObject
{
	private const string AssetName = "ChallengesConfig";
	private static ChallengesConfig _instance;

	[Serializable]
	public class Coefficients
	{
		public float LocationCoeff = 0.25f;
		public float WeeklyCoeff = 2f;
		public float MonthCoeff = 5f;
	}

	public Coefficients Coefficient = new Coefficients();

	public static ChallengesConfig instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = Resources.Load(AssetName) as ChallengesConfig;
				if (_instance == null)
				{
					_instance = ScriptableObject.CreateInstance<ChallengesConfig>();
				}
			}
			return _instance;
		}
	}
}
