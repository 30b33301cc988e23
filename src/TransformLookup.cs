/*
 * Announces this transform through GameEvents under id, or under the GameObject name if id is
 * empty. It does so on enable and on each RequestTransformLookupEvent received while enabled, and
 * again with the destroyed flag on OnDestroy.
 */
using UnityEngine;

public class TransformLookup : MonoBehaviour
{
	[SerializeField] string id;

	void OnEnable ()
	{
		GameEvents.Subscribe<RequestTransformLookupEvent>(RequestTransformLookup);

		if (string.IsNullOrEmpty(id))
		{
			id = gameObject.name;
		}

		GameEvents.Invoke<TransformLookupEvent>(new TransformLookupEvent(id, transform));
	}

	void OnDestroy ()
	{
		GameEvents.Invoke<TransformLookupEvent>(new TransformLookupEvent(id, transform, true));
	}

	void OnDisable ()
	{
		GameEvents.Unsubscribe<RequestTransformLookupEvent>(RequestTransformLookup);
	}

	void RequestTransformLookup (RequestTransformLookupEvent evt)
	{
		GameEvents.Invoke<TransformLookupEvent>(new TransformLookupEvent(id, transform));
	}
}
