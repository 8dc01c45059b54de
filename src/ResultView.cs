/*
 * Shows the end-of-level results panel and animates its coin figures. ShowResultView runs each
 * star award with coins in turn: SetStars lights the star, then the running total counts up. After
 * that, the collectible, enemy and final total counters start together. All counting goes through
 * SetCoins with a fixed number of steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResultView : MonoBehaviour {
	
	public GameObject[] stars = new GameObject[3];
	public UILabel collectedCoins;
	public UILabel headBounty;
	public UILabel total;
	public GameObject[] particles = new GameObject[3];
	public UILabel[] starsCoins = new UILabel[3];
	
	// количество промежуточных подсчетов
	private int countSteps = 50;
	
	public IEnumerator ShowResultView(bool first, bool missionWin, int firstPlaceCoins, int missionCoins, int collCoins, int enemiesCoins) {
		
		yield return new WaitForEndOfFrame();
		
		gameObject.SetActive(true);
		
		// первые три звезды
		if (firstPlaceCoins > 0) {
			yield return StartCoroutine(SetStars(0, firstPlaceCoins));
			// Yielded, so the second award starts only after the total reaches firstPlaceCoins.
			yield return StartCoroutine(SetCoins(0, firstPlaceCoins, total, Color.white));
		}
		else {
			// With no coins for this award, the star shows only if the flag is set, and its coin
			// label is hidden.
			stars[0].SetActive(first);
			starsCoins[0].gameObject.SetActive(false);
		}
		
		// вторые три звезды
		if (missionCoins > 0) {
			yield return StartCoroutine(SetStars(1, missionCoins));
			// The total continues from the first award's value rather than from zero.
			yield return StartCoroutine(SetCoins(firstPlaceCoins, firstPlaceCoins + missionCoins, total, Color.white));
		}
		else {
			stars[1].SetActive(missionWin);
			starsCoins[1].gameObject.SetActive(false);
		}
		
		// коллекционные предметы
		StartCoroutine(SetCoins(0, collCoins, collectedCoins, Color.white));
		
		// убитые враги
		StartCoroutine(SetCoins(0, enemiesCoins, headBounty, Color.white));
		
		// These three counters start without yielding, so they run side by side; the total resumes
		// from the star awards' sum.
		StartCoroutine(SetCoins(firstPlaceCoins + missionCoins, collCoins + enemiesCoins + firstPlaceCoins + missionCoins, total, Color.white));
	}
	
	public IEnumerator SetStars(int star, int coins) {
		
		Audio.PlayAsync("game_finish_stars");
		
		if (stars[star] != null)
		{
			stars[star].SetActive(true);
		    particles[star].SetActive(true);
		    RunActor(stars[star].GetComponent<Animation>(), true);
			StartCoroutine(SetCoins(0, coins, starsCoins[star], Color.yellow));
			
			// Holds for one second while the star's coin label counts in parallel.
			yield return WaitForRealSeconds(1.0f);
		}
	}
	
	public IEnumerator SetCoins(int prev, int total, UILabel coinLabel, Color labelColor) {
		
		// Step comes from the target, not from total minus prev; e.g. total 120 gives 2, so 0, 2,
		// …, 118, then 120; total 30 gives 0, raised to 1.
		int add = total/countSteps; // количество
		
		if (add < 1) { add = 1; }
		string audioID = Audio.Play("game_finish_scoring", 1f, false, false);
		
		// The extra add lets the loop pass total, which is then clamped to exactly total; if prev
		// already meets total, the label is set once with no wait.
		for (int current = prev; current < total + add; current += add) {
			if (current >= total) {
				current = total;
				coinLabel.text = current.ToString();
				coinLabel.color = labelColor;
				Audio.Stop(audioID);
				break;
			}
			else {
				coinLabel.text = current.ToString();
				coinLabel.color = labelColor;
				yield return WaitForRealSeconds(0.01f);
			}
		}
		Audio.Stop(audioID);
	}
	
	private void RunActor(Animation animation, bool isForward, EventDelegate.Callback callBack = null) {
	    List<Animation> animations = new List<Animation>();
	    animations.Add(animation);
	    RunActor(animations, isForward, callBack);
	}

	/// <summary>
	/// A callback, if given, is attached to each played animation's finish event.
	/// </summary>
	private void RunActor(List<Animation> animations, bool isForward, EventDelegate.Callback callBack = null)
	{
	    AnimationOrTween.Direction direction = isForward ? AnimationOrTween.Direction.Forward : AnimationOrTween.Direction.Reverse;

	    foreach (Animation animation in animations)
	    {
	        if (animation != null)
	        {
	            ActiveAnimation activeAnimation = ActiveAnimation.Play(animation, direction);

	            if (callBack != null)
	            {
	                EventDelegate.Add(activeAnimation.onFinished, callBack, true);
	            }
	        }
	    }
	}
	
	public Coroutine WaitForRealSeconds(float time)
    {
        return StartCoroutine(WaitForRealSecondsImpl(time));
    }

    private IEnumerator WaitForRealSecondsImpl(float time)
    {
        float start = Time.realtimeSinceStartup;
        // Uses realtimeSinceStartup, so waits continue even when Time.timeScale is zero.
        while (Time.realtimeSinceStartup - start < time)
        {
            yield return null;
        }
    }
}
