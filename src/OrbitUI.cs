/*
 * Draws an orbit band around the ship's orbit target after each camera render, hooked to the
 * camera's post-render event for the component's lifetime. Each frame it chooses a target opacity
 * and fill from the ship's orbit state and eases the shown opacity toward it. It then draws a
 * translucent ring, a pie-slice fill and dotted edge circles with GL. Nothing is drawn while the
 * ship is missing, inactive or traveling to a body.
 */
using UnityEngine;

using Math = P31RestKit.Math;


public class OrbitUI : MonoBehaviour {

    const float ALPHA_FADE_SPEED = 5f;
    const float MAX_FILL_STEP = 2.0f;

    // Color of line and extra band stuff
    [SerializeField]
    Material lineColor;
    [SerializeField]
    Material fillMaterial;

    float bandAlpha = 0.0f;

    [SerializeField]
    Color backgroundColor = Color.white;
    [SerializeField]
    Color color = Color.white;

    void Start() {
        // The handler is added in Start and removed in OnDestroy, so the destroyed component stops
        // being called after renders.
        Hub.Camera.Events.onPostRender += OnPostRender;
    }

    void OnDestroy() {
        Hub.Camera.Events.onPostRender -= OnPostRender;
    }

    void OnPostRender () {
        ShipHandle ship = Hub.Ship.Instance;
        if(ship == null ||
           ship.shipObject == null ||
           ship.shipObject.activeInHierarchy == false ||
           ship.shipController.TravelTargetBody != null) {
            return;
        }

        var orbit = ship.shipOrbitting;

        // There are three cases. While auto-orbiting, the band is hidden but fully filled. Inside
        // orbit range, it is fully opaque and filled by auto-orbit progress. Otherwise, with a
        // target, it fades in by height and shows no fill.
        float shouldBeAlpha = 0f;
        float shouldBeBandFill = 0f;
        if(orbit.AutoOrbitting == true) {
            shouldBeAlpha = 0;
            shouldBeBandFill = 1;
        } else if(orbit.InOrbitRange) {
            // Show outer bar
            shouldBeAlpha = 1.0f;
            shouldBeBandFill = orbit.AutoOrbitProgress;
        } else {
            if(orbit.TargetBody != null) {
                var s = orbit.CurrentOrbitSettings;
                // The height is measured in body radii and mapped onto
                // TargettingRadius..MaxOrbitRadius, clamped to 0..1. For example, with a range of
                // 2..4 and a height of 3 radii, frac is 0.5 and alpha becomes 0.25.
                float frac = Mathf.InverseLerp(s.TargettingRadius, s.MaxOrbitRadius, orbit.CurrentOrbitHeight / orbit.TargetBody.radius);
                
                shouldBeAlpha = frac * 0.5f;
                shouldBeBandFill = 0f; // Don't show the indicator for "both":
            }
        }

        // Slowly fade in the colored band
        bandAlpha = Mathf.MoveTowards(bandAlpha, shouldBeAlpha, ALPHA_FADE_SPEED * Time.deltaTime);
        
        if(orbit.TargetBody != null) {
            float radius = orbit.TargetBody.radius;
            // The orbit settings are in body radii. For example, with radius 10, MiddleOrbitRadius
            // 0.5 and OrbitWidth 0.4, the band centers at 15 and extends 2 either side.
            float middleRadius = radius + radius * orbit.CurrentOrbitSettings.MiddleOrbitRadius;
            float width = radius * orbit.CurrentOrbitSettings.OrbitWidth / 2f;
            DrawBand(orbit.TargetBody.positionInterpolated, shouldBeBandFill, middleRadius, width, bandAlpha);
        }
    }
    
    /// <summary>
    /// The band spans r1 = radius - width to r2 = radius + width. It draws a background ring at a
    /// fifth of alpha, then a fill slice whose start is Vector2.up rotated by fillFrac * -180
    /// degrees, then dotted circles at both edges at full alpha. Each part sets its own material
    /// pass first.
    /// </summary>
    void DrawBand(Vector2 center, float fillFrac, float radius, float width, float alpha) {
        float r1 = radius - width;
        float r2 = radius + width;

        GLMat.vertexColorMat.SetPass(0);
        GLUtils.DrawBand(center, radius, width, color: new Color(backgroundColor.r, backgroundColor.g, backgroundColor.b, 0.2f * alpha));
        fillMaterial.SetPass(0);
        GLUtils.DrawPieSlice(center, Math2D.Rotate(Vector2.up, fillFrac * -180), r1, r2, fillFrac, color: new Color(color.r, color.g, color.b, 0.2f * alpha));
        lineColor.SetPass(0);
        GLUtils.DrawDottedEllipse(new Math2D.Ellipse(center, r2, r2,0f), 0.15f, 0.7f, 3.0f, color: new Color(color.r, color.g, color.b, alpha));
        GLUtils.DrawDottedEllipse(new Math2D.Ellipse(center, r1, r1, 0f), 0.15f, 0.7f, 3.0f, color: new Color(color.r, color.g, color.b, alpha));
    }
}
