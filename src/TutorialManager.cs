/*
 * Runs a tutorial as a sequence of chapters. A start request checks the tutorial's prerequisites,
 * creates the UI on first use and begins chapter 0. Each chapter instance reports its end through
 * its TutorialCompleted event into StartNextTutorial, which waits, and may fade, before the next
 * chapter. After the last chapter and a wait, the tutorial is stopped and recorded as completed,
 * and any follow-up it names is started. A null activeTutorial means idle, and gameplay pauses are
 * a TimeManager modifier keyed on this component.
 */
using UnityEngine;
using System.Collections;



public class TutorialManager : MonoBehaviour
{
    /// <summary>
    /// This is raised by every StopTutorial, whether it succeeds or fails.
    /// </summary>
    public event System.Action TutorialCompleted = () => { };

    [SerializeField] private GameObject tutorialUIPrefab;
    private GameObject tutorialUIInstance;
    [SerializeField] private string uiCanvasTag = "UICanvas";
    [SerializeField] private string uiCanvasTagAlternative = "GUINodesUIRoot";
    private TutorialAsset activeTutorial;
    private TutorialAssetChapter activeTutorialChapter;
    private TutorialChapterBase activeChapter;
    /// <summary>
    /// The index is −1 before the first chapter, and a value equal to ChapterCount means the
    /// tutorial is ending.
    /// </summary>
    private int activeChapterIndex;

    private float fadeTime = 0.7f;
    /// <summary>
    /// This reads the asset of the chapter that just ran, because activeTutorialChapter still holds
    /// it until the next chapter starts.
    /// </summary>
    private float waitTimeAfterChapterCompleted { get { return activeChapter != null ? activeTutorialChapter.WaitTimeAfterCompletion : 0; } }



    public void StartTutorial(string tutorialName)
    {
        // An empty name is also what StopTutorial passes when no follow-up is set.
        if (tutorialName == string.Empty)
            return;

        // One started while another ends, its last chapter done, starts once that one has stopped,
        // so that the stop does not complete the new one in its place.
        if (activeTutorial != null && activeChapterIndex >= activeTutorial.ChapterCount)
        {
            StartCoroutine(StartAfterEndingTutorial(tutorialName));
            return;
        }

        // The tutorial already running goes on as it is.
        if (activeTutorial != null && activeTutorial.Id == tutorialName)
            return;

        Debug.Log("[Tutorial] Start " + tutorialName);

        // The first start creates the UI and begins the chapter one frame later.
        if (tutorialUIInstance == null)
            StartCoroutine(DelayedStartTutorial(tutorialName));
        else
            StartTutorialImmediate(tutorialName);
    }

    private IEnumerator StartAfterEndingTutorial(string tutorialName)
    {
        while (activeTutorial != null)
            yield return null;

        // The tutorial is checked again because it may have been completed while waiting.
        if (!Hub.Game.IsTutorialCompleted(tutorialName))
            StartTutorial(tutorialName);
    }

    private IEnumerator DelayedStartTutorial(string tutorialName)
    {
        if (tutorialUIInstance == null)
        {
            tutorialUIInstance = (GameObject)Instantiate(tutorialUIPrefab);
            Transform uiCanvasTrans = Hierarchy.GetComponentWithTag<Transform>(uiCanvasTag);
            if (uiCanvasTrans == null)
                uiCanvasTrans = Hierarchy.GetComponentWithTag<Transform>(uiCanvasTagAlternative);
            // The UI is parented under the camera inside the tagged canvas, which must exist under
            // one of the two tags.
            tutorialUIInstance.transform.parent = uiCanvasTrans.GetComponentInChildren<Camera>().transform;
            tutorialUIInstance.transform.Reset();

            yield return null;
        }

        StartTutorialImmediate(tutorialName);
    }

    private void StartTutorialImmediate(string tutorialName)
    {
        TutorialAsset tutorialAsset = TutorialLibrary.GetTutorialAsset(tutorialName);

        bool startTutorial = tutorialAsset != null;
        if (startTutorial)
        {
            // The loop stops at the first prerequisite not yet completed. If the asset is missing
            // or a prerequisite is unmet, the request does nothing and the state is left
            // unchanged.
            for (int i = 0; i < tutorialAsset.RequiredCompletedTutorials.Length && startTutorial;i++ )
                if (!Hub.Game.IsTutorialCompleted(tutorialAsset.RequiredCompletedTutorials[i]))
                    startTutorial = false;
        }

        if (startTutorial)
        {
            activeTutorial = tutorialAsset;
            // Starting at −1 lets the increment in StartNextTutorial(true) land on chapter 0.
            activeChapterIndex = -1;
            StartNextTutorial(true);
        }
    }

    /// <summary>
    /// This handles each chapter's completion. Success advances the index, while failure keeps it,
    /// so a retry reruns the same chapter.
    /// </summary>
    public void StartNextTutorial(bool success)
    {
        if (success)
            activeChapterIndex++;

        TutorialAssetChapter chapter = activeTutorial != null ? activeTutorial.GetChapter(activeChapterIndex) : null;

        // A failure without auto-retry stops the tutorial unsuccessfully. For example, with 3
        // chapters, success at index 2 makes it 3, which triggers the delayed stop. An in-range
        // index starts that chapter, and any other case, such as no active tutorial, stops as a
        // success.
        if (!success && chapter != null && !chapter.AutoRetryOnFail)
            StopTutorial(false);
        else if (activeTutorial != null && activeChapterIndex >= activeTutorial.ChapterCount)
            StartCoroutine(StopTutorialDelayed());
        else if (activeTutorial != null && activeChapterIndex < activeTutorial.ChapterCount)
        {
            // The finished chapter is unhooked so it cannot advance the tutorial a second time.
            if (activeChapter != null)
                activeChapter.TutorialCompleted -= StartNextTutorial;

            TutorialAssetChapter asset = activeTutorial.GetChapter(activeChapterIndex);

            // The first chapter starts at once, and later ones start after the finished chapter's
            // wait.
            if (activeChapter != null)
                StartCoroutine(StartDelayed(asset));
            else
                StartTutorialType(asset);
        }
        else
        {
            StopTutorial(true);
        }
    }

