using UnityEngine;
using Swizzle;

[RequireComponent (typeof(LineRenderer))]
public class CurveLineRenderer : MonoBehaviour
{
    [SerializeField]
    float                   timeBetweenPosition = 0.25f;// timer between each positions
    [SerializeField]
    int                     size = 20;

    protected float                     currentTime = 0f;// current time

    SystemBody                          systemBody = null;
    LineRenderer                        lineRenderer = null;

    /// <summary>
    /// Must be called before the first Update, which reads systemBody and lineRenderer without null
    /// checks.
    /// </summary>
    public void Init(SystemBody sysBody)
    {
        systemBody = sysBody;
        
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.SetVertexCount(size);

        currentTime = 0f;
    }

    void Start () 
    {
    }
    
    void Update () 
    {
        // Ranges from 1 at minRadius to 2 at maxRadius; equal min and max radius divides by zero.
        float   widthPercent = 1f + ((systemBody.radius - systemBody.data.metaInfo.minRadius) / (systemBody.data.metaInfo.maxRadius - systemBody.data.metaInfo.minRadius));
        
        lineRenderer.SetWidth(15f * widthPercent, 25f * widthPercent);
        
        // Samples the orbit backwards in time, so vertex 0 sits on the body and later vertices
        // trail behind it.
        for (int i = 0; i < size; i++)
        {
            Vector2     p;

            if (i == 0)// first position is equal to systemBody position
            {
                p = systemBody.GetPosition(currentTime);

                lineRenderer.SetPosition(i, p.x0y());

                // Step shrinks with ring radius, e.g. 0.25 / (400 * 0.025) = 0.025 per vertex at
                // width factor 1.
                currentTime -= (timeBetweenPosition / (systemBody.data.parentRing.Radius * 0.025f)) * widthPercent;// Time -= (the time offset to use / area length of the ring)
            }
            else
            {
                p = systemBody.GetPosition(0.05f, currentTime, false);
            
                lineRenderer.SetPosition(i, p.x0y());

                currentTime -= (timeBetweenPosition / (systemBody.data.parentRing.Radius * 0.025f)) * widthPercent;// Time -= (the time offset to use / area length of the ring)
            }
        }
        
        // Reset so each frame rebuilds the trail from the body's current position.
        currentTime = 0f;
    }
}
