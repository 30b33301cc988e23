/// <summary>
/// Immutable message carrying which resource was collected and its amount as a float.
/// </summary>
public class ResourcesCollectedEvent {
    public readonly ResourceType resourceType;
    public readonly float amount;

    public ResourcesCollectedEvent(ResourceType resourceType, float amount) {
        this.amount = amount;
        this.resourceType = resourceType;
    }
}
