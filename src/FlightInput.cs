/*
 * Turns player input into ship control while a ship is active. Ship spawner events attach tap and
 * hold handlers and start two per-frame coroutines, and hiding or destroying the ship detaches
 * them. Holding the screen either steers the ship or, during a slingshot, sets the aim direction,
 * distance and time that HandleSlingshotting pushes to the ship controller every frame. Taps start
 * travel to a nearby orbitable body.
 */
using UnityEngine;
using System.Collections;

public class FlightInput : MonoBehaviour
{
    /// <summary>
    /// Grows with camera height above 150 and never drops below 1; at height 300 it is 2, so the
    /// slingshot drag radius becomes 100.
    /// </summary>
    public float Scale
    {
        get
        {
            return Mathf.Max(1f, Camera.main.transform.position.y / 150f);
        }
    }
    [SerializeField]
    private ShipSpawner shipSpawner;

    public const float SLINGSHOT_INPUT_MAXANGLE = 95f;
    public float SLINGSHOT_INPUT_MAXDIST { get { return 50f * Scale; } }
    public const float MAX_SLINGSHOT_TIME = 3f;
    public const float MIN_SLINGSHOT_TIME = 0.5f;


    public const float DIR_INPUT_SCALE = 1f;

    /// <summary>
    /// Stored divided by Scale, so the public value follows zoom changes made after it was set.
    /// </summary>
    private float _slingshotInputDistance = 0f;

    private bool _allowPlanetTap = true;
    public bool AllowPlanetTap
    {
        get { return _allowPlanetTap; }
        set { _allowPlanetTap = value; }
    }

    private bool _allowDragInput = true;
    public bool AllowDragInput
    {
        get { return _allowDragInput; }
        set { _allowDragInput = value; }
    }
        
    public bool Slingshotting { get; private set; }
    public bool SlingshotStartedAdjusting { get; private set; }
    public float SlingshotInputDistance
    {
        get { return _slingshotInputDistance * Scale; }
        private set { _slingshotInputDistance = value; }
    }

    public Vector2 SlingshotInputDirection { get; private set; }
    public float SlingshotInputTime { get; private set; }

    void Awake()
    {
        // Hide and destroy share one handler; spawning goes through OnShipSpawned, which also
        // enables input.
        shipSpawner.onShowShip += OnShipEnabled;
        shipSpawner.onHideShip += OnShipDisabled;
        shipSpawner.onShipDestroyed += OnShipDisabled;
        shipSpawner.onShipSpawned += OnShipSpawned;
    }

    void OnShipEnabled()
    {
        Hub.Input.TapDetected += OnTap;
        Hub.Input.ScreenHoldDetected += OnScreenHold;

        // Stopping first keeps a single running copy of each loop when the ship is shown again.
        StopCoroutine("HandleInput");
        StartCoroutine("HandleInput");

        StopCoroutine("HandleSlingshotting");
        StartCoroutine("HandleSlingshotting");

        // An active slingshot is reset to its defaults on re-show, discarding the previous aim.
        if (Slingshotting)
        {
            InitSlingshot();
        }
    }

    void OnShipDisabled()
    {
        Hub.Input.TapDetected -= OnTap;
        Hub.Input.ScreenHoldDetected -= OnScreenHold;
        StopCoroutine("HandleInput");
        StopCoroutine("HandleSlingshotting");

        // Drops the modifier added while slingshotting, since the coroutine that would remove it
        // has just been stopped.
        TimeManager.RemoveTimeModifier(this);
    }

    void OnShipSpawned()
    {
        // Tutorial spawns start without a slingshot; other modes start aiming at once.
        if (shipSpawner.CurrentShipMode != GameManager.Mode.Tutorial)
        {
            InitSlingshot();
        }
        else
        {
            Slingshotting = false;
        }

        OnShipEnabled();
    }
        
    public void InitSlingshot()
    {
        ShipPhysics shipPhysics = Hub.Ship.Instance.shipPhysics;

        SlingshotInputDirection = shipPhysics.velocity.normalized;
        // The stored value is 25, which reads back as half the drag radius at any Scale; time 1.5
        // is half of MAX_SLINGSHOT_TIME, matching what a half-length drag gives.
        SlingshotInputDistance = SLINGSHOT_INPUT_MAXDIST / Scale * 0.5f;
        SlingshotInputTime = 1.5f;
        SlingshotStartedAdjusting = false;

        Slingshotting = true;
    }

