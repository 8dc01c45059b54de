/*
 * Drives one challenge card in the UI. It reads a daily, weekly or monthly challenge entry from
 * ProgressManager.instance.settings and shows that entry's reward icon and amount, a localized
 * mission description and a progress bar. INIT copies the mission and reward types from the entry
 * and calls Check, which compares the entry's progress counter with its kilkist target and arms
 * the takeRevards flag. GoToLevel then either claims the reward through takeReward, which credits
 * it, marks the entry completed and saves, or sets the challenge start flags and loads a level.
 * Daily entries pass through a video callback before their level loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// CT and numberMission must be set in the inspector before Awake, because INIT reads them there.
/// IcoReward needs at least three entries and IcoMissions at least four, since INIT indexes them
/// directly without range checks.
/// </summary>
public class ChallengesItem : MonoBehaviour {

	public Image GoBtnImage;
	public Button Exit;
	public RewardType RT;
	public MissionType MT;
	public ChallengsType CT;
	/// <summary>
	/// Indexed by mission: 0 for Coins, 1 for Flips, 2 for Kills and 3 for Cubki. This order
	/// differs from the MissionType numeric values.
	/// </summary>
	public List<GameObject> IcoMissions = new List<GameObject>();
	/// <summary>
	/// Indexed by reward: 0 for Fuel, 1 for Coin and 2 for any other RewardType.
	/// </summary>
	public List<GameObject> IcoReward = new List<GameObject>();


	public Button Go;
	public Text Opis;
	public Text ChallengsTypes;
	public Image Fill;
	public Text RewardColl;
	public Animator ControllerBtn,ControllerGlobal;

	/// <summary>
	/// Trigger hashes are computed once per instance when the field is initialized, so later
	/// SetTrigger calls pass ints instead of hashing strings each time.
	/// </summary>
	private int completed_on = Animator.StringToHash("completed_on");
	private int reward_on = Animator.StringToHash("reward_on");
	private int get_reward = Animator.StringToHash("get_reward");

	/// <summary>
	/// Set by INIT to LocationCoeff times (pack - 1). For example, pack 4 gives 3 × LocationCoeff,
	/// and pack 1 gives 0.
	/// </summary>
	private float locCoef;
	private float missionCoef;
	/// <summary>
	/// Index into settings.dailyChal. It is read only when CT is Day; the weekly and monthly
	/// entries are single objects.
	/// </summary>
	public int numberMission;

	/// <summary>
	/// Set to true by Check once the progress counter reaches kilkist, which makes GoToLevel claim
	/// the reward instead of starting a level. Nothing in this class sets it back to false.
	/// </summary>
	private bool takeRevards;

	/// <summary>
	/// Holds active_pack remapped by INIT. It is used for the location coefficient and for the
	/// Level(5) lookup in the daily path.
	/// </summary>
	private int pack;

	/// <summary>
	/// Re-evaluates completion each time the card is shown. On first activation Awake runs before
	/// OnEnable, so Check runs twice: once inside INIT and once here. That can set the reward_on
	/// trigger twice.
	/// </summary>
	void OnEnable(){
		Check ();
	}
	void Awake(){
		INIT ();
	}
	/// <summary>
	/// Rebuilds the whole card from the selected settings entry. It is public so it can be called
	/// again after the entry changes; the icons are reset first so that a repeated call leaves only
	/// the current icons visible.
	/// </summary>
	public void  INIT(){
		// Copies MT and RT from the entry chosen by CT. If CT matches none of the three values, MT
		// and RT keep their inspector values.
		if (CT== ChallengsType.Day) {
			MT = ProgressManager.instance.settings.dailyChal [numberMission].MT;

			RT = ProgressManager.instance.settings.dailyChal [numberMission].RT;


		
		} else if (CT== ChallengsType.Week) {
			MT = ProgressManager.instance.settings.weekChal.MT;
		
			RT = ProgressManager.instance.settings.weekChal.RT;
		} else if (CT== ChallengsType.Month) {
			MT = ProgressManager.instance.settings.monthChal.MT;
		
			RT = ProgressManager.instance.settings.monthChal.RT;
		}

		// Check must run after MT and RT are loaded, because it branches on both to pick the
		// counter it compares with kilkist.
		Check ();
		// Remaps active_pack to a pack number: 1 to 1, 2 to 2, 3 to 4, 4 to 5 and 5 to 3. For
		// example, active_pack 3 gives pack 4. Any other value leaves pack unchanged, which is 0
		// on the first call.
		if (ProgressManager.instance.levels.active_pack == 1) {
			pack = 1;
		} else if (ProgressManager.instance.levels.active_pack == 2) {
			pack = 2;
		} else if (ProgressManager.instance.levels.active_pack == 3) {
			pack = 4;
		} else if (ProgressManager.instance.levels.active_pack == 4) {
			pack = 5;
		} else if (ProgressManager.instance.levels.active_pack == 5) {
			pack = 3;
		}
		// Every icon is hidden first so that only the one matching RT and the one matching MT end
		// up active.
		for (int i = 0; i < IcoReward.Count; ++i ) {
			IcoReward[i].SetActive(false);
		}
		for (int i = 0; i < IcoMissions.Count; ++i ) {
			IcoMissions[i].SetActive(false);
		}
		// With pack 2 this gives exactly one LocationCoeff. The value is recomputed on every INIT
		// call.
		locCoef = ChallengesConfig.instance.Coefficient.LocationCoeff * (pack-1);
		missionCoef = 0;
		// Picks the header text and period coefficient. Day uses a coefficient of 0. The final
		// else covers Month and any other CT value, so an unexpected CT shows the monthly header.
		if (CT== ChallengsType.Day) {
			missionCoef = 0;
			ChallengsTypes.text = SmartLocalization.LanguageManager.Instance.GetTextValue("DAILY CHALLENGE");
		} else if (CT== ChallengsType.Week) {
			missionCoef = ChallengesConfig.instance.Coefficient.WeeklyCoeff;
			ChallengsTypes.text = SmartLocalization.LanguageManager.Instance.GetTextValue("WEEKLY CHALLENGE");
		
		} else {
			missionCoef = ChallengesConfig.instance.Coefficient.MonthCoeff;
			ChallengsTypes.text =  SmartLocalization.LanguageManager.Instance.GetTextValue("MONTHLY CHALLENGE");
		}
		
		// The revard value is shown exactly as stored; only the icon differs between reward types.
		// A Spin reward, or any value that is neither Coin nor Fuel, uses IcoReward[2].
		if (RT == RewardType.Coin) {
			IcoReward [1].SetActive (true);
			if (CT== ChallengsType.Day) {
				RewardColl.text = ProgressManager.instance.settings.dailyChal [numberMission].revard.ToString ();
			} else if (CT== ChallengsType.Week) {
				RewardColl.text = ProgressManager.instance.settings.weekChal.revard.ToString ();
			} else {
				RewardColl.text = ProgressManager.instance.settings.monthChal.revard.ToString ();
			}
		} else if (RT == RewardType.Fuel) {
			IcoReward [0].SetActive (true);
			if (CT== ChallengsType.Day) {
				RewardColl.text = ProgressManager.instance.settings.dailyChal [numberMission].revard.ToString ();
			} else if (CT== ChallengsType.Week) {
				RewardColl.text = ProgressManager.instance.settings.weekChal.revard.ToString ();
			} else {
				RewardColl.text = ProgressManager.instance.settings.monthChal.revard.ToString ();
			}
		} else {
			IcoReward [2].SetActive (true);
			if (CT== ChallengsType.Day) {
				RewardColl.text = ProgressManager.instance.settings.dailyChal [numberMission].revard.ToString ();
			} else if (CT== ChallengsType.Week) {
				RewardColl.text = ProgressManager.instance.settings.weekChal.revard.ToString ();
			} else {
				RewardColl.text = ProgressManager.instance.settings.monthChal.revard.ToString ();
			}
		}
		// The localized template has "*" replaced by kilkist. For example, with a target of 120
		// and 30 collectedCoins, the bar gets 30f / 120 = 0.25. Image.fillAmount is clamped to
		// 0..1, so progress beyond the target shows a full bar. A kilkist of 0 makes the float
		// division give infinity or NaN rather than throwing.
		if (MT == MissionType.Coins) {
			IcoMissions [0].SetActive (true);
			int kilkist = 0;
			if (CT== ChallengsType.Day) {
				kilkist = ProgressManager.instance.settings.dailyChal [numberMission].kilkist;

			} else if (CT== ChallengsType.Week) {
				kilkist = ProgressManager.instance.settings.weekChal.kilkist;
			} else {
				kilkist = ProgressManager.instance.settings.monthChal.kilkist;
			}
			Opis.text = SmartLocalization.LanguageManager.Instance.GetTextValue("COLLECT * COINS").Replace("*", kilkist.ToString());
			float fillCounts = 0;
			if (CT== ChallengsType.Day) {
				// The cast to float must come before the division. Without it, integer division
				// would truncate any partial progress to 0.
				fillCounts = (float)ProgressManager.instance.settings.dailyChal [numberMission].collectedCoins / kilkist;

			} else if (CT== ChallengsType.Week) {
				fillCounts = (float)ProgressManager.instance.settings.weekChal.collectedCoins / kilkist;
			} else {
				fillCounts = (float)ProgressManager.instance.settings.monthChal.collectedCoins / kilkist;
			}
			Fill.fillAmount = fillCounts;
		} else if (MT == MissionType.Cubki) {
			int kilkist = 0;
			if (CT== ChallengsType.Day) {
				kilkist = ProgressManager.instance.settings.dailyChal [numberMission].kilkist;

			} else if (CT== ChallengsType.Week) {
				kilkist = ProgressManager.instance.settings.weekChal.kilkist;
			} else {
				kilkist = ProgressManager.instance.settings.monthChal.kilkist;
			}
			Opis.text = SmartLocalization.LanguageManager.Instance.GetTextValue("WIN THE RACE * TIMES").Replace("*", kilkist.ToString());
			IcoMissions [3].SetActive (true);
			float fillCounts = 0;
			if (CT== ChallengsType.Day) {
				fillCounts = (float)ProgressManager.instance.settings.dailyChal [numberMission].collectedCup / kilkist;

			} else if (CT== ChallengsType.Week) {
				fillCounts = (float)ProgressManager.instance.settings.weekChal.collectedCup / kilkist;
			} else {
				fillCounts = (float)ProgressManager.instance.settings.monthChal.collectedCup / kilkist;
			}
			Fill.fillAmount = fillCounts;
		} else if (MT == MissionType.Flips) {
			int kilkist = 0;
			if (CT== ChallengsType.Day) {
				kilkist = ProgressManager.instance.settings.dailyChal [numberMission].kilkist;

			} else if (CT== ChallengsType.Week) {
				kilkist = ProgressManager.instance.settings.weekChal.kilkist;
			} else {
				kilkist = ProgressManager.instance.settings.monthChal.kilkist;
			}
			Opis.text = SmartLocalization.LanguageManager.Instance.GetTextValue("PERFORM * FLIP(S)").Replace("*", kilkist.ToString());
			IcoMissions [1].SetActive (true);
			float fillCounts = 0;
			if (CT== ChallengsType.Day) {
				fillCounts = (float)ProgressManager.instance.settings.dailyChal [numberMission].makeFlip / kilkist;

			} else if (CT== ChallengsType.Week) {
				fillCounts = (float)ProgressManager.instance.settings.weekChal.makeFlip / kilkist;
			} else {
				fillCounts = (float)ProgressManager.instance.settings.monthChal.makeFlip / kilkist;
			}
			Fill.fillAmount = fillCounts;
		} else if (MT == MissionType.Kills) {
			int kilkist = 0;
			if (CT== ChallengsType.Day) {
				kilkist = ProgressManager.instance.settings.dailyChal [numberMission].kilkist;

			} else if (CT== ChallengsType.Week) {
				kilkist = ProgressManager.instance.settings.weekChal.kilkist;
			} else {
				kilkist = ProgressManager.instance.settings.monthChal.kilkist;
			}
			Opis.text = SmartLocalization.LanguageManager.Instance.GetTextValue("KILL * ENEMIES").Replace("*", kilkist.ToString());
			IcoMissions [2].SetActive (true);
			float fillCounts = 0;
			if (CT== ChallengsType.Day) {
				fillCounts = (float)ProgressManager.instance.settings.dailyChal [numberMission].killEnemy / kilkist;
				Fill.fillAmount = (float)ProgressManager.instance.settings.dailyChal [numberMission].killEnemy / kilkist;
			} else if (CT== ChallengsType.Week) {
				fillCounts = (float)ProgressManager.instance.settings.weekChal.killEnemy / kilkist;
				Fill.fillAmount = (float)ProgressManager.instance.settings.weekChal.killEnemy / kilkist;
			} else {
				fillCounts = (float)ProgressManager.instance.settings.monthChal.killEnemy / kilkist;
				Fill.fillAmount = (float)ProgressManager.instance.settings.monthChal.killEnemy / kilkist;
			}
		}
	}
	/// <summary>
	/// Credits the reward once, switches the card to its completed state and persists the result.
	/// It is reached from GoToLevel only while the entry is not completed and takeRevards is set.
	/// </summary>
	public void takeReward(){
		// Exit stays blocked while the reward animation plays; the exit coroutine re-enables it
		// after three seconds.
		Exit.interactable = false;
		// RT decides where the amount goes: Coin adds to game.currency, Fuel goes through
		// GameEnergyLogic.AddFuel, and anything else adds to game.freespins. The label is
		// rewritten with the same revard value.
		if (RT == RewardType.Coin) {
			if (CT== ChallengsType.Day) {
				ProgressManager.instance.game.currency += ProgressManager.instance.settings.dailyChal[numberMission].revard;
				RewardColl.text = ProgressManager.instance.settings.dailyChal[numberMission].revard.ToString();
			} else if (CT== ChallengsType.Week) {
				ProgressManager.instance.game.currency += ProgressManager.instance.settings.weekChal.revard;
				RewardColl.text =  ProgressManager.instance.settings.weekChal.revard.ToString();
			} else {
				ProgressManager.instance.game.currency += ProgressManager.instance.settings.monthChal.revard;
				RewardColl.text = ProgressManager.instance.settings.monthChal.revard.ToString();
			}
				
		} else if (RT == RewardType.Fuel) {
			if (CT== ChallengsType.Day) {
				GameEnergyLogic.instance.AddFuel(ProgressManager.instance.settings.dailyChal[numberMission].revard);
				RewardColl.text = ProgressManager.instance.settings.dailyChal[numberMission].revard.ToString();
			} else if (CT== ChallengsType.Week) {
				GameEnergyLogic.instance.AddFuel(ProgressManager.instance.settings.weekChal.revard);
				RewardColl.text =  ProgressManager.instance.settings.weekChal.revard.ToString();
			} else {
				GameEnergyLogic.instance.AddFuel(ProgressManager.instance.settings.monthChal.revard);
				RewardColl.text = ProgressManager.instance.settings.monthChal.revard.ToString();
			}
		} else {
			if (CT== ChallengsType.Day) {
				ProgressManager.instance.game.freespins += ProgressManager.instance.settings.dailyChal[numberMission].revard;
				RewardColl.text = ProgressManager.instance.settings.dailyChal[numberMission].revard.ToString();
			} else if (CT== ChallengsType.Week) {
				ProgressManager.instance.game.freespins += ProgressManager.instance.settings.weekChal.revard;
				RewardColl.text =  ProgressManager.instance.settings.weekChal.revard.ToString();
			} else {
				ProgressManager.instance.game.freespins += ProgressManager.instance.settings.monthChal.revard;
				RewardColl.text = ProgressManager.instance.settings.monthChal.revard.ToString();
			}	
		}
		// get_reward plays the claim effect on the whole card. completed_on switches the action
		// button to its completed look.
		ControllerGlobal.SetTrigger (get_reward);
		ControllerBtn.SetTrigger(completed_on);
		// Marks the entry completed and sets every counter to 1000000. This keeps every progress
		// check at or above any kilkist up to that size, and keeps the bar full, whichever mission
		// type the entry uses.
		if (CT== ChallengsType.Day) {
			ProgressManager.instance.settings.dailyChal [numberMission].Completed = true;
			ProgressManager.instance.settings.dailyChal [numberMission].collectedCoins = 1000000;
			ProgressManager.instance.settings.dailyChal [numberMission].collectedCup = 1000000;
			ProgressManager.instance.settings.dailyChal [numberMission].killEnemy = 1000000;
			ProgressManager.instance.settings.dailyChal [numberMission].makeFlip = 1000000;
		} else if (CT== ChallengsType.Week) {
			ProgressManager.instance.settings.weekChal.Completed = true;
			ProgressManager.instance.settings.weekChal.collectedCoins = 1000000;
			ProgressManager.instance.settings.weekChal.collectedCup = 1000000;
			ProgressManager.instance.settings.weekChal.killEnemy = 1000000;
			ProgressManager.instance.settings.weekChal.makeFlip = 1000000;
		} else {
			ProgressManager.instance.settings.monthChal.Completed = true;
			ProgressManager.instance.settings.monthChal.collectedCoins = 1000000;
			ProgressManager.instance.settings.monthChal.collectedCup = 1000000;
			ProgressManager.instance.settings.monthChal.killEnemy = 1000000;
			ProgressManager.instance.settings.monthChal.makeFlip = 1000000;
		}
		// Saves only after both the credit and the completion flag are set, so the two are
		// persisted together.
		ProgressManager.SaveAll ();
		StartCoroutine (exit ());
	}
	/// <summary>
	/// WaitForSeconds uses scaled time. If this GameObject is disabled before three seconds pass,
	/// Unity stops the coroutine and Exit stays non-interactable until something else re-enables
	/// it.
	/// </summary>
	IEnumerator exit(){
		yield return new WaitForSeconds (3f);

			Exit.interactable = true;
	
	}


	/// <summary>
	/// Action for the card's button. A completed entry does nothing, a reached target claims the
	/// reward, and otherwise a level is loaded for the mission.
	/// </summary>
	public void GoToLevel(){
		
		bool completes = false;
		if (CT== ChallengsType.Day) {
			completes = ProgressManager.instance.settings.dailyChal [numberMission].Completed;
		} else if (CT== ChallengsType.Week) {
			completes = ProgressManager.instance.settings.weekChal.Completed;
		} else {
			completes = ProgressManager.instance.settings.monthChal.Completed;
		}
		if (!completes) {
			if (takeRevards) {
				takeReward ();
			} else {
				// Weekly and monthly challenges start their level directly. Daily challenges reach
				// the else branch and need the video callback first.
				if (CT==ChallengsType.Week || CT==ChallengsType.Month) {
					// chalengesStart and the period flags tell later game code which challenge is
					// running. forDailyStart carries numberMission for daily runs and 0 otherwise.
					ProgressManager.instance.settings.chalengesStart = true;
					if (CT== ChallengsType.Day) {
						ProgressManager.instance.settings.StartDailt = true;
						ProgressManager.instance.settings.StartMonth = false;
						ProgressManager.instance.settings.StartWeek = false;
						ProgressManager.instance.settings.forDailyStart = numberMission;
					} else if (CT== ChallengsType.Week) {
						ProgressManager.instance.settings.StartDailt = false;
						ProgressManager.instance.settings.StartMonth = false;
						ProgressManager.instance.settings.StartWeek = true;
						ProgressManager.instance.settings.forDailyStart = 0;
					} else {
						ProgressManager.instance.settings.StartDailt = false;
						ProgressManager.instance.settings.StartMonth = true;
						ProgressManager.instance.settings.StartWeek = false;
						ProgressManager.instance.settings.forDailyStart = 0;
					}
					int lvlS = 0;
					int packS = 0;
					


					Audio.Play("car_gas");
					// Each mission type gets a fixed level and a pack suffix, and exactly one
					// StartMissions flag is true. For example, Flips gives level 8 and suffix 4.
					if (MT == MissionType.Coins) {
						lvlS = 6;
						packS = 2;
						ProgressManager.instance.settings.StartMissionsCoin = true;
						ProgressManager.instance.settings.StartMissionsCups = false;
						ProgressManager.instance.settings.StartMissionsFlips = false;
						ProgressManager.instance.settings.StartMissionsKils = false;
					} else if (MT == MissionType.Cubki) {
						lvlS = 5;
						packS = 1;
						ProgressManager.instance.settings.StartMissionsCoin = false;
						ProgressManager.instance.settings.StartMissionsCups = true;
						ProgressManager.instance.settings.StartMissionsFlips = false;
						ProgressManager.instance.settings.StartMissionsKils = false;
					} else if (MT == MissionType.Flips) {
						lvlS = 8;
						packS = 4;
						ProgressManager.instance.settings.StartMissionsCoin = false;
						ProgressManager.instance.settings.StartMissionsCups = false;
						ProgressManager.instance.settings.StartMissionsFlips = true;
						ProgressManager.instance.settings.StartMissionsKils = false;
					} else if (MT == MissionType.Kills) {
						lvlS = 7;
						packS = 3;
						ProgressManager.instance.settings.StartMissionsCoin = false;
						ProgressManager.instance.settings.StartMissionsCups = false;
						ProgressManager.instance.settings.StartMissionsFlips = false;
						ProgressManager.instance.settings.StartMissionsKils = true;
					}
					// The level is stored as a byte. fullPack joins the unmapped active_pack with
					// the suffix; for example, active_pack 3 with Kills gives "3_3" and level 7.
					ProgressManager.instance.levels.active_level = (byte)lvlS;
					string	fullPack = string.Format ("{0}_{1}", ProgressManager.instance.levels.active_pack ,packS.ToString() );
					GameManager.instance.LoadLevel(fullPack, true );

				}else {
					// The level loads only when the callback receives true. On false no flags
					// change and nothing loads, so the player stays on the card.
					GameManager.instance.ShowSpilVideo(false, x => {
						if(x){
							ProgressManager.instance.settings.chalengesStart = true;
							if (CT== ChallengsType.Day) {
								ProgressManager.instance.settings.StartDailt = true;
								ProgressManager.instance.settings.StartMonth = false;
								ProgressManager.instance.settings.StartWeek = false;
								ProgressManager.instance.settings.forDailyStart = numberMission;
							} else if (CT== ChallengsType.Week) {
								ProgressManager.instance.settings.StartDailt = false;
								ProgressManager.instance.settings.StartMonth = false;
								ProgressManager.instance.settings.StartWeek = true;
								ProgressManager.instance.settings.forDailyStart = 0;
							} else {
								ProgressManager.instance.settings.StartDailt = false;
								ProgressManager.instance.settings.StartMonth = true;
								ProgressManager.instance.settings.StartWeek = false;
								ProgressManager.instance.settings.forDailyStart = 0;
							}
							int lvlS = 0;
							int packS = 0;

							Audio.Play("car_gas");
							// Daily runs check Level(5).isOpen of the remapped pack. When it is
							// open they use the same level as the weekly path (6, 5, 8 or 7); when
							// it is closed they use the lower one (2, 1, 4 or 3). For example,
							// Coins with a closed level 5 loads level 2 in suffix 2.
							if (MT == MissionType.Coins) {
								if (ProgressManager.instance.levels.Pack (pack).Level(5).isOpen){
									lvlS = 6;
								}else{
									lvlS = 2;
								}
								packS = 2;
								ProgressManager.instance.settings.StartMissionsCoin = true;
								ProgressManager.instance.settings.StartMissionsCups = false;
								ProgressManager.instance.settings.StartMissionsFlips = false;
								ProgressManager.instance.settings.StartMissionsKils = false;
							} else if (MT == MissionType.Cubki) {
								if (ProgressManager.instance.levels.Pack (pack).Level(5).isOpen){
									lvlS = 5;
								}else{
									lvlS = 1;
								}
								packS = 1;
								ProgressManager.instance.settings.StartMissionsCoin = false;
								ProgressManager.instance.settings.StartMissionsCups = true;
								ProgressManager.instance.settings.StartMissionsFlips = false;
								ProgressManager.instance.settings.StartMissionsKils = false;
							} else if (MT == MissionType.Flips) {
								if (ProgressManager.instance.levels.Pack (pack).Level(5).isOpen){
									lvlS = 8;
								}else{
									lvlS = 4;
								}
								packS = 4;
								ProgressManager.instance.settings.StartMissionsCoin = false;
								ProgressManager.instance.settings.StartMissionsCups = false;
								ProgressManager.instance.settings.StartMissionsFlips = true;
								ProgressManager.instance.settings.StartMissionsKils = false;
							} else if (MT == MissionType.Kills) {
								if (ProgressManager.instance.levels.Pack (pack).Level(5).isOpen){
									lvlS = 7;
								}else{
									lvlS = 3;
								}
								packS = 3;
								ProgressManager.instance.settings.StartMissionsCoin = false;
								ProgressManager.instance.settings.StartMissionsCups = false;
								ProgressManager.instance.settings.StartMissionsFlips = false;
								ProgressManager.instance.settings.StartMissionsKils = true;
							}
							ProgressManager.instance.levels.active_level = (byte)lvlS;
							// The scene name still uses active_pack, not the remapped pack value.
							string	fullPack = string.Format ("{0}_{1}", ProgressManager.instance.levels.active_pack ,packS.ToString() );
							GameManager.instance.LoadLevel(fullPack, true );
						}
					});
				}
			}
		}
	}

	/// <summary>
	/// Decides whether the card is claimable or already completed and drives the animators to
	/// match. It only ever sets takeRevards to true.
	/// </summary>
	void Check(){
		bool completes = false;
		if (CT== ChallengsType.Day) {
			completes = ProgressManager.instance.settings.dailyChal [numberMission].Completed;
		} else if (CT== ChallengsType.Week) {
			completes = ProgressManager.instance.settings.weekChal.Completed;
		} else if (CT== ChallengsType.Month) {
			completes = ProgressManager.instance.settings.monthChal.Completed;
		}
		// reward_on fires only for an incomplete entry whose counter for MT is at least kilkist.
		// For example, 5 makeFlip with a target of 5 arms the claim, but 4 does not. If MT matches
		// none of the four types, nothing happens.
		if (!completes) {
			if (MT == MissionType.Coins) {
				if (CT== ChallengsType.Day) {
					if (ProgressManager.instance.settings.dailyChal [numberMission].collectedCoins >= ProgressManager.instance.settings.dailyChal [numberMission].kilkist) {
						takeRevards = true;
						ControllerBtn.SetTrigger(reward_on);
					}
				} else if (CT== ChallengsType.Week) {
					if (ProgressManager.instance.settings.weekChal.collectedCoins >= ProgressManager.instance.settings.weekChal.kilkist) {
						takeRevards = true;
						ControllerBtn.SetTrigger(reward_on);
					}
				} else if (CT== ChallengsType.Month) {
					if (ProgressManager.instance.settings.monthChal.collectedCoins >= ProgressManager.instance.settings.monthChal.kilkist) {
						takeRevards = true;
						ControllerBtn.SetTrigger(reward_on);
					}
				}
			} else if (MT == MissionType.Cubki) {
				if (CT== ChallengsType.Day) {
					if (ProgressManager.instance.settings.dailyChal [numberMission].collectedCup >= ProgressManager.instance.settings.dailyChal [numberMission].kilkist) {
						takeRevards = true;
						ControllerBtn.SetTrigger(reward_on);
					}
				} else if (CT== ChallengsType.Week) {
					if (ProgressManager.instance.settings.weekChal.collectedCup >= ProgressManager.instance.settings.weekChal.kilkist) {
						takeRevards = true;
						ControllerBtn.SetTrigger(reward_on);
					}
				} else if (CT== ChallengsType.Month) {
					if (ProgressManager.instance.settings.monthChal.collectedCup >= ProgressManager.instance.settings.monthChal.kilkist) {
						takeRevards = true;
						ControllerBtn.SetTrigger(reward_on);
					}
				}
			} else if (MT == MissionType.Flips) {
				if (CT== ChallengsType.Day) {
					if (ProgressManager.instance.settings.dailyChal [numberMission].makeFlip >= ProgressManager.instance.settings.dailyChal [numberMission].kilkist) {
						takeRevards = true;
						ControllerBtn.SetTrigger(reward_on);
					}
				} else if (CT== ChallengsType.Week) {
					if (ProgressManager.instance.settings.weekChal.makeFlip >= ProgressManager.instance.settings.weekChal.kilkist) {
						takeRevards = true;
						ControllerBtn.SetTrigger(reward_on);
					}
				} else if (CT== ChallengsType.Month) {
					if (ProgressManager.instance.settings.monthChal.makeFlip >= ProgressManager.instance.settings.monthChal.kilkist) {
						takeRevards = true;
						ControllerBtn.SetTrigger(reward_on);
					}
				}
			} else if (MT == MissionType.Kills) {
				if (CT== ChallengsType.Day) {
					if (ProgressManager.instance.settings.dailyChal [numberMission].killEnemy >= ProgressManager.instance.settings.dailyChal [numberMission].kilkist) {
						takeRevards = true;
						ControllerBtn.SetTrigger(reward_on);
					}
				} else if (CT== ChallengsType.Week) {
					if (ProgressManager.instance.settings.weekChal.killEnemy >= ProgressManager.instance.settings.weekChal.kilkist) {
						takeRevards = true;
						ControllerBtn.SetTrigger(reward_on);
					}
				} else if (CT== ChallengsType.Month) {
					if (ProgressManager.instance.settings.monthChal.killEnemy >= ProgressManager.instance.settings.monthChal.kilkist) {
						takeRevards = true;
						ControllerBtn.SetTrigger(reward_on);
					}
				}
			} 
		}else {
			// A completed entry jumps both animators to their completed states by hash, with a
			// normalized transition duration of 1, instead of replaying the claim triggers.
			ControllerGlobal.CrossFade(Animator.StringToHash("Challenges_completed_effect2"), 1);
			ControllerBtn.CrossFade(Animator.StringToHash("challenges_actionBtn_completed_on2"), 1);
		}
	}

	/// <summary>
	/// CT compares against these values to pick the dailyChal entry, weekChal or monthChal.
	/// </summary>
	public enum ChallengsType {
		Day = 0,
		Week  = 1,
		Month  = 2
	}
		
	/// <summary>
	/// Selects the credit destination in takeReward and the IcoReward icon in INIT.
	/// </summary>
	public enum RewardType {
		Coin = 0,
		Fuel = 1,
		Spin = 2
	}


	/// <summary>
	/// Selects the progress counter, description text, icon, level and StartMissions flag. The
	/// numeric values do not match the IcoMissions indices.
	/// </summary>
	public enum MissionType {
		Coins = 0,
		Flips = 1,
		Cubki = 2,
		Kills = 3
	}
}
