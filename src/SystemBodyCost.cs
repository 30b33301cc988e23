/*
 * Pairs a resource type with a count, mapped to JSON keys.
 */
using static JSON;

[System.Serializable]
public class SystemBodyCost
{
	[JsonName("resource")]
	public ResourceType Resource;
	
	[JsonName("resource_count")]
	public int ResourceCount;
}
