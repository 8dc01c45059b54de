/*
 * Runs the game's global screen-state machine as a lazily created, persistent singleton.
 * OnStateChange records the state being left, switches music and pause for the new state, then
 * saves progress. Start hooks up the ad, login, purchase and cloud-save callbacks. A timed
 * coroutine helper, a five-frame input blocker after regaining focus, and rewarded-video handling
 * complete it.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameManager : GameManagerBase
{

	public enum gameState{ None, MainPreloader, Menu, Levels, CarSelect, Shop, ToDoList, Pause, Race, StartCounting, Finish , PrevState };
	private static GameManager _game;
	/// <summary>
	/// Created on first access as a new "_gameManager" object that survives scene loads, so callers
	/// never get null.
	/// </summary>
	public static GameManager instance
	{
		get { 
			if(_game == null){
				
				GameObject go = new GameObject("_gameManager");
				_game = go.AddComponent<GameManager>();
				DontDestroyOnLoad(go);
			}
			return GameManager._game;
		}
		private set { _game = value; }
	}

	public gameState currentState = gameState.None;

	[SerializeField]
	private gameState p_previousState = gameState.None;
	public gameState previousState{
		get { return p_previousState; }
	}

	public void OnStateChange(gameState gs)
	{

		// Keeps the state from two changes back, which the PrevState branch needs for its
		// recursive call.
		gameState before = p_previousState;
		p_previousState = currentState;
		currentState = gs;
		switch(gs)
		{
			case gameState.Menu :	
				if(!Audio.isBackgroundMusicPlaying) 
					Audio.PlayBackgroundMusic("music_interface"); 
				break;

			case gameState.Levels :		
				if(!Audio.isBackgroundMusicPlaying) 
					Audio.PlayBackgroundMusic("music_interface"); 
				break;
			case gameState.Shop :	
				if(!Audio.isBackgroundMusicPlaying) 
					Audio.PlayBackgroundMusic("music_interface"); 
				break;
			case gameState.ToDoList: 
				Audio.StopBackgroundMusic(); 
				break;

			case gameState.Pause : 
				Audio.PauseBackgroundMusic();
				Audio.Pause();
				TogglePause(true);
				break;

			case gameState.Race :		
				TogglePause(false);
				// The previous state is Pause only when resuming, so the music is resumed rather
				// than restarted from the beginning.
				if(p_previousState != gameState.Pause)
				{
					Audio.PlayBackgroundMusic("music_gameplay");
				}else{
					
					if(!Audio.isBackgroundMusicPlaying)
						Audio.ResumeBackgroundMusic();
					Audio.Resume();
				}
				break;
	
			case gameState.StartCounting :		
				TogglePause(false);
				break;

			case gameState.Finish : 
				Audio.StopBackgroundMusic();
				Audio.Stop();
				Audio.Play("game_finish_intro");
				break;
			case gameState.PrevState:
				// The state just left is put back, so the nested call re-enters the state from
				// before it with the state just left as the previous one. It saves progress
				// itself, so the save below runs twice. The guard stops the recursion when that
				// earlier state was PrevState too.
				currentState = p_previousState;
				if(before== gs) break;
				OnStateChange(before);

				break;
			case gameState.CarSelect :
				break;

			// Only None and MainPreloader reach this branch, and progress is still saved after it.
			default :	
				Debug.Log("wtf??!");
				break;
		}

		// Runs after every state change. The cloud save below runs only when the state just left
		// was Shop or Finish.
		ProgressManager.SaveAll();

		if( previousState == gameState.Shop || 
			previousState == gameState.Finish)
			GameCenterWrapper.SaveGameSave();
	}

	/// <summary>
	/// The pause is delayed one second of unscaled time, so Time.timeScale does not stretch or stop
	/// the delay.
	/// </summary>
	public static void PauseAudio(){
		Action call = delegate() {
			Audio.PauseBackgroundMusic();
			Audio.Pause();
		};
		instance.StartCoroutine(instance.waitAndCall(1f, call));
	}
	public static void ResumeAudio(){
		Audio.ResumeBackgroundMusic();
		Audio.Resume();
	}
	/// <summary>
	/// Counts down real time frame by frame and calls the action on the first frame after t reaches
	/// zero or below. With t = 1 at 60 fps, that is about 60 frames.
	/// </summary>
	public IEnumerator waitAndCall(float t, Action call){
		while(t>0){
			t-= Time.unscaledDeltaTime;
			yield return null;
		}
		call();
	}

	public void MoreGames()
	{
	}

	/*
	 * Backgraund music
	 */
	public int RandomMusic()
	{
		// The int overload of Random.Range excludes its upper bound, so this returns 1 to 5.
		return UnityEngine.Random.Range(1, 6);
	}
	/*
	 * Levels
	 */
	public override void LoadLevel(string nextScene, bool showPrealoader = true)
	{
		base.LoadLevel(nextScene, showPrealoader);
	}

	private void Start(){

		// The ad controller is created only if no "AndroidCallUnity" object exists yet, so only
		// one is made.
		if(GameObject.Find("AndroidCallUnity") == null)
		{
			var an_go = new GameObject(){name = "AndroidCallUnity"};
			an_go.AddComponent<YAdsController>();
		}

		// append utilities
		preloaderSceneName = "Preloader";

		gameObject.AddComponent<EscQuitGame>();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		FBManager.OnLogged += OnFBLogginIn;

		// init game center wrapper
		GameCenterWrapper.Init();
		StartCoroutine(WaitAnConnetToGamecenter());

		// inits In App Manager
		InAppManager.OnPurchaseSkuOrderDate +=  OnPurchaseSkuOrderDate;
		InAppManager.OnRestoreSkuOrderDate +=  OnRestoreSkuOrderDate;
		InAppManager.OnPurchaseError +=  OnPurchaseError;
	}

	/// <summary>
	/// Waits one frame, then listens for an available cloud save only if local progress was found.
	/// </summary>
	private IEnumerator WaitAnConnetToGamecenter(){
		yield return null;
		if(ProgressBase<ProgressManager>.instance.game.foundProgress)
			GameCenterWrapper.OnAvailableSaveFound += OnAvailableSaveFound;
		yield return new WaitForSeconds(1f);
	}

	private void OnGUI(){
		// For the five frames after regaining focus, an empty button drawn over the whole screen
		// and past its edges catches taps before other GUI controls can.
		if(isResumed)GUI.Button(new Rect(-100,-100,Screen.width*1.2f,Screen.height*1.2f), String.Empty);
	}
	private bool isResumed = false;
	private void OnApplicationPause(bool pauseStatus){
		// A false pauseStatus means the app is resuming, so pending notifications are cleared.
		if(!pauseStatus) NotificationsWrapper.ClearAll();
	}
	private void OnApplicationFocus(bool focusStatus){
		if(focusStatus){
			StartCoroutine(IResumeApp());
		}
	}
	private IEnumerator IResumeApp(){
		isResumed = true;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		isResumed = false;
	}

	private void OnAvailableSaveFound(){
		StartCoroutine(ILoadCloudSave());
	}

	private IEnumerator ILoadCloudSave(){

		// try to download while player is in levels selection menu
		while(GameManager.instance.currentState != gameState.Levels)  yield return null;

		GameCenterWrapper.ShowCloudProgress();
	}

	private void Spil_OnFyberDissmissed()
	{
		if(iCheckVideo != null)
		{
			StopCoroutine(iCheckVideo);
			iCheckVideo = null;
		}
	}

	private void Spil_OnFyberClosed()
	{
		if(iCheckVideo != null)
		{
			StopCoroutine(iCheckVideo);
			iCheckVideo = null;
		}
	}

	private void Spil_OnNoVideo()
	{
		if(iCheckVideo != null)
		{
			StopCoroutine(iCheckVideo);
			iCheckVideo = null;
		}

		if(pShowNoVideoWindow ) NoVideoAvailable.Show();

		if(pOnNoVideoAction != null) pOnNoVideoAction();
	}

	private void Spil_OnVideoReward(string currencyName, string currencyId, int reward)
	{
		Spil_OnFyberClosed();
	}
	private void Spil_OnAdOpened()
	{
		if(iCheckVideo != null)
		{
			StopCoroutine(iCheckVideo);
			iCheckVideo = null;
		}
	}

	private bool pShowNoVideoWindow = false;
	private Action pOnNoVideoAction;
	/// <summary>
	/// Whether or not the video was watched, the callback receives the result after any no-video
	/// handling has run.
	/// </summary>
	public void ShowSpilVideo(bool showNoVideo, Action<bool> onVideoSucses = null)
	{
		Debug.Log("开始播放视频");
		pShowNoVideoWindow = showNoVideo;
		YAdsController.ShowVideo(2,"播放激励视频", watched => {
			// An unwatched video shows the no-video window, but only if the caller asked for it.
			if(!watched) Spil_OnNoVideo();
			if(onVideoSucses != null) onVideoSucses(watched);
		});
	}
	private System.Collections.IEnumerator iCheckVideo;
	/// <summary>
	/// Waits two seconds of unscaled time, then treats the video as unavailable and clears the
	/// stored flag, action and coroutine handle.
	/// </summary>
	private IEnumerator checkNoVideo(){
		float t = 2f;
		while(t>0)
		{
			t-= Time.unscaledDeltaTime;
			yield return null;
		}

		// no video
		if(pShowNoVideoWindow ) NoVideoAvailable.Show();

		if(pOnNoVideoAction != null) pOnNoVideoAction();

		pShowNoVideoWindow = false;
		pOnNoVideoAction = null;
		iCheckVideo = null;
	}
	private void SpilVideoIsNotAvailable()
	{
	}


	/*
	 * In App
	 */
	private void OnPurchaseSkuOrderDate(string sku, string order , string date)
	{
	}

	private void OnRestoreSkuOrderDate(string sku, string order , string date)
	{
		// Each restored sku is added to purchases, and progress is saved at once.
		ProgressBase<ProgressManager>.instance.purchases.Add(sku);
		ProgressManager.SaveAll();
	}

	private void OnPurchaseError(string error, string sku)
	{
	}
		

	private void OnFBLogginIn(bool isLogged){
		if(!isLogged) return;
		// The reward is granted only when no id is stored yet, so an account that is already
		// linked gets nothing more.
		if(!string.IsNullOrEmpty(ProgressBase<ProgressManager>.instance.facebook.fb_id)) return;

		AnalyticsManager.LogEvent("facebook", "logged",  Utilities.ActiveLevelNumberGlobalString());
		ProgressBase<ProgressManager>.instance.facebook.p_fb_id = FBManager.UserId;
		ProgressBase<ProgressManager>.instance.facebook.p_fb_freeSpin = 1;

		GameEnergyLogic.Reset();

		// This adds the first-login reward from PriceConfig to the current currency instead of
		// replacing it.
		ProgressBase<ProgressManager>.instance.game.currency += PriceConfig.instance.facebook.FirstLoginReward;
	}
}
