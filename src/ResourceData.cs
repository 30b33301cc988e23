/*
 * Stores experience, research points and four raw materials as non-negative ints. A change event
 * fires whenever a setter actually alters a value. AddResource and GetAmount route a ResourceType
 * to the matching property, so changes made through them pass the same clamping and notification.
 */
using System;
using UnityEngine;

public class ResourceData
{
    /// <summary>
    /// Both events start with empty handlers, so setters can invoke them without a null check.
    /// </summary>
    public event Action<ResourceType, int> onResourceAmountChanged = (a, b) => { };
    public event Action<int> onExperienceAmountChanged = a => { };

    [SerializeField, JSON.JsonName("xp")]
    private int experience;

    [SerializeField, JSON.JsonName("rp")]
    private int researchPoints;

    /// <summary>
    /// Unlike experience and research points, these four carry JsonIgnore instead of a JSON name.
    /// </summary>
    [JSON.JsonIgnore, SerializeField]
    private int rock, metal, water, gas;

    public int Experience
    {
        get { return experience; }
        set { 
            // Negative results are clamped to 0. The event fires only when the stored value
            // changes, and it passes the new total.
            value = Mathf.Max(value, 0);
            if(experience != value) 
            { 
                experience = value;
                onExperienceAmountChanged(value);
            }
        }
    }

    public int ResearchPoints
    {
        get { return researchPoints; }
        set
        {
            value = Mathf.Max(value, 0);
            if (researchPoints != value) { researchPoints = value; onResourceAmountChanged(ResourceType.ResearchPoints, value);}
        }
    }

    public int Rock
    {
        get { return rock; }
        set
        {
            value = Mathf.Max(value, 0);
            if (rock != value) { rock = value; onResourceAmountChanged(ResourceType.Rock, value); }
        }
    }

    public int Metal
    {
        get { return metal; }
        set
        {
            value = Mathf.Max(value, 0);
            if (metal != value) { metal = value; onResourceAmountChanged(ResourceType.Metal, value); }
        }
    }

    public int Water
    {
        get { return water; }
        set
        {
            value = Mathf.Max(value, 0);
            if (water != value) { water = value; onResourceAmountChanged(ResourceType.Water, value); }
        }
    }

    public int Gas
    {
        get { return gas; }
        set
        {
            value = Mathf.Max(value, 0);
            if (gas != value) { gas = value; onResourceAmountChanged(ResourceType.Gas, value); }
        }
    }

    public void AddResource(ResourceType resourceType, int amount)
    {
        switch(resourceType)
        {
            // Example: with Rock at 5, adding -8 gives -3; the setter stores 0 and raises
            // onResourceAmountChanged(Rock, 0).
            case ResourceType.Rock:
                Rock += amount;
                break;
            case ResourceType.Metal:
                Metal += amount;
                break;
            case ResourceType.Water:
                Water += amount;                
                break;
            case ResourceType.Gas:
                Gas += amount;
                break;
            // Research points also add the same amount to Experience, so a negative amount lowers
            // both. Types without a case are ignored silently.
            case ResourceType.ResearchPoints:
                ResearchPoints += amount;
                Experience += amount;
                break;
        }
    }

    public int GetAmount(ResourceType resourceType)
    {
        switch(resourceType)
        {
            case ResourceType.ResearchPoints:
                return ResearchPoints;
            case ResourceType.Rock:
                return Rock;
            case ResourceType.Water:
                return Water;
            case ResourceType.Metal:
                return Metal;
            case ResourceType.Gas:
                return Gas;
            // Unlike AddResource, any other type throws ArgumentException here.
            default:
                throw new ArgumentException(string.Format("Resource of type {0} cannot be retreived from ResourceData", resourceType), "resourceType");
        }
    }

    /// <summary>
    /// Only ResearchPoints counts as storable; every other type returns false.
    /// </summary>
    public bool IsStorableResource(ResourceType resourceType)
    {
        switch(resourceType)
        {
            case ResourceType.ResearchPoints:
                return true;
            default:
                return false;
        }
    }
}
