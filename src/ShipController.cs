/*
 * Turns player requests and the current phase into one ShipInstruction per physics step, which it
 * passes to ShipEngine.RunThrusters. The public methods set the phase and the targets. FixedUpdate
 * reads them together with ShipNavigation, ShipOrbitting and ShipPhysics to build the instruction.
 * Update clears Braking and Accelerating every frame and drops the targets while in free flight.
 * So Brake and Accelerate must be called again each frame to keep working, and a MoveTowards
 * target lasts only until the next Update.
 */
using UnityEngine;

public class ShipController : MonoBehaviour {
	[SerializeField]
	private ShipDependencies dependencies;
	[SerializeField]
	ShipPhysics shipPhysics;
	[SerializeField]
	ShipEngine shipEngine;
	[SerializeField]
	ShipNavigation shipNavigation;
	[SerializeField]
	ShipOrbitting shipOrbiting;

	public event System.Action InputReceived = delegate { };
	public event System.Action TargetPlanetReached = delegate { };

	public enum ShipPhase { FreeFlight, Slingshotting, Orbitting, Travelling }
	public ShipPhase Phase { get; private set; }

	/// <summary>
	/// Only free flight or orbit can be idle, and only with no target and no brake or accelerate
	/// request; slingshot and travel phases are never idle.
	/// </summary>
	public bool Idle { get { return Phase == ShipPhase.FreeFlight || Phase == ShipPhase.Orbitting ? !(TravelTargetPosition.HasValue || Braking || Accelerating) : false; } }
	public Vector2? TravelTargetPosition { get; private set; }
	public SystemBody TravelTargetBody { get; private set; }

	public float AutoTravelSpeed { get { return autoTravelSpeed; } }
	public Timer ThrottleTimer { get; private set; }
	public bool Braking { get; private set; }
	public bool Accelerating { get; private set; }
	public float SlingshotThrottle { get { return slingshotThrottle; } }
	public Vector2 SlingshotDirection { get; private set; }
	public float SlingshotThrustTime { get; private set; }
	public float SlingshotTime { get; private set; }

	[SerializeField]
	private float autoTravelSpeed = 25f;
	[SerializeField]
	private float maximumTravelSpeed = 50f;
	[SerializeField]
	private float timeForMaxThrust = 1f;
	[SerializeField]
	private float slingshotThrottle = 0.5f;

	private void Start() {
		ResetThrottle();
	}

	public void Brake() {
		// During a slingshot a brake request is ignored but still raises InputReceived; Accelerate
		// behaves the same way.
		if(Phase != ShipPhase.Slingshotting) {
			Braking = true;
			Phase = ShipPhase.FreeFlight;
		}
		InputReceived();
	}

	public void Accelerate() {
		if(Phase != ShipPhase.Slingshotting) {
			Accelerating = true;
			Phase = ShipPhase.FreeFlight;
		}
		InputReceived();
	}

	public void ResetThrottle() {
		ThrottleTimer = new Timer(timeForMaxThrust);
	}

	public void SetSlingshot(Vector2 direction, float time) {
		SlingshotDirection = direction;
		SlingshotThrustTime = time;
		// SlingshotThrustTime keeps the full duration while SlingshotTime is counted down in
		// FixedUpdate.
		SlingshotTime = time;
		Phase = ShipPhase.Slingshotting;
	}

	public void MoveTowards(Vector2 location) {
		TravelTargetBody = null;
		TravelTargetPosition = location;
		Phase = ShipPhase.FreeFlight;
		InputReceived();
	}

	public void TravelTo(Vector2 location) {
		TravelTargetBody = null;
		TravelTargetPosition = location;
		Phase = ShipPhase.Travelling;
		InputReceived();
	}

	public void TravelTo(SystemBody target) {
		// A body already in orbit range, or one whose settings forbid auto-orbit, is rejected
		// without changing the phase or raising InputReceived.
		if(shipOrbiting.IsInOrbitRange(target, shipPhysics.position) || !shipOrbiting.GetOrbitSettings(target).AllowAutoOrbit)
			return;
		TravelTargetBody = target;
		TravelTargetPosition = null;
		Phase = ShipPhase.Travelling;
		InputReceived();
	}

