using UnityEngine;
using SLinq;

/// <summary>
/// Shows the next patch for completed journeys on the journey result: the first one still locked,
/// or the last one once all are earned, with its progress.
/// </summary>
public class JourneyResultPatchUI : MonoBehaviour
{
	[SerializeField] private UISprite sprite;
	[SerializeField] private UILabel title;
	[SerializeField] private UISlider progressBar;

	public void Refresh()
	{
		PatchUnlockable[] journeyPatches = PatchesLibrary.Patches.Where(p => p.TrackerType == typeof(JourneysCompletedTracker)).ToArray();
		gameObject.SetActive(journeyPatches.Length > 0);
		if (journeyPatches.Length == 0)
		{
			return;
		}
		PatchUnlockable patch = journeyPatches.Where(p => p.IsLocked()).FirstOrDefault() ?? journeyPatches[journeyPatches.Length - 1];
		sprite.spriteName = patch.SpriteName;
		title.text = patch.Title;
		title.SetParameter(patch.LocKeyToReplace, new UnlocalizedStringItem(Mathf.RoundToInt(patch.RequiredAmount).ToString(), StringItem.Effect.ForcedUpper));
		progressBar.value = patch.Progress;
	}
}
