/*
 * Tracks one patch's progress, its new and active flags, and the environments it has been synced
 * with.
 */
using System;
using System.Collections.Generic;

public class PatchData
{
    [JSON.JsonName("id")]
    public string Id;

    [JSON.JsonName("prog")]
    public float Progress;

    [JSON.JsonName("new")]
    public bool IsNew;

    [JSON.JsonName("act")]
    public bool Active = true;

    [JSON.JsonName("sync")]
    public List<string> SyncedWithEnvironment = new List<string>();

    /// <summary>
    /// Returns true only when env is newly added; a duplicate leaves the list unchanged.
    /// </summary>
    public bool AddEnvironment(string env)
    {
        if (!SyncedWithEnvironment.Contains(env)) 
        { 
            SyncedWithEnvironment.Add(env);
            return true;
        }
        return false;
    }
}
