/*
 * Pushes unlocked patches from the current save to the BraroLin web service, then tags each with
 * an environment id so later reads of the save skip it. Sync first checks that there is work and
 * that the enable_brarolin setting is on, then asks whether the user is logged in. On a yes,
 * SyncPatches posts challenge scores and then sends all level-up patch ids in one call. On a no,
 * it makes one login attempt per session, and that result returns to the same handler. Outside
 * UNITY_WEBPLAYER builds the BraroLin calls do nothing and never call back, so nothing past the
 * login check runs.
 */
using System.Collections.Generic;
using UnityEngine;

public static class BraroLinPatchSyncer {
    private const string ENVIRONMENT_ID = "MyW";

    /// <summary>
    /// The setting is read only when a candidate exists, because &amp;&amp; stops at a false left
    /// side; it defaults to false when unset.
    /// </summary>
    private static bool ShouldSync {
        get {
            return
                (PostScoreUnlockables.Length > 0 || LevelUpUnlockables.Length > 0) &&
                new Localization.Bool("settings", "enable_brarolin", false);
        }
    }

    /// <summary>
    /// Score candidates are the patches that GetPatchesWithoutEnvironment returns for the tag and
    /// whose library entry has a ChallengeId. Without a loaded save or game data the list is empty.
    /// </summary>
    private static PatchUnlockable[] PostScoreUnlockables {
        get {
            if (InterstellarProfileManager.CurrentSaveGame == null || InterstellarProfileManager.CurrentSaveGame.GameData == null) {
                return new PatchUnlockable[0];
            }

            var patches = InterstellarProfileManager.CurrentSaveGame.GameData.GetPatchesWithoutEnvironment(ENVIRONMENT_ID);
            var unlockables = new List<PatchUnlockable>();

            for (int i = 0; i < patches.Length; i++) {
                var patch = PatchesLibrary.GetPatch(patches[i].Id);
                if (patch != null && !string.IsNullOrEmpty(patch.ChallengeId)) {
                    unlockables.Add(patch);
                }
            }

            return unlockables.ToArray();
        }
    }

    private static PatchUnlockable[] LevelUpUnlockables {
        get {
            if (InterstellarProfileManager.CurrentSaveGame == null || InterstellarProfileManager.CurrentSaveGame.GameData == null) {
                return new PatchUnlockable[0];
            }

            var patches = InterstellarProfileManager.CurrentSaveGame.GameData.GetPatchesWithoutEnvironment(ENVIRONMENT_ID);
            var unlockables = new List<PatchUnlockable>();

            for (int i = 0; i < patches.Length; i++) {
                var patch = PatchesLibrary.GetPatch(patches[i].Id);
                if (patch != null && !string.IsNullOrEmpty(patch.PatchId)) {
                    unlockables.Add(patch);
                }
            }

            return unlockables.ToArray();
        }
    }

    /// <summary>
    /// This is static, so it lasts for the life of the process; after one failed login, later Sync
    /// calls stop at the login check.
    /// </summary>
    private static bool triedLoginThisSession = false;

    public static void Sync() {
        Debug.Log("BraroLinPatchSyncer Should sync: "+ShouldSync);
        if (ShouldSync) {
            BraroLin.IsLoggedIn(IsLoggedIn);
        }
    }

    private static void IsLoggedIn(bool loggedIn) {
        Debug.Log("BraroLinPatchSyncer IsLoggedIn: "+loggedIn);
        if (loggedIn) {
            SyncPatches();
        } else {
            if (!triedLoginThisSession) {
                triedLoginThisSession = true;
                BraroLin.DoLogIn(IsLoggedIn);
            }
        }
    }

    private static void SyncPatches() {
        PatchUnlockable[] unlockables = PostScoreUnlockables;
        for (int i = 0; i < unlockables.Length; i++) {
            BraroLin.PostScore(unlockables[i].ChallengeId, unlockables[i].ChallengeScore);
        }
        MarkAsSynced(unlockables);

        // This list is read again after the score patches are marked, so it reflects the tags just
        // added.
        unlockables = LevelUpUnlockables;
        var patchIds = new List<string>(unlockables.Length);
        for (int i = 0; i < unlockables.Length; i++) {
            patchIds.Add(unlockables[i].PatchId);
        }
        BraroLin.LevelUp(patchIds.ToArray());
        MarkAsSynced(unlockables);
    }

    private static void MarkAsSynced(PatchUnlockable[] unlockables) {
        for (int i = 0; i < unlockables.Length; i++) {
            // Marks by PatchId even for score patches; GetPatch adds the saved entry when there is
            // none, so every patch is marked.
            var patch = InterstellarProfileManager.CurrentSaveGame.GameData.GetPatch(unlockables[i].PatchId);
            patch.AddEnvironment(ENVIRONMENT_ID);
        }
    }
}
