/*
 * Component for one spawned body. Each frame it derives radius, mass and orbit speed from its
 * SystemBodyData, advances orbit progress in fixed steps, and smooths the displayed position
 * between those steps. Positions are computed recursively: a body with no orbitParent sits at the
 * origin, and any other body lies on its parent ring's ellipse, centred on the parent's position
 * at the same time, so predictions follow the whole chain. Initialize must run before Update or
 * FixedUpdate, since both read data and trans.
 */
using UnityEngine;
using Swizzle;

public class SystemBody : MonoBehaviour
{
	/// <summary>
	/// Seconds over which a new body grows to full size.
	/// </summary>
	private const float creationTimeDuration = 1.0f;


	[HideInInspector]
	public float radius;
	[HideInInspector]
	public float sqrRadius;
	[HideInInspector]
	public float volume;
	[HideInInspector]
	public float density;
	[HideInInspector]
	public float mass;
	public Vector3 orientation = Vector3.up;
	[HideInInspector]
	public float orbitRps;
	[HideInInspector]
	public Vector2 position;
	[HideInInspector]
	public Vector2 positionInterpolated;
	[HideInInspector]
	public bool allowOrbit;
	[HideInInspector]
	public bool simulateGravity;
	[HideInInspector]
	public float orbitProgress;
	[HideInInspector]
	public SystemBody orbitParent;

	public SystemBodyData data { get; private set; }
	public Transform graphics { get; private set; }
	public ResourceType resourceType { get { return data.metaInfo.resourceType; } }
	public bool StopOrbit { get; set; }
	public float graphicSize
	{
		get
		{
			// Uses real time, so the effect ignores the time scale; the easing input is elapsed
			// time over duration, so 0.25 s in gives 0.25.
			if (Time.realtimeSinceStartup < creationTime + creationTimeDuration)
			{
				return radius * 2.0f * Easing.EaseOutQuad(0.0f, 1.0f, 1.0f - (creationTime + creationTimeDuration - Time.realtimeSinceStartup) / creationTimeDuration);
			}

			return radius * 2.0f;
		}
	}

	private Transform trans;

	Vector2 lastPos;
	float creationTime;
	Vector3[] randomOrientation;

	public void Initialize(SystemBodyData data, Transform graphics, SystemBody parent)
	{
		trans = transform;

		this.data = data;
		this.graphics = graphics;
		this.orbitParent = parent;

		simulateGravity = data.metaInfo.simulateGravity;
		allowOrbit = data.metaInfo.allowOrbit;

		SetProgress(data.startProgressOnRing);
		// Called once directly so radius, mass and the transform are correct before the first
		// frame.
		Update();
	}

	public void FillRandomOrientations()
	{
		// One orientation per child of the first graphics child; Update uses them only for
		// asteroids, and only once this has been called.
		randomOrientation = new Vector3[graphics.GetChild(0).childCount];

		for(int i = 0; i < randomOrientation.Length; i++)
		{
			randomOrientation[i] = Random.insideUnitSphere;
			
			// NOTE: We have to ensure a minimal rotation, therefore we brute force it here
			
			randomOrientation[i].x = randomOrientation[i].x > 0 ? Mathf.Clamp(randomOrientation[i].x, 0.25f, 1f) : Mathf.Clamp(randomOrientation[i].x, -1f, -0.25f);
			// A component of 0.1 becomes 0.25, -0.05 becomes -0.25, and exactly 0 takes the
			// negative branch and becomes -0.25.
			randomOrientation[i].y = randomOrientation[i].y > 0 ? Mathf.Clamp(randomOrientation[i].y, 0.25f, 1f) : Mathf.Clamp(randomOrientation[i].y, -1f, -0.25f);
			randomOrientation[i].z = randomOrientation[i].z > 0 ? Mathf.Clamp(randomOrientation[i].z, 0.25f, 1f) : Mathf.Clamp(randomOrientation[i].z, -1f, -0.25f);
		}
	}

	public void SetProgress(float progress)
	{
		orbitProgress = progress;
		// All three are set so interpolation does not slide from the old spot.
		position = positionInterpolated = lastPos = GetPosition();
	}

