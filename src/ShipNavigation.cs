/*
 * Builds thruster commands for the ship's steering behaviours: braking, accelerating, facing a
 * direction, moving to a point and holding an orbit. Methods read ShipPhysics state and the
 * engine's thrust limits and return a ShipInstruction, or one part of it, for ShipEngine to run.
 * OrbitBody also applies some forces to ShipPhysics directly. Translational throttles above 1 are
 * left for RunThrusters to clamp.
 */
using UnityEngine;

public class ShipNavigation : MonoBehaviour
{
    [SerializeField] ShipDependencies dependencies;
    [SerializeField] ShipPhysics physics;
    [SerializeField] ShipEngine engine;
    [SerializeField] float minDistForRotation = 1f;
    [SerializeField] float maxAngleForMovement = 10f;

    public TranslationalThrusterInstruction Brake(float throttle = 1f)
    {
        if (physics.velocity == Vector2.zero)
            return TranslationalThrusterInstruction.none;

        // Passes 1 as the second argument to GetGravity, unlike OrbitBody's call.
        var grav = dependencies.solarSystem.GetGravity(physics.position, 1f);
        // This is the force that cancels the current velocity within one fixed step while also
        // countering gravity. Example: velocity (2,0) with a step of 0.02 needs 100 against the
        // motion, plus gravity.
        var force = -(physics.velocity / Time.fixedDeltaTime + grav);
        var magnitude = force.magnitude;
        var direction = force / magnitude;

        // Dividing by maxThrust makes the throttle often exceed 1, so braking usually runs at full
        // thrust until the ship is nearly stopped.
        return new TranslationalThrusterInstruction(direction, (magnitude / engine.maxThrust) * throttle);
    }

    public ShipInstruction Accelerate(float throttle = 1f)
    {
        // Pushes along the current velocity when moving, and along the nose only when at rest.
        var direction = physics.forward;
        if (physics.velocity != Vector2.zero)
            direction = physics.velocity.normalized;

        return new ShipInstruction(new TranslationalThrusterInstruction(direction, throttle), Face(direction, throttle));
    }

    public AngularThrusterInstruction Face(Vector2 direction, float power = 1f)
    {
        var force = ShipUtils.CalculateAngularForce(physics.forward, physics.angularVelocity, engine.maxAngularThrust, direction);
        // Keeps the sign of the turn force but caps its size at 1 before scaling by power.
        return new AngularThrusterInstruction(Mathf.Sign(force) * Mathf.Clamp01(Mathf.Abs(force)) * power);
    }

    public ShipInstruction MoveTowardsDirection(Vector2 shipPosition, Vector2 shipVelocity, Vector2 targetPosition, float targetVelocity)
    {
        var direction = targetPosition - shipPosition;
        var goodVelocity = ShipUtils.GetGoodVelocity(shipVelocity, direction / direction.magnitude);
        var error = shipVelocity - goodVelocity;
        // The pull toward the target is added only while the good velocity's magnitude is at or
        // below targetVelocity. The doubled error term always pushes back against the part of the
        // velocity that departs from the good velocity.
        var thrust = ((goodVelocity.magnitude <= targetVelocity) ? direction : Vector2.zero) - error * 2f;
        return new ShipInstruction(new TranslationalThrusterInstruction(thrust.normalized, thrust.magnitude / engine.maxThrust), Face(direction.normalized));
    }

