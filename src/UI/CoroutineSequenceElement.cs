using System.Collections;
using UnityEngine;

/// <summary>
/// One step of an animated UI sequence: after its delay it plays its animation players together in
/// its direction, waits until all have finished, then runs the next element, if any. Timing is in
/// real time, so a sequence also runs while the game is paused.
/// </summary>
public class CoroutineSequenceElement : MonoBehaviour
{
	[SerializeField]
	private float delay;

	[SerializeField]
	private UIAnimationPlayer[] players;

	[SerializeField]
	private UIAnimationPlayer.PlayDirection direction;

	[SerializeField]
	private CoroutineSequenceElement next;

	/// <summary>
	/// Starts the sequence on this element's object; the returned coroutine ends with the last
	/// element.
	/// </summary>
	public Coroutine Run()
	{
		return StartCoroutine(RunSequence());
	}

	private IEnumerator RunSequence()
	{
		Timer timer = new Timer(delay, true);
		while (timer)
			yield return null;

		foreach (UIAnimationPlayer player in players)
		{
			player.Direction = direction;
			player.Play();
		}
		foreach (UIAnimationPlayer player in players)
		{
			while (player.playing)
				yield return null;
		}

		if (next != null)
			yield return next.Run();
	}
}
