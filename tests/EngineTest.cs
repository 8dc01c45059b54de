/*
 * Serves as the base for every test class. The constructor gives each test its own temporary
 * PlayerPrefs file, empties the host, resets audio, seeds Random with 1, makes every ad video
 * report as not watched and drops the cached progress and language. Dispose deletes that prefs
 * file. Helpers build objects, a tagged main camera and a filled texture. LocalServer answers HTTP
 * on loopback so that downloading code can be pointed at it. Parallel runs are turned off because
 * tests share static state such as PlayerPrefs.path and the host.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty host, fresh PlayerPrefs and a seeded Random.</summary>
public abstract class EngineTest : IDisposable
{
	protected EngineTest()
	{
		// The path gets a new GUID per test, so no saved value leaks from one test to the next.
		PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
		Host.Reset();
		Audio.Stop();
		Audio.Resume();
		UnityEngine.Random.InitState(1);
		// Ads report as unwatched unless a test replaces this delegate.
		YAdsController.watched = place => false;
		// This runs after the path change, so the singletons reload from the new, empty file.
		ForgetProgress();
		ForgetLanguage();
	}

	public void Dispose()
	{
		File.Delete(PlayerPrefs.path);
	}

	/// <summary>Drops the progress in memory, so the next read loads what PlayerPrefs holds.</summary>
	protected static void ForgetProgress()
	{
		typeof(ProgressBase<ProgressManager>).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
	}

	/// <summary>Drops the languages loaded, so the next use loads the saved one.</summary>
	protected static void ForgetLanguage()
	{
		typeof(SmartLocalization.LanguageManager).GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		typeof(LocalizationManagerMTC).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
	}

	protected static T Make<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent);
		// Every GameObject already has a Transform, and other components may be there already, so
		// GetComponent is tried before AddComponent.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	protected static Camera MainCamera()
	{
		Camera cam = Make<Camera>("Main Camera");
		// Camera.main finds the camera by this tag.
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

/// <summary>Answers on 127.0.0.1 with the bytes for a path, or 404 and nothing.</summary>
sealed class LocalServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	public readonly string Address;

	public LocalServer(Func<string, byte[]> answer)
	{
		// Binding to port 0 lets the OS choose a free port. The probe stops right away so
		// HttpListener can take that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Address = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		listener.Prefixes.Add("http://" + Address + "/");
		listener.Start();
		Task.Run(async () =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				// Close makes the pending GetContextAsync throw, and the loop ends here.
				try { ctx = await listener.GetContextAsync(); } catch { return; }
				byte[] body = answer(ctx.Request.Url.AbsolutePath);
				// A null answer gives a 404 with an empty body.
				ctx.Response.StatusCode = body == null ? 404 : 200;
				if (body != null) ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.Close();
			}
		});
	}

	public void Dispose()
	{
		listener.Close();
	}
}