    public ShipInstruction MoveTowards(Vector2 targetPosition, float maximumSpeed, float forwardThrottle, float stabilisationThrottle)
    {
        var offset = targetPosition - physics.position;
        var distance = offset.magnitude;
        var direction = offset / distance;

        // Within minDistForRotation the ship stops turning, which keeps it from spinning when it
        // is almost on the target.
        var faceInstruction = (distance > minDistForRotation);

        var goodVelocity = ShipUtils.GetGoodVelocity(physics.velocity, direction);
        var error = physics.velocity - goodVelocity;
        var thrust = Vector2.zero;
        if (goodVelocity.magnitude < maximumSpeed)
        {
            // Forward thrust is added only when the nose is within maxAngleForMovement degrees of
            // the target, or when turning is off near the target. It grows with distance.
            if (Vector2.Angle(physics.forward, direction) < maxAngleForMovement || !faceInstruction)
                thrust += offset * forwardThrottle;
        }

        // Stabilisation always applies, even at top speed, so drift off the good velocity is still
        // corrected.
        thrust += -error * stabilisationThrottle;

        var tInstruction = new TranslationalThrusterInstruction(thrust.normalized, thrust.magnitude / engine.maxThrust);
        var aInstruction = AngularThrusterInstruction.none;

        if (faceInstruction)
            aInstruction = Face(direction);

        return new ShipInstruction(tInstruction, aInstruction);
    }

    public ShipInstruction OrbitBody(SystemBody body, float orbitHeight)
    {
        var compensatedRadius = body.radius + orbitHeight;

        var offset = body.position - physics.position;
        var distance = offset.magnitude;
        var direction = offset / distance;

        // Serves as the along-orbit axis, against which the forward speed and the thrust are
        // measured.
        var forward = Math2D.Right(direction);

        var grav = dependencies.solarSystem.GetGravity(physics.position);
        var bodyGrav = body.CalculateGravity(physics.position);

        var partialGrav = grav - bodyGrav;
        var bodyVelocity = GravityUtils.GetBodyVelocity(body);
        var partialVelocity = physics.velocity - bodyVelocity;
        // Signed speed along the line to the body: positive while closing in, negative while
        // pulling away.
        var radiusVelocity = Math2D.Project(partialVelocity, direction).magnitude *
            Mathf.Sign(Vector2.Dot(partialVelocity.normalized, direction));

        // Whichever way the ship already moves around the body becomes the orbit direction, so it
        // never reverses.
        var sign = Mathf.Sign(Vector2.Dot(partialVelocity.normalized, forward));
        var forwardVelocity = Math2D.Project(partialVelocity, forward).magnitude * sign;

        var orbitVelocity = GravityUtils.CaluculateSpeedForOrbit(body, orbitHeight) * sign;
        var velocityDif = orbitVelocity - forwardVelocity;

        // Positive when farther out than the target orbit, negative when inside it.
        var error = distance - compensatedRadius;

        var brakingDistance = ShipUtils.CalculateBrakingDistance(radiusVelocity, engine.maxThrust);

        var thrust = forward * velocityDif;
        // Mathf.Sign returns 1 for zero, so zero radial speed also takes this branch. The branch
        // brakes radial motion once the gap is within braking distance; otherwise thrust pulls
        // inward or outward in proportion to the error.
        if (Mathf.Sign(radiusVelocity) > 0 && Mathf.Abs(error) <= brakingDistance)
        {
            thrust += -direction * radiusVelocity;
        }
        else
        {
            thrust += direction * error;
        }

        // Within 10 units of both the target radius and orbit speed, the thrust is applied
        // straight to physics, clamped to maxThrust. The returned instruction then carries no
        // thrust.
        if (Mathf.Abs(error) < 10f && Mathf.Abs(velocityDif) < 10f)
        {
            physics.ApplyForce(thrust.normalized * Mathf.Clamp01(thrust.magnitude / engine.maxThrust) * engine.maxThrust);
            thrust = Vector2.zero;
        }

        // The velocity terms sum to zero because partialVelocity is velocity minus bodyVelocity.
        // The net effect removes the gravity of every source except the orbited body.
        physics.ApplyForce((bodyVelocity - (physics.velocity - partialVelocity)) - partialGrav);

        // This throttle is the raw thrust length, not divided by maxThrust, so RunThrusters' clamp
        // takes it to full throttle for any length of 1 or more.
        return new ShipInstruction(new TranslationalThrusterInstruction(thrust.normalized, thrust.magnitude), AngularThrusterInstruction.none);
    }


}
