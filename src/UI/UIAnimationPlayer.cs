using System.Collections;
using UnityEngine;

/// <summary>
/// Plays the UIAnimations on this object, or the ones set in the inspector, together in real time,
/// so they also run while the game is paused. Progress runs from 0 to 1 over the longest duration.
/// </summary>
public class UIAnimationPlayer : MonoBehaviour
{
	public enum PlayDirection { Forward, Backward }

	[SerializeField]
	private UIAnimation[] animations;

	private Coroutine run;

	public PlayDirection Direction { get; set; }

	public bool playing { get; private set; }

	public float progress { get; private set; }

	private UIAnimation[] Animations
	{
		get
		{
			if (animations == null || animations.Length == 0)
				animations = GetComponents<UIAnimation>();
			return animations;
		}
	}

	/// <summary>
	/// The longest duration among the animations, in seconds.
	/// </summary>
	public float duration
	{
		get
		{
			float longest = 0f;
			foreach (UIAnimation animation in Animations)
				longest = Mathf.Max(longest, animation.duration);
			return longest;
		}
	}

	/// <summary>
	/// Plays from the current progress to the end of the direction, or from the other end when it is
	/// already there. The returned coroutine ends with the play; an inactive player does not play.
	/// </summary>
	public Coroutine Play()
	{
		if (run != null)
			StopCoroutine(run);
		run = StartCoroutine(Run());
		return run;
	}

	public void SampleBegin()
	{
		Sample(0f);
	}

	public void SampleEnd()
	{
		Sample(1f);
	}

	private IEnumerator Run()
	{
		playing = true;
		float end = Direction == PlayDirection.Forward ? 1f : 0f;
		if (progress == end)
			Sample(1f - end);
		while (progress != end)
		{
			yield return null;
			float length = duration;
			Sample(length > 0f ? Mathf.MoveTowards(progress, end, Time.unscaledDeltaTime / length) : end);
		}
		playing = false;
	}

	/// <summary>
	/// Each animation gets its own fraction of the time played, so a shorter one finishes early.
	/// </summary>
	private void Sample(float playerProgress)
	{
		progress = playerProgress;
		float time = progress * duration;
		foreach (UIAnimation animation in Animations)
			animation.Sample(animation.duration > 0f ? Mathf.Clamp01(time / animation.duration) : progress);
	}

	private void OnDisable()
	{
		// Deactivation ends the coroutine, so the play counts as stopped.
		playing = false;
	}
}