    private IEnumerator StartDelayed(TutorialAssetChapter asset)
    {
        Timer t = new Timer(waitTimeAfterChapterCompleted, true);

        bool fade = activeTutorialChapter.FadeIn;

        while (t)
        {
            // The fade to black starts when at most fadeTime remains and uses the remaining time,
            // so black arrives as the chapter switches. With a 2 s wait, it starts near 1.3 s;
            // with a wait under 0.7 s, it starts on the first frame.
            if (t.remaining <= fadeTime && fade)
            {
                NGUIFader.FadeColor(Color.black, t.remaining, true, true);
                fade = false;
            }
            yield return null;
        }

        StartTutorialType(asset);
    }

    private void StartTutorialType(TutorialAssetChapter asset)
    {
        // Any pause from the previous chapter is lifted before the new asset decides its own.
        TimeManager.RemoveTimeModifier(this);

        if (activeChapter != null)
        {
            // The previous chapter is stopped here, only once its successor is about to start, and
            // FadeOut brings the screen back from the fade.
            activeChapter.StopTutorial();

            if (activeTutorialChapter.FadeOut)
                NGUIFader.FadeColor(Color.clear, fadeTime, true, true);
        }

        activeTutorialChapter = asset;
        activeChapter = asset.CreateInstance();

        GameEvents.Invoke(new TutorialReceivedEvent(activeChapter));

        activeChapter.TutorialCompleted += StartNextTutorial;
        activeChapter.StartTutorial();

        // A time modifier of 0 pauses gameplay until the next chapter or the stop removes it.
        if(asset.PauseGameplay)
            TimeManager.AddTimeModifier(this, 0);

        if(asset.AutoSkipTime > 0)
            StartCoroutine(SkipAfterSeconds(activeChapter, asset.AutoSkipTime));

        if (asset.AllowSkipByInput)
            StartCoroutine(SkipByInput(activeChapter));
    }

    IEnumerator SkipAfterSeconds(TutorialChapterBase chapter, float time)
    {
        Timer t = new Timer(time, true);

        while (t)
        {
            // The skip is abandoned if the chapter is replaced before the time runs out.
            if (chapter == null || activeChapter != chapter)
                yield break;

            yield return null;
        }

        chapter.Skip();
    }

    IEnumerator SkipByInput(TutorialChapterBase chapter)
    {
        // Input is ignored for the first 0.5 s so the key press that ended the previous step does
        // not skip this one, and while a popup takes it.
        Timer t = new Timer(0.5f, true);

        // The loop ends once a newer chapter replaces this one.
        while (chapter != null && activeChapter == chapter)
        {
            if (t.expired && Input.anyKeyDown && !GUINodes.PopupState.PopupActive)
            {
                chapter.Skip();
                yield break;
            }
            yield return null;
        }
    }

    private IEnumerator StopTutorialDelayed()
    {
        Timer t = new Timer(waitTimeAfterChapterCompleted, true);

        while (t)
        {
            yield return null;
        }

        // The last chapter keeps running during the wait and is stopped only afterwards.
        if(activeChapter != null)
            activeChapter.StopTutorial();

        StopTutorial(true);
    }

    public void StopTutorial(bool success)
    {
        string tutorialToStart = string.Empty;
        // Only success records completion and reads the follow-up, while failure stops without
        // either.
        if (success)
        {
            if (activeTutorial != null)
            {
                Hub.Game.CompletedTutorial(activeTutorial.Id);
                tutorialToStart = activeTutorial.StartTutorialOnCompleted;

                if (Hub.Game.AllTutorialsCompleted)
                    GameEvents.Invoke(new AllTutorialsCompletedEvent());
            }
        }

        TimeManager.RemoveTimeModifier(this);

        // A chapter still running, as when its state is left, completes with the tutorial, so
        // that its window closes.
        if (activeChapter != null)
        {
            // The chapter is unhooked before it is forced complete, so if that raises its event,
            // StartNextTutorial does not run again.
            activeChapter.TutorialCompleted -= StartNextTutorial;
            activeChapter.ExternalForceComplete();
        }

        // Clearing activeTutorial marks the manager idle, which StartAfterEndingTutorial waits
        // for. The index and the chapter asset keep their values.
        activeTutorial = null;
        activeChapter = null;

        TutorialCompleted();

        // A follow-up that a skip has already completed is not started.
        if (!Hub.Game.IsTutorialCompleted(tutorialToStart))
            StartTutorial(tutorialToStart);
    }

    public void SkipTutorial()
    {
        // A chapter must be running, since activeChapter is used without a null check.
        Hub.Game.CompleteAllTutorial();

        activeChapter.TutorialCompleted -= StartNextTutorial;
        activeChapter.ExternalForceComplete();
        StopTutorial(true);
    }
}
