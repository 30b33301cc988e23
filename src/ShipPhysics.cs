/*
 * Integrates the ship's 2D motion on the XZ plane. Each FixedUpdate adds solar-system gravity to
 * the velocity and applies a gravity-scaled turning force, then moves and rotates the ship while
 * keeping the previous step's values. Update blends the previous and current values by how far the
 * frame is past the last fixed step and writes them to the Transform. Other components push the
 * ship with ApplyForce, which is scaled by the fixed step, or with ApplyForceOnce, which adds the
 * force as it is.
 */
using UnityEngine;
using Swizzle;

/// <summary>
/// Applies forces and torques to orbiting ship.
/// </summary>
/// <seealso cref="UnityEngine.MonoBehaviour"/>
public class ShipPhysics : MonoBehaviour {
	private Transform _trans;
	[SerializeField]
	ShipDependencies dependencies;
	[SerializeField]
	ShipConfiguration configuration;

	private Transform trans {
		get {
			if(_trans == null)
				_trans  = transform;
			return _trans;
		}
	}

	public Vector2 position { get; private set; }
	public Vector2 forward { get; private set; }
	public Vector2 right { get { return Math2D.Right(forward); } }
	public Vector2 gravity { get; private set; }
	public Vector2 velocity { get; private set; }
	public float angularVelocity { get; private set; }
	public Vector2 interpolatedPosition { get; private set; }
	public Vector2 interpolatedForward { get; private set; }
	public Vector2 interpolatedVelocity { get; private set; }
    private Vector2 lastPos;
    private Vector2 lastFwd;
    private Vector2 lastVelo;

	private void Awake() {
		// The 3D forward vector and position are projected onto XZ and read as 2D x and y.
		lastFwd = forward = interpolatedForward = trans.forward.xz().normalized;
		lastPos = position = interpolatedPosition = trans.position.xz();
	}

	public void ApplyForceOnce(Vector2 force) {
		velocity += force;
	}

	public void ApplyForce(Vector2 force) {
		velocity += force * Time.fixedDeltaTime;
	}

	public void ApplyTorqueOnce(float torque) {
		angularVelocity += torque;
	}

	public void ApplyTorque(float torque) {
		angularVelocity += torque * Time.fixedDeltaTime;
	}

	private void Update() {
		var frameOffset = Time.time - Time.fixedTime;
		var temporalProgress = frameOffset / Time.fixedDeltaTime;
		// Frames at or before the last fixed step keep the previous interpolated values. For
		// example, a step of 0.02 and an offset of 0.01 give progress 0.5, halfway between the two
		// steps.
		if(frameOffset <= 0) return;
		interpolatedPosition = Vector2.Lerp(lastPos, position, temporalProgress);
		interpolatedForward = Vector2.Lerp(lastFwd, forward, temporalProgress);
		interpolatedVelocity = Vector2.Lerp(lastVelo, velocity, temporalProgress);
		trans.position = interpolatedPosition.x0y();
		trans.forward = interpolatedForward.x0y();
	}

	private void FixedUpdate() {
		lastVelo = velocity;
		gravity =  dependencies.solarSystem.GetGravity(position);
		velocity += gravity * Time.fixedDeltaTime;

		var angularForce = gravity.magnitude * configuration.angularGravityForce;
		var velocityNormalized = velocity.normalized;
		// Only the sign of CalculateAngularForce is used, so the added turn rate always has the
		// size gravity magnitude times angularGravityForce times the step.
		angularVelocity += Mathf.Sign(ShipUtils.CalculateAngularForce(forward, angularVelocity, angularForce, velocityNormalized)) * angularForce * Time.fixedDeltaTime;

		Translate(velocity * Time.fixedDeltaTime);
		Rotate(angularVelocity * Time.fixedDeltaTime);
	}

	public void Translate(Vector2 amount) {
		// Translate and Rotate save the old value before changing it, and Update blends from that
		// saved value. Calling them outside FixedUpdate therefore moves the starting point of the
		// blend.
		lastPos = position;
		position += amount;
	}

	public void Rotate(float amount) {
		lastFwd = forward;
		forward = Math2D.Rotate(forward, amount);
	}
}