    IEnumerator HandleSlingshotting()
    {
        while (true)
        {
            if (Slingshotting)
            {
                // Re-added every frame while aiming, with a factor of 0; removed on the first
                // frame after Slingshotting turns false.
                TimeManager.AddTimeModifier(this, 0.0f);

                var ship = Hub.Ship.Instance;
                if (ship != null && ship.shipObject != null)
                {
                    ship.shipController.SetSlingshot(SlingshotInputDirection, SlingshotInputTime);
                }

                // Cancel slingshot
                if (SlingshotStartedAdjusting && !Hub.Input.HasInput)
                {
                    // A release at 0.5 s or less, such as a drag pulled in front of the ship where
                    // distance became 0, restarts aiming from defaults instead of ending the
                    // slingshot.
                    if (SlingshotInputTime <= MIN_SLINGSHOT_TIME)
                    {
                        InitSlingshot();
                    }
                    else
                    {
                        Slingshotting = false;
                    }
                }
            }
            else
            {
                TimeManager.RemoveTimeModifier(this);
            }

            yield return null;
        }
    }

    IEnumerator HandleInput()
    {
        while (true)
        {
            if (Hub.Ship.Instance != null)
            {
               

                // The throttle resets whenever no screen input is present, even when drag input is
                // disallowed.
                if (!Hub.Input.HasInput)
                    Hub.Ship.Instance.shipController.ResetThrottle();

                if (AllowDragInput)
                {
                    // Brake and Accelerate can both run in one frame if Space and Up are held
                    // together.
                    if (Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.DownArrow) || Input.touchCount >= 2)
                    {
                        Hub.Ship.Instance.shipController.Brake();
                    }
                }

                if (AllowDragInput && Input.GetKey(KeyCode.UpArrow))
                {
                    Hub.Ship.Instance.shipController.Accelerate();
                }
            }

            yield return null;
        }
    }

    void OnTap(Vector2 position)
    {
        if (!AllowPlanetTap)
            return;

        if (!Slingshotting && Hub.SolarSystem.Instance != null)
        {
            // The first body in list order within 1.5 radii wins; taps are ignored while a
            // slingshot is being aimed.
            foreach (var body in Hub.SolarSystem.Instance.bodies)
            {
                if (body.allowOrbit && Vector2.Distance(position, body.position) <= body.radius * 1.5f)
                {
                    Hub.Ship.Instance.shipController.TravelTo(body);
                    return;
                }
            }
        }
    }

    void OnScreenHold(Vector2 screenPos)
    {
        // Reads the position from the input service rather than from screenPos.
        Vector2? input = Hub.Input.GetInputPosition();

        // Update input dir
        if (input != null && Hub.Ship.Instance != null && Hub.Ship.Instance.shipObject != null)
        {
            if (Slingshotting)
            {
                var shipPos = Hub.Ship.Instance.shipPhysics.position;
                var shipVelDir = Hub.Ship.Instance.shipPhysics.velocity.normalized;
                Vector2 offset = input.Value - shipPos;
                var dist = offset.magnitude;
                // The angle is measured from the direction opposite to travel, so dragging
                // straight back behind the ship gives 0.
                var angle = Math2D.GetSignedAngle(-shipVelDir, offset);

                var safetyMaxAngle = SLINGSHOT_INPUT_MAXANGLE / 2f;

                // Half of 95 gives a ±47.5 degree cone; only a drag inside that cone and radius
                // starts adjusting.
                if (angle < -safetyMaxAngle || angle > safetyMaxAngle || dist > SLINGSHOT_INPUT_MAXDIST)
                {
                    // Disallow going behind yourself
                    angle = Mathf.Clamp(angle, -safetyMaxAngle, safetyMaxAngle);
                    dist = Mathf.Min(dist, SLINGSHOT_INPUT_MAXDIST);

                    bool onFront = Vector2.Dot(offset, shipVelDir) > 0;

                    if (onFront)
                    {
                        // A clamped drag ahead of the ship zeroes the pull, which gives a time of
                        // 0.
                        dist = 0;
                    }
                }
                else
                {
                    SlingshotStartedAdjusting = true;
                }

                if (SlingshotStartedAdjusting)
                {
                    SlingshotInputDistance = dist / Scale;
                    SlingshotInputDirection = Math2D.Rotate(shipVelDir, angle * DIR_INPUT_SCALE);
                    // At Scale 1, a 25-unit drag gives 25/50 × 3 = 1.5 s, and the full 50 gives 3
                    // s.
                    SlingshotInputTime = (dist / SLINGSHOT_INPUT_MAXDIST) * MAX_SLINGSHOT_TIME;
                }
            }
            else if (AllowDragInput)
                Hub.Ship.Instance.shipController.MoveTowards((Vector2)input);
        }
    }
}
