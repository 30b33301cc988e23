/*
 * Extension methods that read and write a patch's saved record through its PatchId. A saved record
 * that is Active counts as locked when the item StartsLocked. Unlock clears Active, fills Progress
 * to RequiredAmount and marks the patch new. It then syncs, raises PatchUnlockedEvent and saves
 * the profile.
 */
using UnityEngine;

public static class ITSUnlockableAPI {

	public static void Unlock(this PatchUnlockable item) {
		// Guarding on IsLocked means a second call does nothing, so the event fires and the save
		// happens once per unlock.
		if (item.IsLocked()) {

			var patch = InterstellarProfileManager.CurrentSaveGame.GameData.GetPatch(item.PatchId);
			patch.Active = false;
			patch.Progress = item.RequiredAmount;
			patch.IsNew = true;

			BraroLinPatchSyncer.Sync();
			GameEvents.Invoke(new PatchUnlockedEvent(item.PatchId));
			InterstellarProfileManager.SaveGameData(InterstellarProfileManager.CurrentSaveGame.Profile, null);
		}
	}

	public static bool IsLocked(this PatchUnlockable item) {
		var patch = InterstellarProfileManager.CurrentSaveGame.GameData.GetPatch(item.PatchId);
		return item.StartsLocked && patch.Active;
	}

	static void Lock(this PatchUnlockable item) {
		var patch = InterstellarProfileManager.CurrentSaveGame.GameData.GetPatch(item.PatchId);
		patch.Active = true;
		patch.Progress = 0;
	}
}