	public void EnableAutoOrbit() {
		Phase = ShipPhase.Orbitting;
	}

	private void FixedUpdate() {
		var instruction = ShipInstruction.none;

		switch(Phase) {
			case ShipPhase.Slingshotting: {
					// Each step subtracts fixedDeltaTime: a time of 1 with a step of 0.02 thrusts
					// for 50 steps. The next step then switches to free flight and issues no
					// thrust.
					if(SlingshotTime > 0) {
						instruction.translationalInstruction = new TranslationalThrusterInstruction(SlingshotDirection, SlingshotThrottle);
						instruction.angularInstruction = shipNavigation.Face(SlingshotDirection);
						SlingshotTime -= Time.fixedDeltaTime;
					} else {
						Phase = ShipPhase.FreeFlight;
					}
					break;
				}

			case ShipPhase.Orbitting: {
					instruction = shipNavigation.OrbitBody(shipOrbiting.TargetBody, shipOrbiting.CurrentOrbitHeight);
					break;
				}

			case ShipPhase.Travelling: {
					if(TravelTargetBody != null) {
						// Arrival is checked every step. On reaching orbit range the targets are
						// cleared and TargetPlanetReached fires, but the phase becomes FreeFlight
						// rather than Orbitting.
						if(shipOrbiting.IsInOrbitRange(TravelTargetBody, shipPhysics.position) || !shipOrbiting.GetOrbitSettings(TravelTargetBody).AllowAutoOrbit) {
							Phase = ShipPhase.FreeFlight;
							TravelTargetBody = null;
							TravelTargetPosition = null;
							TargetPlanetReached();
						} else {
							// The ship steers toward the point that
							// ShipUtils.GetPositionForOrbitting returns for the body's middle
							// orbit radius, not toward the body itself.
							var radius = shipOrbiting.GetOrbitSettings(TravelTargetBody).MiddleOrbitRadius;
							var basePos = ShipUtils.GetPositionForOrbitting(TravelTargetBody, shipPhysics.position, shipPhysics.velocity, radius);
							instruction = shipNavigation.MoveTowardsDirection(shipPhysics.position, shipPhysics.velocity, basePos, autoTravelSpeed);
						}
					} else if(TravelTargetPosition.HasValue) {
						instruction = shipNavigation.MoveTowardsDirection(shipPhysics.position, shipPhysics.velocity, TravelTargetPosition.Value, autoTravelSpeed);
					}
					break;
				}

			case ShipPhase.FreeFlight: {
					if(Braking) {
						instruction.angularInstruction = shipNavigation.Face(shipPhysics.forward);
						// Throttle follows the timer's progress. At progress 0.4, braking uses 0.2
						// while accelerating uses Clamp01(0.8) = 0.8; accelerating reaches full
						// throttle at progress 0.5.
						instruction.translationalInstruction = shipNavigation.Brake(ThrottleTimer.progress * 0.5f);
					} else if(Accelerating) {
						instruction = shipNavigation.Accelerate(Mathf.Clamp01(ThrottleTimer.progress * 2));
					} else if(TravelTargetPosition.HasValue) {
						instruction = shipNavigation.MoveTowards(TravelTargetPosition.Value, maximumTravelSpeed, ThrottleTimer.progress * 0.3f, ThrottleTimer.progress);
					} else if(shipPhysics.velocity.magnitude > 1f) {
						instruction.angularInstruction = shipNavigation.Face(shipPhysics.velocity.normalized, 0.7f);
					} else {
						instruction.angularInstruction = shipNavigation.Face(shipPhysics.forward, 0.7f);
					}
					break;
				}
		}

		shipEngine.RunThrusters(instruction);
	}

	private void Update() {
		if(Phase == ShipPhase.FreeFlight) {
			TravelTargetPosition = null;
			TravelTargetBody = null;
		}

		Accelerating = false;
		Braking = false;
	}
}
