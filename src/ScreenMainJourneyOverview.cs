/*
 * Animates the journey overview: a horizontal line grows while one entry per journey stop appears
 * along it, then a yellow marker slides from the previous stop to the current one. OnEnable
 * destroys entries left from the last showing, rewinds both animation players and restarts
 * Animate. Animate starts one AddEntry coroutine per index. Each instantiates its entry at once,
 * adds it to the shared entries list and reveals it when the line should reach its position.
 * Continue restarts DoContinue, which either hands off to the black-hole minigame or animates the
 * screen out and explores the current entry's solar system.
 */
using System.Collections;
using System.Collections.Generic;
using GUINodes;
using UnityEngine;

public class ScreenMainJourneyOverview : ScreenInterstellar
{
	[SerializeField]
	private int pixelOffsetEven;

	[SerializeField]
	private int pixelOffsetUneven;

	[SerializeField]
	private GameObject solarSystemEntryPrefab;

	[SerializeField]
	private GameObject blackholeEntryPrefab;

	[SerializeField]
	private UISprite horizontalLine;

	[SerializeField]
	private UIAnimationPlayer horizontalLinePlayer;

	[SerializeField]
	private UIScaleAnimation horizontalLineAnimation;

	[SerializeField]
	private GameObject entriesRoot;

	[SerializeField]
	private GameObject yellowMarker;

	[SerializeField]
	private float yellowMarkerDuration;

	[SerializeField]
	private UIAnimationPlayer yellowMarkerPlayer;

	private int originalLineWidth;

	private List<JourneyEntryUI> entries;

	/// <summary>
	/// Fixed at five stops; the spacing formulas divide by NumberOfSystems - 1, so positions span
	/// four gaps.
	/// </summary>
	private int NumberOfSystems => 5;

	public void Continue()
	{
		StopCoroutine("DoContinue");
		StartCoroutine("DoContinue");
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		CleanUp();
		horizontalLinePlayer.SampleBegin();
		yellowMarkerPlayer.SampleBegin();
		StopCoroutine("Animate");
		StartCoroutine("Animate");
	}

	protected override void Awake()
	{
		base.Awake();
		originalLineWidth = horizontalLine.width;
	}

	private IEnumerator Animate()
	{
		yield return null;
		// Half-second pause before the line starts growing.
		Timer t = new Timer(0.5f, resetOnConsecutiveStart: true);
		while (t)
		{
			yield return null;
		}
		horizontalLinePlayer.Play();
		for (int i = 0; i < NumberOfSystems; i++)
		{
			StartCoroutine(AddEntry(i));
		}
		int currentIndex = 0;
		// Each AddEntry adds its entry before its first yield, so the list is filled when this
		// runs; if no entry is current, currentIndex stays 0.
		for (int k = 0; k < entries.Count; k++)
		{
			if (entries[k].IsCurrent)
			{
				currentIndex = k;
				break;
			}
		}
		// The marker starts one stop before the current one, clamped to 0; for example, current
		// index 3 starts it at stop 2.
		int previousIndex = Mathf.Max(0, currentIndex - 1);
		yellowMarker.transform.localPosition = Vector3.right * GetHorizontalOffset(previousIndex);
		bool markerInitialized = false;
		// Line progress at which the marker appears: stop 2 of 5 gives 2 / 4 = 0.5.
		float initMarkerProgress = (float)previousIndex / (NumberOfSystems - 1);
		while (horizontalLinePlayer.playing)
		{
			if (!markerInitialized && horizontalLinePlayer.progress >= initMarkerProgress)
			{
				markerInitialized = true;
				yellowMarkerPlayer.Play();
			}
			yield return null;
		}
		// Waits for the marker's own show animation before sliding it to the current stop.
		while (yellowMarkerPlayer.playing)
		{
			yield return null;
		}
		StartCoroutine(MoveYellowMarker(Vector3.right * GetHorizontalOffset(currentIndex)));
	}

