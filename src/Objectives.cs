using System;
using System.Collections.Generic;
using SLinq;
using UnityEngine;
/*The objective manager class that is on the Ship Agent. Handles the objective events, filtering and weighting.*/
public class Objectives
{
    /// <summary>
    /// Returns a copy, so callers cannot add or remove active objectives through it.
    /// </summary>
    public ObjectiveBase[] ActiveObjectives { get { return activeObjectives.ToArray(); } }

    //The current amount of objectives compleded, this number will then be compared to the current required objective count
    private int currentObjectiveNum;
    public bool DebugForceObjective;
    public int DebugForceObjectiveIndex;

    //The current objectives
    private List<ObjectiveBase> activeObjectives = new List<ObjectiveBase>();
    //The ObjectiveDatas that are currently being used or have been used
    private List<ObjectiveData> usedObjectives = new List<ObjectiveData>();
    //SystemBodies that are currently being used or have been used
    private List<SystemBody> usedBodies = new List<SystemBody>();

    //How many objectives can be active at once
    private int objectiveCount
    {
        get { return GameSettings.SimultaneousObjectiveCount; }
    }

    //Returns all bodies in the system minus the reserved bodies for active objectives
    private SystemBody[] availableBodies
    {
        get
        {
            List<SystemBody> bodies = new List<SystemBody>();
            //Use a reference to the current system as the source for the bodies
            if (Hub.SolarSystem.Spawner.SolarSystemInstance != null)
                bodies.AddRange(Hub.SolarSystem.Spawner.SolarSystemInstance.bodies);
            //Loops through the reserved bodies of active objectives and removes them from the source list
            foreach (SystemBody reservedBody in reservedBodies) bodies.Remove(reservedBody);
            //Removes the bodies that are not orbitable (sun, etc.)
            for (int i = bodies.Count - 1; i >= 0; i--) if (!bodies[i].allowOrbit) bodies.RemoveAt(i);
            // Reserved bodies are removed one instance at a time, so a body reserved by two
            // objectives is removed once per reservation.
            return bodies.ToArray();
        }
    }

    //Returns a randomized list of the available bodies
    private SystemBody[] randomizedAvailableBodies
    {
        get
        {
            SystemBody[] bodies = availableBodies;
            List<int> indexes = new List<int>();
            for (int i = 0; i < bodies.Length; i++) indexes.Add(i);

            List<SystemBody> randBodies = new List<SystemBody>();
            for (int i = 0; i < bodies.Length; i++)
            {
                // Each index is drawn once and then removed, giving a shuffle in which every body
                // appears exactly once.
                var ind = indexes.Random();
                randBodies.Add(bodies[ind]); indexes.Remove(ind);
            }
            return randBodies.ToArray();
        }
    }

    //Returns the reserved bodies of active objectives currently in play
    private SystemBody[] reservedBodies
    {
        get
        {
            List<SystemBody> reservedBodies = new List<SystemBody>();
            for (int i = 0; i < activeObjectives.Count; i++)
            {
                // Dependencies of all active objectives are concatenated, so the same body may
                // appear more than once.
                reservedBodies.AddRange(activeObjectives[i].Dependencies);
            }
            return reservedBodies.ToArray();
        }
    }

    /// <summary>
    /// Initializes the start the objectives and chooses the objective types.
    /// </summary>
    public void Run()
    {
        // Only the completion counter is reset; used objectives and used bodies carry over between
        // runs.
        currentObjectiveNum = 0; //Reset the current objective count

        //Chooses the new objective(s) and starts them
        foreach (var objData in GetObjectiveTypes(objectiveCount))
        {
            StartObjective(objData);
        }
    }

    /// <summary>
    /// Cleans up and stops the current objectives by cleaning up their controls and invoking their finished callbacks without success
    /// </summary>
    public void Stop()
    {
        foreach (ObjectiveBase objBase in activeObjectives)
        {
            objBase.Cleanup();
            // Unsubscribing before invoking with false keeps FinishedObjective from replacing the
            // objective while the list is being iterated and cleared.
            objBase.FinishedCallback -= FinishedObjective;
            objBase.FinishedCallback(objBase, false);
        }
        activeObjectives.Clear();
        usedBodies.Clear();
    }

