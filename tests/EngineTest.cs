using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty host, fresh PlayerPrefs and a seeded Random.</summary>
public abstract class EngineTest : IDisposable
{
	protected EngineTest()
	{
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
		Host.Reset();
		Audio.Stop();
		Audio.Resume();
		UnityEngine.Random.InitState(1);
		typeof(ProgressBase<ProgressManager>).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
	}

	public void Dispose()
	{
		File.Delete(PlayerPrefs.path);
	}

	protected static T Make<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	protected static Camera MainCamera()
	{
		Camera cam = Make<Camera>("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		return cam;
	}

	protected static Texture2D Filled(int size, Color color)
	{
		Texture2D t = new Texture2D(size, size);
		for (int x = 0; x < size; x++)
			for (int y = 0; y < size; y++) t.SetPixel(x, y, color);
		return t;
	}
}
