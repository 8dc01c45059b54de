// Plain stand-in for the NGUI plug-in (written from the game's calls, not NGUI's code): animations
// played with a finish callback, delegates, a label and a scale tween.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
	public enum EnableCondition { DoNothing = 0, EnableThenPlay, IgnoreDisabledState }
	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
}

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback callback;
	public bool oneShot;

	public EventDelegate(Callback call)
	{
		callback = call;
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		EventDelegate d = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(d);
		return d;
	}

	/// <summary>Runs each delegate once; one-shot ones leave the list.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray())
		{
			if (d.oneShot) list.Remove(d);
			d.callback();
		}
	}
}

/// <summary>Plays an Animation and runs onFinished once the clip has ended.</summary>
public class ActiveAnimation : MonoBehaviour
{
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	Animation anim;
	AnimationOrTween.Direction direction;
	AnimationOrTween.DisableCondition disable;
	bool running;

	public static ActiveAnimation Play(Animation anim, AnimationOrTween.Direction playDirection)
	{
		return Play(anim, null, playDirection, AnimationOrTween.EnableCondition.DoNothing, AnimationOrTween.DisableCondition.DoNotDisable);
	}

	public static ActiveAnimation Play(Animation anim, string clipName, AnimationOrTween.Direction playDirection, AnimationOrTween.EnableCondition enableBeforePlay, AnimationOrTween.DisableCondition disableCondition)
	{
		if (enableBeforePlay == AnimationOrTween.EnableCondition.EnableThenPlay) anim.gameObject.SetActive(true);
		ActiveAnimation active = anim.GetComponent<ActiveAnimation>() ?? anim.gameObject.AddComponent<ActiveAnimation>();
		active.anim = anim;
		active.direction = playDirection;
		active.disable = disableCondition;
		active.running = true;
		// A null clipName plays a clip named "default", and every clip plays forward;
		// playDirection only decides when the object is switched off, whereas NGUI plays the
		// Animation's own default clip and plays Reverse backwards.
		anim.Play(clipName ?? "default");
		return active;
	}

	void Update()
	{
		if (!running || anim.isPlaying) return;
		running = false;
		EventDelegate.Execute(onFinished);
		if (disable != AnimationOrTween.DisableCondition.DoNotDisable && (int)disable == (int)direction) gameObject.SetActive(false);
	}
}

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;
}

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

	public Method method = Method.Linear;
	public float duration = 1f;
	protected float factor;

	protected float Eased
	{
		get
		{
			float t = Mathf.Clamp01(factor);
			switch (method)
			{
				// Quadratic curves here; NGUI's EaseIn, EaseOut and EaseInOut follow sine curves.
				case Method.EaseIn: return t * t;
				case Method.EaseOut: return 1f - (1f - t) * (1f - t);
				case Method.EaseInOut: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
				default: return t;
			}
		}
	}

	void Update()
	{
		factor = duration > 0f ? factor + Time.unscaledDeltaTime / duration : 1f;
		Apply();
		if (factor >= 1f) enabled = false;
	}

	protected abstract void Apply();
}

/// <summary>Tweens localScale from where it is to a target, in real time.</summary>
public class TweenScale : UITweener
{
	public Vector3 from, to;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = go.GetComponent<TweenScale>() ?? go.AddComponent<TweenScale>();
		tween.from = go.transform.localScale;
		tween.to = scale;
		tween.duration = duration;
		tween.factor = 0f;
		tween.enabled = true;
		if (duration <= 0f)
		{
			go.transform.localScale = scale;
			tween.enabled = false;
		}
		return tween;
	}

	protected override void Apply()
	{
		transform.localScale = Vector3.Lerp(from, to, Eased);
	}
}
