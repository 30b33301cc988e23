using UnityEngine;

// Files import this namespace, and others call the swizzles without it, so the extension methods
// sit in the global namespace below.
namespace Swizzle { }

/// <summary>
/// Builds vectors from the components of another, named by the components taken; 0 is a zero.
/// The game's plane is XZ: a Vector2 (x, y) is the world point (x, 0, y).
/// </summary>
public static class SwizzleExtensions
{
	public static Vector3 x0y(this Vector2 v)
	{
		return new Vector3(v.x, 0f, v.y);
	}

	public static Vector3 xy0(this Vector2 v)
	{
		return new Vector3(v.x, v.y, 0f);
	}

	public static Vector2 xz(this Vector3 v)
	{
		return new Vector2(v.x, v.z);
	}

	public static Vector2 xy(this Vector3 v)
	{
		return new Vector2(v.x, v.y);
	}

	public static Vector2 Rotate(this Vector2 v, float degrees)
	{
		return Math2D.Rotate(v, degrees);
	}

	/// <summary>
	/// The direction a quarter turn clockwise, as Math2D.Right.
	/// </summary>
	public static Vector2 Right(this Vector2 v)
	{
		return Math2D.Right(v);
	}
}
