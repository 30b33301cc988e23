using UnityEngine;
using System;

/// <summary>
/// Container object to setup a tutorial
/// </summary>
[Serializable]
public class TutorialAsset
{
    /// <summary>
    /// Unique string for this asset
    /// </summary>
    public string Id;

    /// <summary>
    /// ChapterId of a chapter in a tutorial defined by TutorialLibrary to start when this tutoiral finishes
    /// </summary>
    public string StartTutorialOnCompleted;

    /// <summary>
    /// List of preconditions to this chapter being enabled. Only if the named tutorials have been completed 
    /// will this tutorial be run.
    /// </summary>
    public string[] RequiredCompletedTutorials;

    [SerializeField]
    TutorialAssetChapter[] Chapters;

    public int ChapterCount
    {
        get { return Chapters.Length; }
    }

    public TutorialAssetChapter GetChapter(int index)
    {
        // Out-of-range indices are clamped to the first or last chapter; with no chapters, the
        // index is -1 and indexing throws.
        index = Mathf.Clamp(index, 0, Chapters.Length - 1);
        var result = Chapters[index];
        // Stamps the owning asset id on the shared chapter object each time it is fetched, because
        // that field is not serialized.
        result.AssetId = this.Id;
        return result;
    }
}
