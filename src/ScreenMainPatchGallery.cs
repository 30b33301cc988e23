/*
 * Builds a grid of patch entries, one prefab instance per PatchesLibrary entry, each paired with
 * the save game's PatchData. All entries are rebuilt when the user profile changes. On each enable
 * it marks the patches listed in Hub.Game.NewPatches as achieved and builds a sort string for
 * every entry. That string becomes the GameObject name, because the grid sorts alphabetically by
 * name. It then fills the earned/total label, marks patches as read, and selects the first grid
 * element at the end of the frame. A CheckedPatchEvent fills the detail panel with that patch's
 * text and sprite.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using SLinq;
using SLinq.Parallel;
using Primer;
using SpaghettiMachine.GUINodes;
using static Localization;
using System.Collections.Generic;
#pragma warning disable 618

public class ScreenMainPatchGallery : ScreenInterstellar 
{
    #region Editor
    [SerializeField]
    private UILabel patchesAchievedLabel;
    [SerializeField]
    private UILabel activePatchTitle;
    [SerializeField]
    private UILabel activePatchDescription;
    [SerializeField]
    private UISprite activePatchSprite;
    [SerializeField]
    private UIGrid grid;
    [SerializeField]
    private GameObject patchPrefab;
    [SerializeField]
    private float patchSize;
    #endregion

    #region fields
    /// <summary>
    /// Maps each spawned instance to the save record for its library entry. OnEnable finds an
    /// instance by comparing these values with a save record using !=.
    /// </summary>
    private Dictionary<GameObject, PatchData> patches = new Dictionary<GameObject, PatchData>();
    private int patchesAchieved;
    /// <summary>
    /// Kept in a field so that OnDestroy removes the same delegate that Awake added.
    /// </summary>
    private Action<InterstellarProfile> onUserProfileChanged;
    #endregion

    #region Getters & Setters
    #endregion

    #region Unity callbacks
    protected override void Awake()
    {
        base.Awake();

        GameEvents.Subscribe<CheckedPatchEvent>(OnPatchChecked);

        onUserProfileChanged = (profile) =>
        {
            // Every instance is destroyed and the map and count are reset before rebuilding, so no
            // entries from the previous profile stay in the grid.
            foreach(var patch in patches)
            {
                Destroy(patch.Key);
            }
            patches.Clear();
            patchesAchieved = 0;
            CreatePatches();
        };
        InterstellarProfileManager.onUserProfileChanged += onUserProfileChanged;

        CreatePatches();
    }

    protected void OnDestroy()
    {
        GameEvents.Unsubscribe<CheckedPatchEvent>(OnPatchChecked);
        InterstellarProfileManager.onUserProfileChanged -= onUserProfileChanged;
    }
	
    protected override void OnEnable ()
    {
        base.OnEnable();
        grid.sortMode = UIGrid.SortMode.SortedAlphabetically;
        // Turns every toggle off; the first grid element is switched back on at the end of the
        // frame by ActivateFirstPatch.
        patches.Keys.Foreach(x => x.GetComponent<UIToggle>().value = false);
        patchesAchieved = 0;

        // need to set whether the patches are active, which ones are new
        // for the patches the player has achieved, pad the ordering with "B" before the index
        // for the patches that are new, pad the ordering with "A"
        for (int i = 0; i < Hub.Game.NewPatches.Length; i++)
        {
            // The loop index i becomes the order string of the matching patch, so patches earlier
            // in NewPatches get smaller order strings.
            PatchData save = InterstellarProfileManager.CurrentSaveGame.GameData.GetPatch(Hub.Game.NewPatches[i].PatchId);
            foreach(var entry in patches)
            {
                if(save != entry.Value)
                {
                    continue;
                }
                // we found the patch, check for new status and active
                patchesAchieved++;
                PatchObject patchObj = entry.Key.GetComponent<PatchObject>();
                patchObj.newIcon.SetActive(save.IsNew);
                patchObj.greyOutArea.SetActive(false);
                patchObj.IsActive = true;
                patchObj.gridPosition = i.ToString();
                break;
            }
        }

        int index = 0;
        string zeroPadding = string.Empty;
        foreach(var patch in patches)
        {
            PatchObject patchObj = patch.Key.GetComponent<PatchObject>();
            // set the new status
            patchObj.newIcon.SetActive(patch.Value.IsNew);
            // set the ordering
            if(patch.Value.IsNew)
            {
                // "A" sorts before "B" and "C", so new patches lead the grid, then achieved ones,
                // then the rest. For example, a new patch at NewPatches index 3 becomes "A3".
                patchObj.gridPosition = "A" + patchObj.gridPosition;
            }
            else if(patchObj.IsActive)
            {
                patchObj.gridPosition = "B" + patchObj.gridPosition;
            }
            else
            {
                // Entries not yet achieved sort last, by library index. Each time a multiple of
                // ten is met, "99" is added to a padding that persists across the loop. For
                // example, index 9 gives "C99999", then with padding "99" index 10 gives
                // "C99999910", and with padding "9999" index 20 gives "C9999999920", so each later
                // block of ten sorts after the earlier ones.
                for(var i = 0; i < PatchesLibrary.Patches.Length; i++)
                {
                    if(PatchesLibrary.Patches[i].Title != patchObj.PatchTitle)
                    {
                        continue;
                    }
                    if(i % 10 == 0 && i != 0)
                    {
                        zeroPadding = zeroPadding + "99";
                    }
                    patchObj.gridPosition = "C9999" + zeroPadding + i.ToString();
                    break;
                }
               
            }
            // assign the name value as the grid sorts by the name of the gameObject
            patch.Key.name = patchObj.gridPosition;
            index++;
        }

        // Earned is the number of matches found in the NewPatches loop; total is the library size.
        patchesAchievedLabel.SetParameter("earned", new UnlocalizedStringItem(patchesAchieved.ToString(), StringItem.Effect.ForcedUpper));
        patchesAchievedLabel.SetParameter("total", new UnlocalizedStringItem(PatchesLibrary.Patches.Length.ToString(), StringItem.Effect.ForcedUpper));
        // Called after the renames so the grid applies the new alphabetical order.
        grid.Reposition();
        // Runs only after IsNew has been used above for the icons and the ordering.
        InterstellarProfileManager.CurrentSaveGame.GameData.MarkPatchesAsRead();
        ActivateFirstPatch();
    }
    #endregion

    #region Methods
    private void ActivateFirstPatch()
    {
       StartCoroutine("Wait");
    }

    /// <summary>
    /// Waiting for the end of the frame lets the repositioned grid settle before its first
    /// element's toggle is switched on.
    /// </summary>
    private IEnumerator Wait()
    {
        yield return new WaitForEndOfFrame();
        grid.GetElements().First().gameObject.GetComponent<UIToggle>().value = true;
    }

    /// <summary>
    /// Spawns one instance per library patch, in library order. Each starts greyed out, without the
    /// new icon and named "9999"; OnEnable later sets its real state and name.
    /// </summary>
    private void CreatePatches()
    {
        for(int i = 0; i < PatchesLibrary.Patches.Length; i++)
        {
            PatchData save = InterstellarProfileManager.CurrentSaveGame.GameData.GetPatch(PatchesLibrary.Patches[i].PatchId);

            GameObject instance = Instantiate(patchPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            patches.Add(instance, save);

            PatchObject patchObj = instance.GetComponent<PatchObject>();
            if(patchObj == null)
            {
                patchObj = instance.AddComponent<PatchObject>();
            }

            patchObj.SpriteName = PatchesLibrary.Patches[i].SpriteName;
            patchObj.PatchDescription = PatchesLibrary.Patches[i].Description;
            patchObj.PatchTitle = PatchesLibrary.Patches[i].Title;
            patchObj.ReplacementKey = PatchesLibrary.Patches[i].LocKeyToReplace;
            // The required amount is rounded to a whole number; Mathf.RoundToInt sends halves to
            // the even neighbour, so 2.5 becomes "2".
            patchObj.ReplacementValue = Mathf.RoundToInt(PatchesLibrary.Patches[i].RequiredAmount).ToString();
            // Invoked after every data field is assigned, so listeners see the full set.
            patchObj.OnDataSet.Invoke();
            patchObj.gameObject.transform.parent = grid.transform;
            // Parenting keeps the world transform, so the local scale is reset afterwards to keep
            // the entry at unit scale inside the grid.
            patchObj.transform.localScale = Vector3.one;
            patchObj.greyOutArea.SetActive(true);
            patchObj.newIcon.SetActive(false);

            instance.name = "9999";
        }
    }

    /// <summary>
    /// For both the title and the description, sets the text first, then fills the ReplacementKey
    /// parameter with the rounded required amount. The labels are shown only after both are filled.
    /// </summary>
    private void OnPatchChecked(CheckedPatchEvent e)
    {
        activePatchTitle.text = e.patch.PatchTitle.value;
        activePatchTitle.SetParameter(e.patch.ReplacementKey, new UnlocalizedStringItem(e.patch.ReplacementValue, StringItem.Effect.ForcedUpper));

        activePatchDescription.text = e.patch.PatchDescription.value;
        activePatchDescription.SetParameter(e.patch.ReplacementKey, new UnlocalizedStringItem(e.patch.ReplacementValue, StringItem.Effect.ForcedUpper));

        activePatchSprite.spriteName = e.patch.SpriteName;
        activePatchTitle.gameObject.SetActive(true);
        activePatchDescription.gameObject.SetActive(true);
    }
    #endregion
}
