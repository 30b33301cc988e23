/*
 * Draws the slingshot aiming guide around the ship after each camera render, while flight input
 * reports slingshotting. The guide has a pie slice opening opposite the ship's velocity, a
 * two-layer arrow, a dotted line from the ship toward the input point and a sphere at that point.
 * Every size scales with flightInput.Scale, and each helper sets its own material pass before
 * drawing.
 */
using UnityEngine;

public class SlingshotUI : MonoBehaviour
{
	[SerializeField]
	FlightInput flightInput;

    [SerializeField]
    Color inputColor;

    [SerializeField]
    Color inputColorVariation;

    [SerializeField]
    Material lineMaterial;

    [SerializeField]
    Material inputSphereMaterial;

    [SerializeField]
    Material backgroundMaterial;

	// Use this for initialization
	void Start () {
		// Paired with the removal in OnDestroy.
		Hub.Camera.Events.onPostRender += OnPostRender;
	}

    void OnDestroy()
    {
        Hub.Camera.Events.onPostRender -= OnPostRender;
    }

    private void OnPostRender()
    {
        if (Hub.Ship.Instance == null || Hub.Ship.Instance.shipObject == null || !Hub.Ship.Instance.shipObject.activeInHierarchy)
        {
            return;
        }

        if (flightInput.Slingshotting)
        {
            GL.PushMatrix();
            // Same 0.1 lift along world up as the prediction strip.
            GL.MultMatrix(Matrix4x4.TRS(Vector3.up * 0.1f, Quaternion.identity, Vector3.one));

            Vector2 center = Hub.Ship.Instance.shipPhysics.position;
            Vector2 direction = Hub.Ship.Instance.shipPhysics.velocity.normalized;

            float lenght = flightInput.SLINGSHOT_INPUT_MAXDIST;
            float angle = FlightInput.SLINGSHOT_INPUT_MAXANGLE;

            // The angle is passed as a fraction of a full turn, e.g. 90 becomes 0.25; DrawPieSlice
            // multiplies its half by 360 back into degrees for the edge lines.
            DrawPieSlice(center, -direction, lenght, angle / 360f);
            DrawArrow(center + flightInput.SlingshotInputDirection * flightInput.SlingshotInputDistance + direction * 2f, -direction, lenght, Math2D.GetSignedAngle(new Vector2(-1, 0), flightInput.SlingshotInputDirection));

            float sphereRadius = 4f * flightInput.Scale;
            float distance = flightInput.SlingshotInputDistance;

            // The input point lies opposite the input direction at the input distance. The line
            // stops 4 * Scale short, which equals the sphere radius, so it ends at the sphere's
            // edge.
            Vector2 point = center - flightInput.SlingshotInputDirection * distance;
            DrawInputLine(center, center - flightInput.SlingshotInputDirection * (distance - 4f * flightInput.Scale));
            DrawInputSphere(point, sphereRadius);

            GL.PopMatrix();
        }
	}

    void DrawInputLine(Vector2 from, Vector2 to)
    {
		float baseWidth = 0.5f * flightInput.Scale;
		float halfWidth = 2f * flightInput.Scale;
        float sampleRes = 0.3f / flightInput.Scale;

        lineMaterial.SetPass(0);
        // Dot count is distance times 0.3 / Scale, rounded up; distance 20 at scale 1 gives 6
        // dots.
        int dotCount = Mathf.CeilToInt(Vector2.Distance(from, to) * sampleRes);
        GLUtils.DrawDottedLine(from, to, dotCount, baseWidth, halfWidth, inputColor);
    }

    void DrawInputSphere(Vector2 center, float radius)
    {
        inputSphereMaterial.SetPass(0);

        // An inputColorVariation disc with an inputColor disc one unit smaller on top leaves a
        // one-unit ring. A one-unit centre dot is then drawn with the vertex colour material.
        GLUtils.DrawFilledCircle(center, radius, 0.01f, inputColorVariation);
        GLUtils.DrawFilledCircle(center, radius - 1, 0.01f, inputColor);
        
        GLMat.vertexColorMat.SetPass(0);
        GLUtils.DrawFilledCircle(center, 1, 0.01f, inputColor);
    }

    /// <summary>
    /// A faint full slice is drawn first, then three bands moving inward from the outer edge, 4, 1
    /// and 2 times scale thick, with rising alpha. Dotted lines mark the two edges last.
    /// </summary>
    void DrawPieSlice(Vector2 center, Vector2 direction, float lenght, float angle)
    {
        backgroundMaterial.SetPass(0);

        float scale = flightInput.Scale;
        GLUtils.DrawPieSlice(center, direction, 0, lenght, angle, 0.01f, new Color(1f, 1f, 1f, 0.1f));

        float f1 = 4f * scale;
        GLUtils.DrawPieSlice(center, direction, lenght - f1, lenght, angle, 0.02f, new Color(1f, 1f, 1f, 0.15f));

        float f2 = 1f * scale;
        GLUtils.DrawPieSlice(center, direction, lenght - f1 - f2, lenght - f2, angle, 0.02f, new Color(1f, 1f, 1f, 0.4f));

        float f3 = 2f * scale;
        GLUtils.DrawPieSlice(center, direction, lenght - f1 - f2 - f3, lenght - f1 - f2, angle - 0.05f, 0.02f, new Color(1f, 1f, 1f, 0.6f));
        
        lineMaterial.SetPass(0);
        float half = angle * 0.5f;
        GLUtils.DrawDottedLine(center, center + (direction * lenght).Rotate(-half * 360f), 8, 0.75f * scale, 3f * scale, new Color(1f, 1f, 1f, 0.15f));
        GLUtils.DrawDottedLine(center, center + (direction * lenght).Rotate(half * 360f), 8, 0.75f * scale, 3f * scale, new Color(1f, 1f, 1f, 0.15f));
    }

    void DrawArrow(Vector2 center, Vector2 direction, float lenght, float angle)
    {
        GLMat.vertexColorMat.SetPass(0);
        // A large translucent arrow under a smaller opaque one gives the arrow an outline.
        GLUtils.DrawArrow(center, direction, angle, 9f * flightInput.Scale, new Color(1f, 1f, 1f, 0.6f));
        GLUtils.DrawArrow(center, direction, angle, 5f * flightInput.Scale, new Color(1f, 1f, 1f, 1f));
    }
}
