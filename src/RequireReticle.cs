using UnityEngine;

/// <summary>
/// Marks an object that shows a reticle, with an edge icon while it is off screen that keeps this
/// percentage of the screen away from the edge.
/// </summary>
public class RequireReticle : MonoBehaviour {

	public float EdgeIconEdgeOffsetPercentage { get; set; }
}
