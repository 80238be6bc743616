// Stand-in for the NGUI tweens the game uses (TweenPosition, TweenRotation, TweenScale,
// TweenVolume) and EventDelegate. A tween plays its factor from 0 to 1 (forward) or back to 0
// over its duration in unscaled time, then stops and calls onFinished.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventDelegate
{
	MonoBehaviour target;
	string method;
	public EventDelegate (MonoBehaviour target, string methodName) { this.target = target; method = methodName; }
	public void Execute ()
	{
		if (!Engine.Call (target, method)) Debug.LogError ("EventDelegate: " + method + " not found");
	}
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	public List<EventDelegate> onFinished = new List<EventDelegate> ();
	float factor;
	int direction = 1;

	public void PlayForward () { direction = 1; enabled = true; }
	public void PlayReverse () { direction = -1; enabled = true; }

	public void Update ()
	{
		factor = Mathf.Clamp01 (factor + direction * Time.unscaledDeltaTime / duration);
		Apply (factor);
		if (factor == (direction > 0 ? 1 : 0)) {
			enabled = false;
			foreach (var d in onFinished.ToList ()) d.Execute ();
		}
	}

	protected abstract void Apply (float f);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Apply (float f) => transform.localPosition = Vector3.Lerp (from, to, f);
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void Apply (float f) => transform.localRotation = Quaternion.Euler (Vector3.Lerp (from, to, f));
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Apply (float f) => transform.localScale = Vector3.Lerp (from, to, f);
}

public class TweenVolume : UITweener
{
	public float from = 1, to = 1;
	protected override void Apply (float f) => GetComponent<AudioSource> ().volume = Mathf.Lerp (from, to, f);
}
