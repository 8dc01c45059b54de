using System.Collections.Generic;
using FENROVEX;
using UnityEngine;

/// <summary>
/// Plays the game's sounds and its background music by name. Names map to clip paths through the
/// AudioSerialization list in Resources/AudioFiles; the clips are Resources assets at those paths.
/// Each sound gets an id, by which it can be stopped alone.
/// </summary>
public static class Audio
{
	private static AudioSerialization files;
	private static GameObject root;
	private static readonly Dictionary<string, AudioSource> sounds = new Dictionary<string, AudioSource>();
	private static AudioSource music;
	private static int lastId;

	public static bool paused { get; private set; }

	public static bool pausedBackground { get; private set; }

	public static bool isBackgroundMusicPlaying
	{
		get { return music != null && music.isPlaying; }
	}

	private static AudioClip FindClip(string name)
	{
		if (files == null)
		{
			TextAsset list = Resources.Load<TextAsset>("AudioFiles");
			files = list == null ? new AudioSerialization() : JsonUtility.FromJson<AudioSerialization>(list.text);
		}
		AudioFile file = files.files.Find(f => f.fileName == name);
		AudioClip clip = file == null ? null : Resources.Load<AudioClip>(file.fullPath);
		if (clip == null)
		{
			Debug.LogError("Audio: no clip for \"" + name + "\"");
		}
		return clip;
	}

	private static AudioSource StartSource(AudioClip clip, float volume, bool loop)
	{
		if (root == null)
		{
			root = new GameObject("_Audio");
			Object.DontDestroyOnLoad(root);
		}
		AudioSource source = new GameObject(clip.name).AddComponent<AudioSource>();
		source.transform.SetParent(root.transform);
		source.clip = clip;
		source.volume = volume;
		source.loop = loop;
		source.Play();
		return source;
	}

	public static string Play(string name)
	{
		return Play(name, 1f, false, false);
	}

	/// <summary>
	/// Returns the new sound's id, or null when there is no such clip. Every clip is loaded with the
	/// list, so an async play starts at once too.
	/// </summary>
	public static string Play(string name, float volume, bool loop, bool async)
	{
		foreach (string done in new List<string>(sounds.Keys))
		{
			if (sounds[done] == null || (!sounds[done].isPlaying && !paused))
			{
				Forget(done);
			}
		}
		AudioClip clip = FindClip(name);
		if (clip == null)
		{
			return null;
		}
		string id = name + "#" + (++lastId);
		sounds[id] = StartSource(clip, volume, loop);
		return id;
	}

	public static string PlayAsync(string name)
	{
		return Play(name, 1f, false, true);
	}

	private static void Forget(string id)
	{
		if (sounds[id] != null)
		{
			Object.Destroy(sounds[id].gameObject);
		}
		sounds.Remove(id);
	}

	/// <summary>Stops the sound with this id, or every sound (not the music) when id is null.</summary>
	public static void Stop(string id = null)
	{
		foreach (string playing in new List<string>(sounds.Keys))
		{
			if (id == null || id == playing)
			{
				if (sounds[playing] != null) sounds[playing].Stop();
				Forget(playing);
			}
		}
	}

	public static void Pause()
	{
		paused = true;
		foreach (AudioSource source in sounds.Values)
		{
			if (source != null) source.Pause();
		}
	}

	public static void Resume()
	{
		paused = false;
		foreach (AudioSource source in sounds.Values)
		{
			if (source != null) source.UnPause();
		}
	}

	/// <summary>Replaces the music that plays with this one, looping.</summary>
	public static void PlayBackgroundMusic(string name)
	{
		StopBackgroundMusic();
		AudioClip clip = FindClip(name);
		if (clip != null)
		{
			music = StartSource(clip, 1f, true);
		}
	}

	public static void StopBackgroundMusic()
	{
		if (music != null)
		{
			Object.Destroy(music.gameObject);
		}
		music = null;
		pausedBackground = false;
	}

	public static void PauseBackgroundMusic()
	{
		if (music != null)
		{
			music.Pause();
			pausedBackground = true;
		}
	}

	public static void ResumeBackgroundMusic()
	{
		if (music != null)
		{
			music.UnPause();
		}
		pausedBackground = false;
	}
}
