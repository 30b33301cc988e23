/*
 * Draws GL overlays for the player's ship after each camera render: a predicted trajectory strip,
 * one gravity line per body, a velocity line and, in free flight, a throttle input line. The
 * trajectory comes from stepping a copy of the ship's position and velocity forward in fixed
 * intervals. Each step adds thrust from a per-phase instruction callback and gravity from the
 * solar system. Drawing stops when the prediction time runs out, a stop condition holds or a
 * collision is found. The controller's phase picks the callbacks, and the orbiting phase draws no
 * trajectory. Line widths grow with the main camera's height.
 */
using UnityEngine;
using Swizzle;

public class ShipPredictionLine : MonoBehaviour
{
    [SerializeField]
    Material lineMaterial;
    float simulationInterval;

    /// <summary>
    /// Half-width of the trajectory strip in world units, 0.5% of the camera's y position; at
    /// height 200 the strip is 2 units wide.
    /// </summary>
    private float mainline_halfWidth { get { return Camera.main.transform.position.y * 0.005f; } }
    /// <summary>
    /// Half-width used by DrawLine; at height 200 it is 0.6, so straight lines are 1.2 units wide.
    /// </summary>
    private float subline_halfWidth { get { return Camera.main.transform.position.y * 0.003f; } }

    [SerializeField]
    Color normalColor = new Color(1f, 1f, 1f, 1f);
    [SerializeField]
    Color slingshotThrustColor = new Color(1f, 0, 0, 1f);
    [SerializeField]
    Color inputLineColor = new Color(0, 1f, 0f, 1f);
    [SerializeField]
    Color velocityColor = new Color(1f, 0.9f, 0f, 1f);
    [SerializeField]
    Color gravityColor = new Color(0f, 0f, 1f, 1f);

    /// <summary>
    /// Called once per simulated step with the time since the prediction began and the simulated
    /// state; they supply thrust, colour, or whether to end the line early.
    /// </summary>
    private delegate ShipInstruction PredictionInstruction(float time, Vector2 position, Vector2 velocity);
    private delegate Color PredictionColor(float time, Vector2 position, Vector2 velocity);
    private delegate bool PredictionStopCondition(float time, Vector2 position, Vector2 velocity);

    // Use this for initialization
    void Start()
    {
        // When the ExcessiveCode feature is unsupported, the step is four physics steps long, e.g.
        // 0.02 becomes 0.08. This cuts vertices and callback calls to a quarter over the same
        // prediction time.
        simulationInterval = Time.fixedDeltaTime;
        if (!LowEndSettings.IsFeatureSupported(LowEndSettings.GraphicalFeature.ExcessiveCode))
        {
            simulationInterval = Time.fixedDeltaTime * 4f;
        }
        // Paired with the removal in OnDestroy, so the handler is not called after this component
        // is gone.
        Hub.Camera.Events.onPostRender += OnPostRender;
    }

    void OnDestroy()
    {
        Hub.Camera.Events.onPostRender -= OnPostRender;
    }