	private IEnumerator AddEntry(int index)
	{
		if (JourneyManager.currentJourney == null)
		{
			Debug.LogError("[SCREENMAINJOURNEYOVERVIEW] No currentJourney!");
			yield break;
		}
		JourneyData.JourneyEntry? data = JourneyManager.currentJourney.GetEntry(index);
		// The per-stop delay follows the line's pace: with a duration of 2 and five stops, entry 3
		// shows after 3 × 0.5 = 1.5 seconds.
		float waitTime = horizontalLineAnimation.duration / (NumberOfSystems - 1);
		Timer t = new Timer(waitTime * index, resetOnConsecutiveStart: true);
		bool even = index % 2 == 0;
		// Solar systems alternate between the even and uneven vertical offsets by index; black
		// holes sit on the line at 0.
		int verticalOffset = ((!data.Value.isBlackHole) ? (even ? pixelOffsetEven : pixelOffsetUneven) : 0);
		float horizontalOffset = GetHorizontalOffset(index);
		// Matching the journey's current entry marks this one as current, which Animate uses to
		// place the marker.
		bool isCurrentEntry = JourneyManager.currentJourneyEntry.Value.Equals(data);
		GameObject entry = null;
		JourneyEntryUI entryUI = null;
		if (data.Value.isBlackHole)
		{
			entry = (GameObject)Object.Instantiate(blackholeEntryPrefab);
			entryUI = entry.GetComponent<BlackHoleEntryUI>();
		}
		else
		{
			entry = (GameObject)Object.Instantiate(solarSystemEntryPrefab);
			entryUI = entry.GetComponent<SolarSystemEntryUI>();
			(entryUI as SolarSystemEntryUI).VerticalOffset = verticalOffset;
		}
		entryUI.IsCurrent = isCurrentEntry;
		if (data.HasValue)
		{
			entryUI.Data = data;
		}
		// Added before the wait, so Animate and CleanUp see the entry while it is still hidden.
		entries.Add(entryUI);
		while (t)
		{
			yield return null;
		}
		entryUI.Show();
		// Parenting, position and scale are set only after the wait, and scale is reset to one
		// after reparenting.
		entry.transform.parent = entriesRoot.transform;
		entry.transform.localPosition = Vector3.zero + Vector3.right * horizontalOffset + Vector3.up * verticalOffset;
		entry.transform.localScale = Vector3.one;
		UIPanel panel = entry.GetComponent<UIPanel>();
		// A UIPanel on the prefab is removed once the entry sits under entriesRoot.
		if (panel != null)
		{
			Object.Destroy(panel);
		}
	}

	private IEnumerator MoveYellowMarker(Vector3 finalPos)
	{
		Timer t = new Timer(yellowMarkerDuration, resetOnConsecutiveStart: true);
		Vector3 currentPos = yellowMarker.transform.localPosition;
		while (t)
		{
			// Moves the marker from its start position to finalPos with cubic easing; the
			// assignment after the loop snaps it exactly there when the timer ends.
			float easedProgress = Easing.EaseInOutCubic(0f, 1f, t.progress);
			yellowMarker.transform.localPosition = Vector3.Lerp(currentPos, finalPos, easedProgress);
			yield return null;
		}
		yellowMarker.transform.localPosition = finalPos;
	}

	private void CleanUp()
	{
		if (entries != null)
		{
			foreach (JourneyEntryUI element in entries)
			{
				Object.Destroy(element.gameObject);
			}
		}
		entries = new List<JourneyEntryUI>();
	}

	/// <summary>
	/// Maps an index to a share of the line width recorded in Awake: with width 800, index 1 gives
	/// 1 / 4 × 800 = 200.
	/// </summary>
	private float GetHorizontalOffset(int index)
	{
		float lerpValue = (float)index / (NumberOfSystems - 1);
		return Mathf.Lerp(0f, originalLineWidth, lerpValue);
	}

	private IEnumerator DoContinue()
	{
		// A black-hole entry goes to the minigame and skips both the outro and exploring.
		if (JourneyManager.currentJourneyEntry.Value.isBlackHole)
		{
			SendUIEvent(GUINodesMachineType.MAIN, new MainBlackholeMinigameConditionEvent());
			yield break;
		}
		StartCoroutine("AnimateScreenOut");
		// Waits out CalculatedTransitionTime so the screen-out animation runs before exploring
		// starts.
		Timer t = new Timer(CalculatedTransitionTime, resetOnConsecutiveStart: true);
		while (t)
		{
			yield return null;
		}
		ExploreManager.Explore(JourneyManager.currentJourneyEntry.Value.solarSystemData);
	}
}
