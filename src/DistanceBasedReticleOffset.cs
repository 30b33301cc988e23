/*
 * Each frame, sets the reticle's edge-icon offset from the camera-to-object distance on the XZ
 * plane, so nearer objects get a larger offset.
 */
using Swizzle;

using UnityEngine;

public class DistanceBasedReticleOffset : MonoBehaviour
{
    [SerializeField] private RequireReticle reticle;
    [SerializeField] private float minDistance = 50f;
    [SerializeField] private float maxDistance = 200f;
    [SerializeField] private float minEdgeOffset = 25f;
    [SerializeField] private float maxEdgeOffset = 2f;

    private Transform trans;

    private void Awake()
    {
        this.trans = transform;
    }

    private void Update()
    {

        Vector2 camPosXZ = Camera.main.transform.position.xz();
        Vector2 posXZ = trans.position.xz();

        float distance = Vector2.Distance(camPosXZ, posXZ);
        // Clamped at both ends: 125 gives t 0.5 and offset 13.5, under 50 stays 25, and over 200
        // stays 2.
        reticle.EdgeIconEdgeOffsetPercentage = Mathf.Lerp(minEdgeOffset, maxEdgeOffset, Mathf.InverseLerp(minDistance, maxDistance, distance));
    }
}
