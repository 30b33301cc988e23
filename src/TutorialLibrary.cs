/*
 * Loads the library asset named DEFAULT_FILENAME from Resources on first access and exposes its
 * tutorials statically. Lookups are by asset id, and by a chapter instance's tutorial id plus
 * chapter id. Load throws if the asset cannot be found.
 */
using UnityEngine;
using System;
using SLinq;

/// <summary>
/// Container class for a collection of TutorialAssets.
/// It's basically an ordered list of TutorialAssets
/// </summary>
public class TutorialLibrary : ScriptableObject
{
    public const string DEFAULT_FILENAME = "TutorialLibrary";

    [SerializeField]
    private TutorialAsset[] tutorials;

    private static TutorialLibrary _instance;
    /// <summary>
    /// While _instance is null, every access calls Load again.
    /// </summary>
    private static TutorialLibrary instance
    {
        get
        {
            if (_instance == null)
            {
                Load();
            }
            return _instance;
        }
        set
        {
            _instance = value;
        }
    }

    static void Load()
    {
        TutorialLibrary library = Resources.Load(DEFAULT_FILENAME, typeof(TutorialLibrary)) as TutorialLibrary;
        if (library == null)
        {
            throw new Exception("Can't find a 'TutorialLibrary' in a resources folder");
        }

        instance = library;
    }

    public static TutorialAsset[] Tutorials
    {
        get { return instance.tutorials; }
    }

    public static TutorialAsset GetTutorialAsset(string id)
    {
        return Tutorials.Where(t => t.Id == id).First();
    }

    /// <summary>
    /// Scans every asset whose id matches, then its chapters; GetChapter also sets each chapter's
    /// AssetId. Returns null when no asset and chapter pair matches.
    /// </summary>
    public static TutorialAssetChapter GetTutorialAssetChapter(TutorialChapterBase tutorial)
    {
        for (int i = 0; i < Tutorials.Length; i++)
        {
            if (Tutorials[i].Id.Equals(tutorial.TutorialId))
            {
                for (int y = 0; y < Tutorials[i].ChapterCount; y++)
                {
                    var chapter = Tutorials[i].GetChapter(y);
                    if (chapter.Id.Equals(tutorial.ChapterId))
                    {
                        return chapter;
                    }
                }
            }
        }

        return null;
    }
}
