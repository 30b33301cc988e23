/*
 * Draws a dotted circle at GameSettings.MaxSolarSystemSize and a background band after the main
 * camera renders, but only while a spawned solar system is active. It hooks the camera's
 * post-render event while enabled and unhooks it when disabled.
 */
using UnityEngine;

public class SystemMaxSizeIndicator : MonoBehaviour
{
    private CameraEvents _cameraEvents;

    [SerializeField]
    private Material lineMaterial;
    [SerializeField]
    private Color lineColor       = new Color(0.9f, 0.1f, 0.1f, 0.5f);
    [SerializeField] 
    private Color backgroundColor = new Color(0.3f, 0.1f, 0.1f, 0.2f);

    private CameraEvents cameraEvents { get {
            // The camera is found by the MainCamera tag on first use and then cached.
            return _cameraEvents ?? (_cameraEvents = Hierarchy.GetComponentWithTag<CameraEvents>("MainCamera"));
        } }

    void OnEnable()
    {
        cameraEvents.onPostRender += OnPostRender;
    }

    void OnDisable()
    {
        if (cameraEvents != null)
            cameraEvents.onPostRender -= OnPostRender;
    }

    void OnPostRender()
    {
        if (Hub.SolarSystem.Spawner.SolarSystemInstance == null || !Hub.SolarSystem.Spawner.SolarSystemInstance.solarSystemObject.activeInHierarchy)
            return;
        float radius = GameSettings.MaxSolarSystemSize;

        lineMaterial.SetPass(0);
        GLUtils.DrawDottedEllipse(new Math2D.Ellipse(Vector2.zero, radius, radius, 0f), 0.1f, 4, 6, lineColor);

        GLMat.vertexColorMat.SetPass(0);
        GLUtils.DrawBand(Vector2.zero, radius + 10000f, 10000f, 0.01f, backgroundColor);
    }
}
