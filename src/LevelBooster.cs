/*
 * Tracks lost levels in PlayerPrefs as one string of "pack_level" entries joined by "|". LevelLose
 * appends an entry, LevelWin removes it, and IsPreviousLost checks for it. Each call rereads the
 * saved string, and the two writers save after each change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LevelBooster {
	private const string KEY = "LEVEL_LOSE";
	private const string separatop = "|";


	/// <summary>
	/// With "1_3" saved, LevelLose(2, 5) stores "1_3|2_5". Repeating the call changes nothing,
	/// because the match is found.
	/// </summary>
	public static void LevelLose(int pack, int level) {
		string[] records = LosedLevels();
		string hasLevel = Array.Find(LosedLevels(), (string s)=>{return s.Equals(string.Format("{0}_{1}", pack, level));});

		if(string.IsNullOrEmpty(hasLevel)) {
			Array.Resize(ref records, records.Length + 1);
			records[records.Length - 1] = string.Format("{0}_{1}", pack, level);
			string val = string.Join(separatop, records);
			PlayerPrefs.SetString(KEY, val);
			PlayerPrefs.Save();
		}
	}

	public static void LevelWin(int pack, int level){
		string[] records = LosedLevels();
		string hasLevel = Array.Find(LosedLevels(), (string s)=>{return s.Equals(string.Format("{0}_{1}", pack, level));});
		if(!string.IsNullOrEmpty(hasLevel)){
			List<string> levs = new List<string>();
			Array.ForEach(records, (val)=>{
				levs.Add(val);
			});
			// Removes every matching entry. Removing the last one saves an empty string.
			levs.RemoveAll((lev)=>{
				return lev.Equals(hasLevel);
			});
			string val = string.Join(separatop, levs.ToArray());
			PlayerPrefs.SetString(KEY, val);
			PlayerPrefs.Save();
		}
	}

	public static bool IsPreviousLost(int pack, int level) {
		bool isPrevLose = false;
		string hasLevel = Array.Find(LosedLevels(), (string s)=>{return s.Equals(string.Format("{0}_{1}", pack, level));});
		if(!string.IsNullOrEmpty(hasLevel)){
			isPrevLose = true;
		}
		return isPrevLose;
	}

	static string[] LosedLevels() {
		string records = PlayerPrefs.GetString(KEY, string.Empty);
		// RemoveEmptyEntries turns a missing key or an empty string into an empty array.
		return records.Split(new string[]{separatop}, StringSplitOptions.RemoveEmptyEntries);
	}
}
