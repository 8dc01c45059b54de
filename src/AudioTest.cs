/*
 * Shows an on-screen test panel for the Audio class: buttons play a randomly picked sound or stop
 * it, play one asynchronously, control background music, and pause or resume all sounds. Start
 * fills the name list that OnGUI reads on every GUI event, and id holds the handle of the sound
 * started by the first button.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioTest : MonoBehaviour {

	string id;

	string backGroundName;

	List<string> fileNames = new List<string>();

	void Start () {
		getAllFiles();
	}

	void getAllFiles()
	{
		backGroundName = "YOUR_BACKGROUND_SOUND_NAME";
		fileNames.Add("YOUR_SOUND_NAME_1");
		fileNames.Add("YOUR_SOUND_NAME_2");
	}

	void OnGUI(){

		// With an empty list Random.Range(0, 0) returns 0 and fileNames[0] would throw, so the
		// panel shows only the label and returns.
		if (fileNames.Count == 0) {
			GUI.Label(new Rect(10, 10, 250, 250), "No audio files found. Please add some \"*.wav\" or \"*.mp3\" files to the project.");
			return;
		} 

		// A new name is drawn on every OnGUI call, so the sound used is whichever one was drawn
		// during the click event.
		string s = fileNames[UnityEngine.Random.Range(0,fileNames.Count)];

		if(id==null){
			if(GUI.Button(new Rect(10,10,150,75),"Play random sound")){
 			    id = Audio.Play(s);
			}
		}
		else if(GUI.Button(new Rect(10,10,150,75), "Stop "+id)){
			Audio.Stop(id);
			id=null;
		}

		if(GUI.Button(new Rect(180,10,150,75),"PlayAsync random sound")){
			Audio.PlayAsync(s);
		}

		if(GUI.Button(new Rect(350,10,150,75),"PlayBackgroundMusic")){
			Audio.PlayBackgroundMusic(backGroundName);
		}

		if(GUI.Button(new Rect(350,100,150,75),"StopBackgroundMusic")){
			Audio.StopBackgroundMusic();
		}

		if(GUI.Button(new Rect(350,200,150,75), Audio.pausedBackground ? "ResumeBackground" : "PauseBackgoundMusic")){
			if(Audio.pausedBackground){
				Audio.ResumeBackgroundMusic();
			}else{
				Audio.PauseBackgroundMusic();
			}
			
		}

		if(GUI.Button(new Rect(10,100,150,75),"Stop all sounds")){
			// Clearing id makes the first button offer play again instead of stopping a handle
			// that is no longer tracked.
			Audio.Stop(null);
			id = null;
		}

		if(GUI.Button(new Rect(10,200,150,75), Audio.paused ? "Resume all sounds" : "Pause all sounds")){
			if(Audio.paused){
				Audio.Resume();
			}else{
				Audio.Pause();
			}

		}
	}
}
