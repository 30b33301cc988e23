using UnityEngine;

/// <summary>
/// A resource floating in space; a collector reserves it, pulls it in and then picks it up.
/// </summary>
public class Pickup : MonoBehaviour
{
    [SerializeField]
    private ResourceType type = ResourceType.ResearchPoints;

    public ResourceType Type { get { return type; } }
    public bool Reserved { get; private set; }

    public Vector3 Position
    {
        get { return transform.position; }
        set { transform.position = value; }
    }

    public void Reserve()
    {
        Reserved = true;
    }

    public void OnPickup()
    {
        Destroy(gameObject);
    }
}
