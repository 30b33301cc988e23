/*
 * Draws a dotted circle of radius size around this object each time the camera finishes rendering.
 * It uses immediate-mode GL calls with the object's transform applied, so the circle moves, turns
 * and scales with the object.
 */
using UnityEngine;

public class DottedLineObject : MonoBehaviour 
{
    [SerializeField]
    Material						lineMaterial;
    [SerializeField]
    Color							color;
    [SerializeField]
    float							size;
    [SerializeField]
    float							dotsPerMeter;
    [SerializeField]
    float							dotWidth;
    [SerializeField]
    float							dotLength;

    void Start () 
    {
        Hub.Camera.Events.onPostRender += OnPostRender;
    }
    
    void OnDestroy()
    {
        // Unsubscribing here stops the camera event from calling back into a destroyed object.
        Hub.Camera.Events.onPostRender -= OnPostRender;
    }

    void OnPostRender()
    {
        lineMaterial.SetPass(0);

        GL.PushMatrix ();
        GL.MultMatrix (transform.localToWorldMatrix);

        // The transform's matrix places the ellipse, so its centre is the local origin.
        GLUtils.DrawDottedEllipse(new Math2D.Ellipse(Vector2.zero, size, size, 0f), dotsPerMeter, dotWidth, dotLength, new Color(color.r ,color.g, color.b, color.a));	
        
        GL.PopMatrix ();
    }

}
