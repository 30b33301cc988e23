/*
 * Event payloads: an empty request that TransformLookup answers, and an announcement carrying an
 * id, its transform and a destroyed flag.
 */
using UnityEngine;

public class RequestTransformLookupEvent
{
	
}


public class TransformLookupEvent
{
	public string Id;
	public Transform LookupTransform;
	public bool WasDestroyed;

	public TransformLookupEvent(string id, Transform lookupTransform, bool wasDestroyed = false)
	{
		this.Id = id;
		this.LookupTransform = lookupTransform;
		this.WasDestroyed = wasDestroyed;
	}
}
