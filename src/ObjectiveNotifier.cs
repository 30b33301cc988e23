/*
 * Listens for received objectives and their finish callbacks, keeps the list of running ones, and
 * plays a show, wait and hide pop-up per objective through the RunSequence coroutine. Only one
 * pop-up runs at a time: currentObjective marks it busy, and later arrivals wait on objectiveStack
 * or objectiveCompletedStack until the running sequence ends and starts the next one. Events that
 * arrive while the object is inactive are parked in showOnEnable and replayed in OnEnable. Player
 * buttons page through active objectives via displayedMissionIndex, and open or close the panel by
 * moving closeTimeStamp, which the sequence polls.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using SLinq;

using UnityEngine;

/// <summary>
/// Runs an animation in the HUD that shows a new objective. All objectives are queued from a stack if multiple
/// objectives are received at once.
/// Also shows objectives that were completed, and replaces the fadeout to/from the current objective if it is
/// current shown
/// </summary>
public class ObjectiveNotifier : MonoBehaviour
{
    // animation showing the "appear" animation
    [SerializeField] private CoroutineSequenceElement showObjectivesCoroutineSequence;

    // the animation showing the "disapper" animation.
    [SerializeField] private CoroutineSequenceElement hideObjectivesCoroutineSequence;

    // reference to the label holding the description of the current objective
    [SerializeField] private UILabel descriptionLabel;

    // the time objective notifier is shown after receiving/completing the objective
    [SerializeField] private float displayTime = 5.0f;

    [SerializeField] private UILabel objectiveIndexLabel;

    // the queue holding the incomming objectives
    private Stack<ObjectiveBase> objectiveStack = new Stack<ObjectiveBase>();

    // the queue holding the completed objectives
    private Stack<ObjectiveBase> objectiveCompletedStack = new Stack<ObjectiveBase>();

    [SerializeField] private UILabel rpRewardLabel;

    [SerializeField] private UIAnimationPlayer foldOutButtonPlayer;

    [SerializeField] private GameObject hideWhenCompletedGraphic;

    [SerializeField] private GameObject showWhenCompletedGraphic;

    [SerializeField] private GameObject hideWhenNewObjectiveGraphic;

    [SerializeField] private GameObject showWhenNewObjectiveGraphic;

    [SerializeField] private GameObject[] hideWhenOneObjective;

    /// <summary>
    /// Chooses the text for the description's "body" parameter by the body type of an objective's
    /// first dependency.
    /// </summary>
    [SerializeField] private BodyTypeStringReplacement[] bodyTypeStringReplacements;

    /// <summary>
    /// Objectives received while inactive; being a stack, the last one received is replayed first
    /// in OnEnable.
    /// </summary>
    private Stack<ObjectiveBase> showOnEnable = new Stack<ObjectiveBase>();
    /// <summary>
    /// Running objectives in arrival order; displayedMissionIndex indexes into it and the progress
    /// text counts it.
    /// </summary>
    private List<ObjectiveBase> activeObjectives = new List<ObjectiveBase>();
    /// <summary>
    /// Non-null while a pop-up for a received or completed objective is in progress; a new
    /// objective or completion arriving then is stacked instead of starting a second sequence.
    /// </summary>
    private ObjectiveBase currentObjective = null;
    /// <summary>
    /// Time at which RunSequence leaves its wait and plays the hide animation; float.MaxValue keeps
    /// the panel open until HideActiveObjectives sets 0 or a completion sets the current time.
    /// </summary>
    private float closeTimeStamp;
    private int displayedMissionIndex;

    private UnlocalizedStringItem progressStringItem;

    [Serializable]
    public class BodyTypeStringReplacement
    {
        public SystemBodyLibrary.Type bodyType;
        public SerializedString replacementString;
    }

    void Awake()
    {
        // Created once and handed to the label here; RefreshObjectiveProgressionText afterwards
        // only changes its text.
        progressStringItem = new UnlocalizedStringItem(String.Empty, StringItem.Effect.NoEffect);
        objectiveIndexLabel.text = progressStringItem;
        hideWhenCompletedGraphic.SetActive(true);
        showWhenCompletedGraphic.SetActive(false);

        // Subscribed for the whole lifetime rather than per enable, so objectives arriving while
        // disabled still reach ObjectiveReceived.
        GameEvents.Subscribe<ObjectiveReceivedEvent>(ObjectiveReceived);
    }

    void OnDestroy()
    {
        GameEvents.Unsubscribe<ObjectiveReceivedEvent>(ObjectiveReceived);
    }

    void OnEnable()
    {
        // The first pop sets currentObjective and starts the sequence, so every later pop finds it
        // set and goes to objectiveStack.
        while (showOnEnable.Count > 0)
        {
            ShowNewObjectiveReceived(showOnEnable.Pop());
        }

        // A panel the player opened, still waiting for its close when the screen went, opens again.
        if (currentObjective == null && closeTimeStamp == float.MaxValue)
        {
            ShowActiveObjectives();
        }
    }
    void OnDisable()
    {
        // Stopping by name matches the string StartCoroutine calls; the coroutine's tail, which
        // clears currentObjective, does not run, so it is cleared below.
        StopCoroutine("RunSequence");

        // An objective on the panel that is still running is shown again as the screen comes back.
        if (currentObjective != null && activeObjectives.Contains(currentObjective))
        {
            showOnEnable.Push(currentObjective);
        }

        currentObjective = null;
    }

    private void ObjectiveReceived(ObjectiveReceivedEvent evt)
    {

        activeObjectives.Add(evt.Objective);
        // The fold-out button appears with the first running objective only.
        if (activeObjectives.Count ==1)
        {
            ShowFoldOutButton();
        }

        for(int i = 0; i< hideWhenOneObjective.Length; i++)
        {
            // These objects show only when two or more objectives run.
            hideWhenOneObjective[i].SetActive(activeObjectives.Count > 1);
        }

        evt.Objective.FinishedCallback += ShowFinishedObjective;

        RefreshObjectiveProgressionText();

        if (gameObject.activeInHierarchy) 
        {
            ShowNewObjectiveReceived(evt.Objective);
        }
        else
        {
            showOnEnable.Push(evt.Objective);
        }
    }

    /// <summary>
    /// Starts the pop-up for a new objective when none is showing and points the display index at
    /// it; otherwise stacks it for RunSequence to start later.
    /// </summary>
    private void ShowNewObjectiveReceived(ObjectiveBase objective)
    {
        if (currentObjective == null)
        {
            currentObjective = objective;
            displayedMissionIndex = activeObjectives.IndexOf(objective);
            RefreshObjectiveProgressionText();
            hideWhenNewObjectiveGraphic.SetActive(false);
            showWhenNewObjectiveGraphic.SetActive(true);
            closeTimeStamp = float.MaxValue;
   
            DecorateTextField();

            StartCoroutine("RunSequence");
        }
        else
        {
            objectiveStack.Push(objective);
        }
    }

    private void ShowFinishedObjective(ObjectiveBase objective, bool success)
    {
        // Removed first so the progress count and fold-out check below see the shorter list;
        // removing an objective already gone leaves the list unchanged.
        activeObjectives.Remove(objective);
        RefreshObjectiveProgressionText();
        if (activeObjectives.Count == 0)
        {
            HideFoldoutButton();
        }

        for(int i = 0; i< hideWhenOneObjective.Length; i++)
        {
            hideWhenOneObjective[i].SetActive(activeObjectives.Count > 1);
        }

        // Failed objectives, and those finished while this object is inactive (where no sequence
        // can start), are only removed from the list and get no pop-up.
        if (success && gameObject.activeInHierarchy)
        {
            if (currentObjective == null)
            {
                currentObjective = objective;
                rpRewardLabel.text = new UnlocalizedStringItem("+"+GameSettings.ObjectiveRewardPerUserLevel, StringItem.Effect.NoEffect);
            
                hideWhenCompletedGraphic.SetActive(false);
                showWhenCompletedGraphic.SetActive(true);
                
                // Completions close by themselves after displayTime, e.g. at 12.0 with displayTime
                // 5 they close at 17.0.
                closeTimeStamp = Time.time + displayTime;
                StartCoroutine("RunSequence");
            }
            else
            {
                objectiveCompletedStack.Push(objective);
                // Ends the current wait now, so the pop-up on screen hides and RunSequence then
                // shows this completion.
                closeTimeStamp = Time.time;
            }
        }
    }

    private void DecorateTextField()
    {


        // The index can fall outside the list after objectives are removed; the label then keeps
        // its old text.
        if (displayedMissionIndex < 0 || displayedMissionIndex >= activeObjectives.Count)
        {
            Debug.LogError("Broken!!!, index out of range");
            return;
        }

        ObjectiveBase objective = activeObjectives[displayedMissionIndex];
        // Description, amount and seconds come from settings looked up by the objective's runtime
        // type, not from the instance.
        var objectiveData = GameSettings.GetObjectiveOfType(objective.GetType());
        descriptionLabel.text = objectiveData.Description;
        descriptionLabel.SetParameter("amount", new UnlocalizedStringItem(objectiveData.Amount.ToString(), StringItem.Effect.NoEffect));
        descriptionLabel.SetParameter("seconds", new UnlocalizedStringItem(objectiveData.Seconds.ToString(), StringItem.Effect.NoEffect));

        if (objective.Dependencies != null && objective.Dependencies.Length > 0)
        {
            descriptionLabel.SetParameter("body", bodyTypeStringReplacements.Where(d => d.bodyType == objective.Dependencies.First().data.metaInfo.type).First().replacementString);
        }
    }
    
    /// <summary>
    /// Polls closeTimeStamp each frame, so other methods lengthen or end the wait just by moving
    /// it.
    /// </summary>
    private IEnumerator RunSequence()
    {
        HideFoldoutButton();

        yield return showObjectivesCoroutineSequence.Run();

        while(Time.time < closeTimeStamp)
        {
            yield return null;
        }

        yield return hideObjectivesCoroutineSequence.Run();

        if (activeObjectives.Count>0)
        {
            ShowFoldOutButton();
        }
        // Only the completion graphics are reset here; the new-objective pair stays as last set.
        hideWhenCompletedGraphic.SetActive(true);
        showWhenCompletedGraphic.SetActive(false);

        currentObjective = null;

        // Completed objectives take priority over queued new ones; each finished sequence starts
        // at most one more. A queued objective that has ended meanwhile is passed over.
        while (objectiveStack.Count > 0 && !activeObjectives.Contains(objectiveStack.Peek()))
        {
            objectiveStack.Pop();
        }
        // A completion is re-entered through ShowFinishedObjective with success true, which finds
        // currentObjective null and starts the next sequence.
        if (objectiveCompletedStack.Count > 0)
        {
            ShowFinishedObjective(objectiveCompletedStack.Pop(), true);
        }
        else if (objectiveStack.Count > 0)
        {
            ShowNewObjectiveReceived(objectiveStack.Pop());
        }
    }

    /// <summary>
    /// Opens the panel for the player without setting currentObjective, so it stays until
    /// HideActiveObjectives and shows the text last written to the labels.
    /// </summary>
    public void ShowActiveObjectives()
    {
        hideWhenNewObjectiveGraphic.SetActive(true);
        showWhenNewObjectiveGraphic.SetActive(false);
        hideWhenCompletedGraphic.SetActive(true);
        showWhenCompletedGraphic.SetActive(false);
        closeTimeStamp = float.MaxValue;
        StartCoroutine("RunSequence");
    }

    public void ShowPreviousObjective()
    {
        hideWhenNewObjectiveGraphic.SetActive(true);
        showWhenNewObjectiveGraphic.SetActive(false);
        hideWhenCompletedGraphic.SetActive(true);
        showWhenCompletedGraphic.SetActive(false);
        closeTimeStamp = float.MaxValue;
        // Wraps backwards: with 3 running, index 0 goes to -1 and then to 2.
        displayedMissionIndex--;
        if (displayedMissionIndex < 0)
        {
            displayedMissionIndex = activeObjectives.Count - 1;
        }
        RefreshObjectiveProgressionText();
        DecorateTextField();
    }

    public void ShowNextObjective()
    {
        hideWhenNewObjectiveGraphic.SetActive(true);
        showWhenNewObjectiveGraphic.SetActive(false);
        hideWhenCompletedGraphic.SetActive(true);
        showWhenCompletedGraphic.SetActive(false);
        closeTimeStamp = float.MaxValue;
        displayedMissionIndex++;
        // Wraps forwards: with 3 running, index 2 becomes 3 and then 3 % 3 = 0.
        displayedMissionIndex %= activeObjectives.Count;
        RefreshObjectiveProgressionText();
        DecorateTextField();
    }

    public void HideActiveObjectives()
    {
        // Zero is already past, so RunSequence's wait ends on its next check and the hide
        // animation plays.
        closeTimeStamp = 0;

    }

    private void RefreshObjectiveProgressionText()
    {
        // Shows a 1-based position, e.g. index 0 of 4 running reads "1/4".
        progressStringItem.text = (displayedMissionIndex+1) + "/" + activeObjectives.Count;
    }

    private void ShowFoldOutButton()
    {
        foldOutButtonPlayer.Direction = UIAnimationPlayer.PlayDirection.Forward;
        // An inactive player cannot animate, so it jumps to the end state and appears shown once
        // activated.
        if (foldOutButtonPlayer.gameObject.activeInHierarchy)
        {
            foldOutButtonPlayer.SampleBegin();
            foldOutButtonPlayer.Play();
        }
        else
        {
            foldOutButtonPlayer.SampleEnd();
        }
    }



    private void HideFoldoutButton()
    {
        // Plays the fold-out in reverse from its end; when inactive it is set to the start state
        // at once.
        foldOutButtonPlayer.Direction = UIAnimationPlayer.PlayDirection.Backward;
        if (foldOutButtonPlayer.gameObject.activeInHierarchy)
        {
            foldOutButtonPlayer.SampleEnd();

            foldOutButtonPlayer.Play();
        }
        else
        {
            foldOutButtonPlayer.SampleBegin();
        }
    }
}