	void Update()
	{
		// Recomputed every frame so edits to the data take effect immediately.
		radius = data.realRadius;
		sqrRadius = radius * radius;

		density = data.metaInfo.density;
		// Radius 1 gives a volume of about 4.19, and a density of 2 then gives a mass of about
		// 8.38.
		volume = 4f / 3f * Mathf.PI * data.realRadius * data.realRadius * data.realRadius;
		mass = density * volume;

		// Bodies without a parent ring, such as the center body, do not advance.
		orbitRps = data.parentRing != null ? data.parentRing.rps : 0;

		if (graphics != null)
		{
			if(data.metaInfo.archType == SystemBodyLibrary.ArchType.Asteroid && randomOrientation != null)
			{
				graphics.localScale = Vector3.one * graphicSize;

				for(int i = 0; i < graphics.GetChild(0).childCount; i++)
				{
					// Rotate takes degrees, so a rotationSpeed of 1 means one full turn per
					// second.
					graphics.GetChild(0).GetChild(i).Rotate(randomOrientation[i] * data.rotationSpeed * 360 * Time.deltaTime);
				}
			}
			else
			{
				graphics.localScale = Vector3.one * graphicSize;
				graphics.Rotate(trans.up * data.rotationSpeed * 360 * Time.deltaTime);
			}
		}

		// The fraction of the fixed step already elapsed; with a 0.02 s step and 0.01 s gone, the
		// body is drawn halfway between lastPos and position.
		float timeSinceLastFixedUpdate = Time.time - Time.fixedTime;
		float correction = timeSinceLastFixedUpdate / Time.fixedDeltaTime;

		positionInterpolated = Vector2.Lerp(lastPos, position, correction);
		trans.position = positionInterpolated.x0y();
	}

	void FixedUpdate()
	{
		lastPos = position;
		// StopOrbit freezes progress, but position is still recomputed, so the body keeps
		// following a moving parent.
		if (!StopOrbit) orbitProgress += orbitRps * Time.fixedDeltaTime;
		position = GetPosition();
	}

	public Vector2 GetPosition(float timeInFuture = 0.0f)
	{
		if (orbitParent == null) return Vector2.zero;
		Vector2 parentPos = orbitParent.GetPosition(timeInFuture);
		// The parent is evaluated at the same future time, and progress is extrapolated by
		// orbitRps times that time.
		return Math2D.PointOnEllipse(data.parentRing.Ellipse.SetCenter(parentPos), orbitProgress + orbitRps * timeInFuture);
	}

	public Vector2 GetPosition(float staticOrbitRPS, float timeInFuture, bool maintainOrientation)
	{
		if (orbitParent == null) return Vector2.zero;
		Vector2 parentPos = orbitParent.GetPosition(timeInFuture);

		// Unless orientation is maintained, the given speed takes the sign of the body's own
		// direction of travel.
		if (orbitRps < 0 && !maintainOrientation) staticOrbitRPS = -staticOrbitRPS;

		return Math2D.PointOnEllipse(data.parentRing.Ellipse.SetCenter(parentPos), orbitProgress + staticOrbitRPS * timeInFuture);
	}

	public Vector2 CalculateGravity(Vector2 comB, float massB = 1.0f, float time = 0.0f, bool realGravity = false)
	{
		// At time zero, the last fixed-step position is used instead of a prediction.
		Vector2 normal = (time == 0.0f ? position : GetPosition(time)) - comB;
		float sqrMag = normal.sqrMagnitude;
		float mag = Mathf.Sqrt(sqrMag);
		float pull = GravityUtils.GRAVITATIONALCONSTANT * mass / Mathf.Max(sqrMag, sqrRadius);

		// Fades the pull between two and two-and-a-half radii, as in the handle's GetGravity.
		if (!realGravity) pull = Mathf.Lerp(pull, 0.0f, EasingFunction.easeInOut.Ease(Mathf.InverseLerp(radius * 2, radius * 2.5f, mag)));

		normal /= mag;
		return normal * pull;
	}

	public void DisplayCreationEffect()
	{
		creationTime = Time.realtimeSinceStartup;
	}
}
