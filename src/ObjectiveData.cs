using System;
using UnityEngine;
//A json serializable type that represents a objective with multiple paramaters, with the ImplementationType determining what objective should be used

[System.Serializable]
public class ObjectiveData : SLinq.IWeighted
{
    public SerializedString Description;
    public int MinUserLevel;
    public int Amount;
    public int Seconds;
    public GameObject ReticlePrefab;
    /// <summary>
    /// Objectives with a count above the number of orbitable, unreserved bodies are filtered out
    /// when choosing.
    /// </summary>
    public int BodyReservationCount = 1;    //How many bodies an objective requires
    public float EncounterWeight = 1f;      //How likely the objective is to be randomly chosen pre weights
    public ObjectiveBaseType ImplementationType = new ObjectiveBaseType();

    //Custom float for the SLinq weighted random extention
    public float Weight
    {
        // Used as the selection weight for WeightedRandom, so a zero weight should keep this
        // objective from being picked while it stays in the list.
        get { return EncounterWeight; }
    }
}
//A specialized selectable type extention for objective selection, based off of objectives and their subtypes.
[Serializable]
public class ObjectiveBaseType : SerializedType<ObjectiveBase>
{
}