    private void OnPostRender()
    {
        // Nothing is drawn without an active ship object, or when the ship is out of power.
        if (Hub.Ship.Instance == null || Hub.Ship.Instance.shipObject == null || !Hub.Ship.Instance.shipObject.activeInHierarchy)
        {
            return;
        }

        ShipPhysics physics = Hub.Ship.Instance.shipPhysics;
        ShipEngine engine = Hub.Ship.Instance.shipEngine;
        ShipController controller = Hub.Ship.Instance.shipController;
        ShipNavigation navigation = Hub.Ship.Instance.shipNavigation;
        ShipOrbitting orbitting = Hub.Ship.Instance.shipOrbitting;
        ShipConfiguration configuration = Hub.Ship.Instance.shipConfiguration;
        var shipPower = Hub.Ship.Instance.shipPower;
        if (shipPower != null && shipPower.OutOfPower)
        {
            return;
        }

        // All GL calls below use this material. DrawPredictionLine switches material for its
        // collision marker and sets this one again afterwards, so later lines keep it.
        lineMaterial.SetPass(0);

        switch (controller.Phase)
        {
            case ShipController.ShipPhase.Slingshotting:
                // The stored slingshot thrust is applied only until SlingshotTime, then the ship
                // coasts. The colour switches from slingshotThrustColor to normalColor at the same
                // moment, so the burn shows in a separate colour.
                PredictionInstruction getInstruction = ((float time, Vector2 position, Vector2 velocity) =>
                {
                    if (time > controller.SlingshotTime)
                    {
                        return ShipInstruction.none;
                    }

                    TranslationalThrusterInstruction translationInstruction = new TranslationalThrusterInstruction(controller.SlingshotDirection, controller.SlingshotThrottle);
                    AngularThrusterInstruction angularInstruction = AngularThrusterInstruction.none;
                    return new ShipInstruction(translationInstruction, angularInstruction);
                });

                DrawPredictionLine(physics, engine, configuration, ((float t, Vector2 p, Vector2 v) =>
                {
                    return t > controller.SlingshotTime ? normalColor : slingshotThrustColor;
                }), getInstruction);
                break;
            // No trajectory while orbiting, but the gravity and velocity lines below are still
            // drawn.
            case ShipController.ShipPhase.Orbitting:
                break;
            case ShipController.ShipPhase.Travelling:
                // Each step aims at an orbit point at the target body's middle orbit radius,
                // recomputed from the simulated state. The line ends once the simulated position
                // is in orbit range.
                if (controller.TravelTargetBody != null)
                {
                    PredictionInstruction getTravelBodyInstruction = ((float time, Vector2 position, Vector2 velocity) =>
                    {
                        float desiredRadius = orbitting.GetOrbitSettings(controller.TravelTargetBody).MiddleOrbitRadius;
                        Vector2 desiredPosition = ShipUtils.GetPositionForOrbitting(controller.TravelTargetBody, position, velocity, desiredRadius);
                        return navigation.MoveTowardsDirection(position, velocity, desiredPosition, controller.AutoTravelSpeed);
                    });

                    PredictionStopCondition stopCondition = ((float time, Vector2 position, Vector2 velocity) =>
                    {
                        return orbitting.IsInOrbitRange(controller.TravelTargetBody, position);
                    });

                    DrawPredictionLine(physics, engine, configuration, ((float t, Vector2 p, Vector2 v) =>
                    {
                        return normalColor;
                    }), getTravelBodyInstruction, stopCondition);
                }

                // If both a target body and a target position are set, two lines are drawn. This
                // one has no stop condition, so it runs the full prediction time unless it
                // collides.
                if (controller.TravelTargetPosition != null)
                {
                    PredictionInstruction getTravelLocationInstruction = ((float time, Vector2 position, Vector2 velocity) =>
                    {
                        return navigation.MoveTowardsDirection(position, velocity, controller.TravelTargetPosition.Value, controller.AutoTravelSpeed);
                    });

                    DrawPredictionLine(physics, engine, configuration, ((float t, Vector2 p, Vector2 v) =>
                    {
                        return normalColor;
                    }), getTravelLocationInstruction);
                }
                break;
            case ShipController.ShipPhase.FreeFlight:
                // Free flight predicts coasting under gravity alone, since no instruction callback
                // is passed.
                DrawPredictionLine(physics, engine, configuration, ((float t, Vector2 p, Vector2 v) =>
                {
                    return normalColor;
                }));

                if (controller.TravelTargetPosition != null)
                {
                    // The input line points at the target, with length throttle progress times max
                    // thrust; progress 0.5 and maxThrust 20 give 10 units.
                    Vector2 direction = (controller.TravelTargetPosition.Value - physics.interpolatedPosition).normalized;
                    float thrustMagnitude = controller.ThrottleTimer.progress * engine.maxThrust;
                    DrawLine(physics.interpolatedPosition, physics.interpolatedPosition + direction * thrustMagnitude * 1f, inputLineColor);
                }
                break;
        }

        foreach (var body in Hub.SolarSystem.Instance.bodies)
        {
            // Each body's pull is drawn five times longer so small pulls stay visible. Zero pulls
            // are skipped, since their direction would normalize to zero.
            var gravity = body.CalculateGravity(physics.interpolatedPosition, 1f);
            if (gravity.sqrMagnitude > 0)
            {
                DrawLine(physics.interpolatedPosition, (physics.interpolatedPosition + gravity * 5f), gravityColor);
            }
        }

        // The velocity line's length is the distance covered in one second at the current
        // interpolated velocity.
        DrawLine(physics.interpolatedPosition, physics.interpolatedPosition + physics.interpolatedVelocity, velocityColor);
    }

    /// <summary>
    /// Draws one quad as a four-vertex strip, offsetting both endpoints to either side by Right()
    /// of the line's direction. If from equals to, the direction is zero and the quad collapses.
    /// </summary>
    void DrawLine(Vector2 from, Vector2 to, Color color)
    {
        GL.Begin(GL.TRIANGLE_STRIP);
        GL.Color(color);

        var normal = (to - from).normalized;

        GL.TexCoord2(0f, 0f);
        GL.Vertex((from + normal.Right() * subline_halfWidth).x0y());

        GL.TexCoord2(1f, 0f);
        GL.Vertex((from - normal.Right() * subline_halfWidth).x0y());

        GL.TexCoord2(0f, 1f);
        GL.Vertex((to + normal.Right() * subline_halfWidth).x0y());

        GL.TexCoord2(1f, 1f);
        GL.Vertex((to - normal.Right() * subline_halfWidth).x0y());

        GL.End();
    }

