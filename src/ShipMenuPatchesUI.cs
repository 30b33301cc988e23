using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the patches unlocked most recently, newest first, one per sprite slot; empty slots are
/// hidden.
/// </summary>
public class ShipMenuPatchesUI : MonoBehaviour
{
	[SerializeField] private UISprite[] patchSprites;

	private List<string> latestPatches = new List<string>();

	void Awake()
	{
		GameEvents.Subscribe<PatchUnlockedEvent>(PatchUnlocked);
	}

	void OnDestroy()
	{
		GameEvents.Unsubscribe<PatchUnlockedEvent>(PatchUnlocked);
	}

	void PatchUnlocked(PatchUnlockedEvent evt)
	{
		latestPatches.Insert(0, evt.PatchId);
	}

	public void ClearLatestPatches()
	{
		latestPatches.Clear();
	}

	public void Refresh()
	{
		for (int i = 0; i < patchSprites.Length; i++)
		{
			bool shown = i < latestPatches.Count;
			patchSprites[i].gameObject.SetActive(shown);
			if (shown)
			{
				patchSprites[i].spriteName = PatchesLibrary.GetPatch(latestPatches[i]).SpriteName;
			}
		}
	}
}
