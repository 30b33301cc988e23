using UnityEngine;

/// <summary>
/// Rotates the gameobject around its axis (or tries to) when set to animate in the creator
/// </summary>
public class Rotate : MonoBehaviour 
{
	#region Private Properties

	/// <summary>
	/// Trans property.
	/// </summary>
	private Transform _trans;

	/// <summary>
	/// Gets the trans.
	/// </summary>
	/// <value>The trans.</value>
	private Transform trans { get { if (_trans == null) { _trans = transform; } return _trans; } }

	/// <summary>
	/// An enum used for picking the rotation axis
	/// </summary>
	private enum RotationAxis
	{
		/// <summary>
		/// Unity saves enum fields by integer value, so reordering these changes the axis already
		/// picked on existing objects.
		/// </summary>
		X,
		Y,
		Z,
	}

	#endregion

	#region Properties

	/// <summary>
	/// The rotation axis.
	/// </summary>
	[SerializeField] private RotationAxis rotationAxis = RotationAxis.Y;

	/// <summary>
	/// The speed.
	/// </summary>
	[SerializeField] private float speed = 1;

	/// <summary>
	/// A boolean indicating whether to rotate in local space or world space
	/// </summary>
	[SerializeField] private bool localRotate = true;

	#endregion

	#region Unit API

	/// <summary>
	/// The speed.
	/// </summary>
	/// <value>The speed.</value>
	public float Speed { get { return speed; } set { speed = value; } }

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		// Any value other than X or Z falls back to up.
		Vector3 axis = rotationAxis == RotationAxis.X ? Vector3.right : rotationAxis == RotationAxis.Z ? Vector3.forward : Vector3.up;
		// Speed is in degrees per second. Space.Self spins about the object's own axis,
		// Space.World about the fixed world axis.
		trans.Rotate(axis, speed * Time.deltaTime, localRotate ? Space.Self : Space.World);
	}

	#endregion
}
