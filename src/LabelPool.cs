using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The race's bonus message labels; an inactive label is free.
/// </summary>
public class LabelPool : MonoBehaviour
{
	public class LabelObject
	{
		public Text label;
		public Transform transform;
		public Animation animation;
	}

	private static LabelPool instance;

	public List<Text> labels = new List<Text>();

	void Awake()
	{
		instance = this;
	}

	/// <summary>A free label, or null when all are in use.</summary>
	public static LabelObject GetLabelObject()
	{
		if (instance == null)
		{
			return null;
		}
		foreach (Text label in instance.labels)
		{
			if (!label.gameObject.activeSelf)
			{
				return new LabelObject { label = label, transform = label.transform, animation = label.GetComponent<Animation>() };
			}
		}
		return null;
	}
}