    /// <summary>
    /// Callback for any objective that has either succeeded or failed. On success adds resources based off of the amount of the completed objectives and chooses a new objective. Otherwise, replaces the failed objective with a something similar
    /// </summary>
    private void FinishedObjective(ObjectiveBase finishedObjective, bool success)
    {
        //Checks to see if the objective was in the active objectives i.e unique id
        if (activeObjectives.Contains(finishedObjective))
        {
            // Removed before a replacement is started, so its bodies and type count as free again
            // when the next objective is chosen.
            activeObjectives.Remove(finishedObjective);
            if (success)
            {
                //Increases the player research resource
                InterstellarProfileManager.CurrentSaveGame.GameData.Resources.AddResource(ResourceType.ResearchPoints, GameSettings.ObjectiveRewardPerUserLevel);

                //Checks to see if enough objectives have been compleded in the current system
                if (++currentObjectiveNum >= GameSettings.RequiredObjectivesCompletionCount)
                {
                    GameEvents.Invoke(new ObjectivesCompletedEvent());
                }
                //If not, start a new objective
                else
                {
                    // Starts nothing when no candidate is yielded, as when there are too few bodies.
                    foreach (var objData in GetObjectiveTypes(1))
                    {
                        StartObjective(objData);
                    }
                }
            }
            else
            {
                //If the objective failed, replace it with another version of the objective
                StartObjective(GameSettings.GetObjectiveOfType(finishedObjective.GetType()));
            }
        }
    }
    /// <summary>
    /// Starts an objective and sets the objective's required bodies, adds to the current active objectives list, subscribes to the finished objective callback and invokes APIs
    /// </summary>
    private void StartObjective(ObjectiveData data)
    {
        //Creates and inits the objective with a set of system bodies
        ObjectiveBase objectiveInstance = (ObjectiveBase)Activator.CreateInstance(data.ImplementationType.SelectedType);
        // Bodies are chosen before the objective is added to the active list, so its own
        // reservations are not yet subtracted from the available bodies.
        objectiveInstance.Init(GetRandomAvailableBodies(data.BodyReservationCount));

        activeObjectives.Add(objectiveInstance); //Adds the objective to the current list
        GameEvents.Invoke(new ObjectiveReceivedEvent(objectiveInstance)); //Invokes the objective received game API event
        // The callback is subscribed after the received event, so an objective that finishes
        // during Init or that event is never handled here.
        objectiveInstance.FinishedCallback += FinishedObjective; //Subscribes to the callback for when the objective is finished by either success or failure
    }
    /// <summary>
    /// Returns multiple objective datas that are randomized while making sure that: 
    /// 1. The data has not been user previously or currently
    /// 2. There are enough bodies to use for the objective
    /// </summary>
    private IEnumerable<ObjectiveData> GetObjectiveTypes(int count)
    {
        //If there is a debug to force a certain objective, skip the filters and weights
        List<ObjectiveData> candidates = (DebugForceObjective)
                ? new List<ObjectiveData> { GameSettings.Objectives[DebugForceObjectiveIndex] }
                : GameSettings.Objectives.
                    Where(obj => !IsUsed(obj.ImplementationType.SelectedType) && !(InterstellarProfileManager.CurrentSaveGame.Profile.Level < obj.MinUserLevel)).
                    ToList();

        //Removes the previously used objectives from the candidates
        for (int i = 0; i < usedObjectives.Count; i++)
        {
            candidates.Remove(usedObjectives[i]);
        }

        // A local copy of the body count is decremented per yielded objective, so a batch never
        // reserves more bodies than exist.
        int avalableBodiesTotal = availableBodies.Length;

        for (int i = 0; i < count; i++)
        {
            if (candidates.Count == 0) //No more candidates
            {
                // When every candidate is used up, the pool is rebuilt and the used history
                // cleared, so objectives repeat only after all others have appeared.
                candidates = (DebugForceObjective)
                        ? new List<ObjectiveData> { GameSettings.Objectives[DebugForceObjectiveIndex] }
                        : GameSettings.Objectives.
                            Where(obj => !IsUsed(obj.ImplementationType.SelectedType) && !(InterstellarProfileManager.CurrentSaveGame.Profile.Level < obj.MinUserLevel)).
                            ToList();
                usedObjectives.Clear();
            }

            //Removes candidates that require more bodies than the current source has. 
            //Usually is a debug problem
            var objectData = candidates.
                Where(o => avalableBodiesTotal >= o.BodyReservationCount).
                WeightedRandom();

            //Returns nothing because this means the system doesn't have enough bodies to run any objective with the current paramaters
            if (objectData == null)
            {
                Debug.Log("[Objectives] There are not enough available objectives for this solarsystem");
                // Ends the batch early; callers may receive fewer objectives than requested, or
                // none.
                yield break;
            }

            avalableBodiesTotal -= objectData.BodyReservationCount;

            //Preparation for when there are no more candidates to reuse the candidates list has been used
            candidates.Remove(objectData);
            usedObjectives.Add(objectData);
            
            yield return objectData;
        }
    }
    /// <summary>
    /// Randomizes the source of the bodies and cuts it off at how many bodies are required for the objective. The source is randomized how many times the source contents are used for previous objectives.
    /// </summary>
    private SystemBody[] GetRandomAvailableBodies(int count)
    {
        // The body list is reshuffled on every call, so which unused bodies come first is random
        // each time.
        SystemBody[] bodies = randomizedAvailableBodies;
        List<SystemBody> availableBodies = new List<SystemBody>();

        //Will random bodies that haven't been used
        for (int i = 0; i < bodies.Length; i++)
            if (!(usedBodies.Contains(bodies[i])))
                availableBodies.Add(bodies[i]);

        //If there aren't enough bodies to randomize through, redo randomization
        if (availableBodies.Count < count)
        {
            // Not enough unused bodies: fall back to the oldest used bodies that no active objective
            // reserves, which sit at the front because new ones are appended.
            List<SystemBody> freeUsedBodies = usedBodies.Where(b => bodies.Contains(b)).ToList();
            if ((freeUsedBodies.Count >= count))
            {
                //Use the least used bodies and use those to fill any gap in count
                availableBodies = new List<SystemBody>(freeUsedBodies.GetRange(0, count));
            }
            else
            {
                availableBodies = new List<SystemBody>(bodies); //use the source if there are not enough used bodies
            }
            // Clearing before the AddRange below means only this objective's bodies are marked as
            // used afterwards.
            usedBodies.Clear(); //Resets the used bodies
        }
        usedBodies.AddRange(availableBodies.GetRange(0, count)); //Set used bodies to what we are going to use
        // Throws if fewer than count bodies exist at all; callers rely on the filter in
        // GetObjectiveTypes to prevent that.
        return availableBodies.GetRange(0, count).ToArray(); //Returns whatever number we need from the body list
    }
    /// <summary>
    /// Checks to see if the objective is currently loaded
    /// </summary>
    private bool IsUsed(Type objectiveType)
    {
        for (int i = 0; i < activeObjectives.Count; i++)
        {
            if (activeObjectives[i].GetType() == objectiveType) return true;
        }
        return false;
    }
}