    /// <summary>
    /// Simulation starts from physics.position and velocity rather than the interpolated values.
    /// Each step adds thrust first, then gravity, then moves position by the updated velocity, and
    /// emits two vertices forming the strip.
    /// </summary>
    void DrawPredictionLine(ShipPhysics physics, ShipEngine engine, ShipConfiguration configuration, PredictionColor getColor, PredictionInstruction getInstruction = null, PredictionStopCondition stopCondition = null)
    {
        GL.PushMatrix();

        // Lifts the whole strip 0.1 units along world up relative to the other drawings.
        GL.MultMatrix(Matrix4x4.TRS(Vector3.up * .1f, Quaternion.identity, Vector3.one));
        GL.Begin(GL.TRIANGLE_STRIP);

        var solarSystem = Hub.SolarSystem.Instance;

        float shipRadius = configuration.shipRadius;
        float predictionTime = configuration.predictionTime;
        float shipMaxThrust = engine.maxThrust;

        CollisionInfo? collision = null;
        Vector2 position = physics.position;
        Vector2 velocity = physics.velocity;

        // The loop runs predictionTime / simulationInterval times; 10 seconds at 0.02 gives 500
        // steps and 1000 vertices.
        for (float t = 0; t < predictionTime; t += simulationInterval)
        {
            if (getInstruction != null)
            {
                ShipInstruction instruction = getInstruction(t, position, velocity);
                // Thrust direction is normalized and throttle clamped to 0..1, so throttle 2 acts
                // as full thrust.
                velocity += instruction.translationalInstruction.direction.normalized * shipMaxThrust * Mathf.Clamp01(instruction.translationalInstruction.throttle) * simulationInterval;
            }

            // Gravity is queried at simulated time t, not at the present moment.
            velocity += solarSystem.GetGravity(position, 1f, t) * simulationInterval;
            position += velocity * simulationInterval;

            // The strip fades in over the first 20% of the prediction and fades out over the last
            // 5 seconds. With predictionTime 20, t = 2 gives alpha1 0.5 and t = 17.5 gives alpha2
            // 0.5.
            float alpha1 = Mathf.InverseLerp(0f, 0.2f, t / predictionTime);
            float alpha2 = Mathf.InverseLerp(predictionTime, predictionTime - 5f, t);

            Color color = getColor(t, position, velocity);
            GL.Color(new Color(color.r, color.g, color.b, color.a * alpha1 * alpha2));

            // The strip is widened across the simulated velocity; a zero velocity gives zero width
            // at that point.
            var right = velocity.normalized.Right();

            GL.TexCoord2(0f, 0.5f);
            GL.Vertex((position + right * mainline_halfWidth).x0y());

            GL.TexCoord2(1f, 0.5f);
            GL.Vertex((position - right * mainline_halfWidth).x0y());

            // Both checks come after the vertices are emitted, so the final point is still drawn.
            if (stopCondition != null && stopCondition(t, position, velocity))
            {
                break;
            }

            collision = solarSystem.GetCollision(position, shipRadius, velocity, t);
            if (collision != null)
            {
                break;
            }
        }

        GL.End();
        GL.PopMatrix();

        // The marker sits one ship radius from the collision position toward the last simulated
        // position. It is clamped into the screen shrunk by 5 pixels and mapped back to a game
        // position, then drawn as a red circle and diamond.
        if (collision != null)
        {
            GLMat.vertexColorMat.SetPass(0);

            var normal = (position - collision.Value.position).normalized;
            var hit = collision.Value.position + normal * configuration.shipRadius;

            var safeRect = new Rect(0f, 0f, Screen.width, Screen.height).Shrink(5f);
            var hitScreen = safeRect.Clamp(Camera.main.WorldToScreenPoint(hit.x0y()));
            var newHit = InputManager.GetGamePosition(hitScreen);
            
            // if hit cant be projected on the screen intersects screen edges, snap symbol to edge
            if (newHit != null)
                hit = newHit.Value;

            GLUtils.DrawCircle(new Math2D.Circle(hit, configuration.shipRadius), 0.05f, Color.red);
            GLUtils.DrawDiamond(hit.x0y(), 1f, Color.red);
            // Sets the line material again for the straight lines drawn after this call.
            lineMaterial.SetPass(0);
        }
    }
}
