/*
 * Collects audio entries, each pairing a file name with its path, into one list appended in call
 * order.
 */
using System.Collections.Generic;

namespace FENROVEX
{
	public class AudioFile
	{
		public string fileName;

		public string fullPath;

		public AudioFile()
		{
		}

		public AudioFile(string _name, string _path)
		{
			this.fileName = _name;
			this.fullPath = _path;
		}
	}

	public class AudioSerialization
	{
		public List<AudioFile> files;

		public AudioSerialization()
		{
			// The list is created here, so AddAudio never meets a null list; duplicate entries are
			// kept.
			this.files = new List<AudioFile>();
		}

		public void AddAudio(string fileName, string filePath)
		{
			this.files.Add(new AudioFile(fileName, filePath));
		}
	}
}
