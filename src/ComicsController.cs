/*
 * Plays a comic intro by starting five panel animations forward, one after another, from a
 * coroutine launched in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ComicsController : MonoBehaviour {
	
	/// <summary>
	/// Needs at least five entries; PlayAnim reads indexes 0 to 4 and throws if fewer exist.
	/// </summary>
	public List<Animation> animationList = new List<Animation>();
	// Use this for initialization
	public void Start () {
		StartCoroutine(PlayAnim());
	}
	
	public IEnumerator PlayAnim() {
		// Panels start at 0.3, 1.3, 2.3, 3.3 and 3.8 seconds.
		yield return new WaitForSeconds(0.3f);
		ActiveAnimation.Play(animationList[0], AnimationOrTween.Direction.Forward);
		yield return new WaitForSeconds(1);
		ActiveAnimation.Play(animationList[1], AnimationOrTween.Direction.Forward);
		yield return new WaitForSeconds(1);
		ActiveAnimation.Play(animationList[2], AnimationOrTween.Direction.Forward);
		yield return new WaitForSeconds(1);
		ActiveAnimation.Play(animationList[3], AnimationOrTween.Direction.Forward);
		yield return new WaitForSeconds(0.5f);
		ActiveAnimation.Play(animationList[4], AnimationOrTween.Direction.Forward);
	}
	
	public void LoadLevelsGallery()
	{
		
	}
	
}
