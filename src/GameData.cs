/*
 * Holds one player's saved progress: save id, resources, ship, distance, tutorials, patches and
 * stats. Every field starts non-null, so a fresh instance works before any load.
 */
using System;
using SLinq;

public class GameData
{
    [JSON.JsonName("sv")]
    public SaveIdentifier SaveId = new SaveIdentifier();

    [JSON.JsonName("res")]
    public ResourceData Resources = new ResourceData();

    [JSON.JsonName("dist")]
    public float DistanceTravelled;

    [JSON.JsonName("ship")]
    public ShipData Ship = new ShipData();

    [JSON.JsonName("tuts")]
    public string[] TutorialsCompleted = new string[0];

    [JSON.JsonName("pats")]
    public PatchData[] Patches = new PatchData[0];

    [JSON.JsonName("stats")]
    public TrackingData Stats = new TrackingData();

    private static int ID;

    /// <summary>
    /// Looks in the patch array of the current save game's GameData. If no patch has the id, it
    /// appends a new PatchData there by copying the array into a list and back. Repeated calls with
    /// one id therefore return the same object.
    /// </summary>
    public PatchData GetPatch(string id)
    {
        PatchData data = InterstellarProfileManager.CurrentSaveGame.GameData.Patches.Where(p => p.Id == id).FirstOrDefault();
        if(data == null)
        {
            data = new PatchData { Id = id };
            var list = new System.Collections.Generic.List<PatchData>(InterstellarProfileManager.CurrentSaveGame.GameData.Patches);
            list.Add(data);
            InterstellarProfileManager.CurrentSaveGame.GameData.Patches = list.ToArray();
        }

        return data;
    }

    /// <summary>
    /// Returns patches that are inactive and not yet synced with env. Active starts true, so only
    /// patches that were deactivated can appear.
    /// </summary>
    public PatchData[] GetPatchesWithoutEnvironment(string env)
    {
        return Patches.Where(p => !p.Active && !p.SyncedWithEnvironment.Contains(env)).ToArray();
    }

    public void MarkPatchesAsRead()
    {
        Patches.Foreach(p => p.IsNew = false);
    }
}
