using UnityEngine;
using System;

[Serializable]
public class TutorialAssetChapter
{
    /// <summary>
    /// Unique string for this chapter. Should begin with the Tutorial Id ie. T1_
    /// </summary>
    public string Id;

    /// <summary>
    /// This string is automatically set by the library before the tutorial starts
    /// </summary>
    [HideInInspector, NonSerialized()]
    public string AssetId;
    /// <summary>
    /// Selects the concrete chapter class that CreateInstance builds, which must derive from
    /// TutorialChapterBase.
    /// </summary>
    public TutorialChapterBaseType Type;

    /// <summary>
    /// Pause gamelogic and physics while this tutorial is running
    /// </summary>
    public bool PauseGameplay;
    public bool FadeIn;
    public bool FadeOut;
    public float WaitTimeAfterCompletion;

    /// <summary>
    /// Tap to continue. True if this is triggered by an input event, or false if it should call SetCompleted itself.
    /// </summary>
    public bool AllowSkipByInput;

    /// <summary>
    /// If the parent tutorial asset has completed this flag marks the whole tutorial as completed.
    /// </summary>
    public bool TutorialFinished;
    /// <summary>
    /// A negative value such as the default -1 is the chapter's setting when it should not
    /// auto-skip.
    /// </summary>
    public float AutoSkipTime = -1;
    public bool AutoRetryOnFail = true;

    public TutorialNotifierData NotifierData;
    public TutorialSpriteData SpriteData;
    public TutorialMaskData MaskData;
    public TutorialUIDisablerData UIDisablerData;

    public TutorialChapterBase CreateInstance()
    {
        // AssetId is only filled in by TutorialAsset.GetChapter, so chapters should be fetched
        // through it before creating an instance.
        var result = Activator.CreateInstance(Type.SelectedType) as TutorialChapterBase;
        result.TutorialId = this.AssetId;
        result.ChapterId = this.Id;
        return result;
    }
}

[Serializable]
public class TutorialChapterBaseType : SerializedType<TutorialChapterBase>
{

}
