using UnityEngine;

/// <summary>
/// An interface to use for creating curves for you to use as paths.
/// </summary>
public interface ICurve {

	Vector3 origin { get; }
	Vector3 destination { get; }
	float length { get; }

	Vector3 Evaluate(float time);

	Vector3 Derivative(float time);

	/// <summary>
	/// Iterations trade accuracy for cost in the search.
	/// </summary>
	float Reparameterize(float time, int iterations);

	/// <summary>
	/// Returns the closest point on the Curve (and the time you need to evaluate that point on a curve to get that point as a result)
	/// Uses a binary search so does not guarantee the point it gets is the closest, but just runs the search a few times.
	/// </summary>
	CurveSearchDataset ClosestPointOnCurve(Vector3 point, int iterations);

	/// <summary>
	/// Finds the closest point between the curve over a line.
	/// This function finds the closest point for a few points on the line, that number is based on the 
	/// amount of segments in the Curve, so a curve with a lot of segments will have a more accurate point returned.
	/// The curve can still be quite inaccurate even with a lot of segments due to the nature of the binary search being a coarse search.
	/// </summary>
	CurveSearchDataset ClosestPointOnCurve(LineUtils.Line line, int iterations);

	/// <summary>
	/// Return the bounding box of the curve by evaluating a curve a couple of times
	/// </summary>
	Bounds Boundingbox (int iterations);

	/// <summary>
	/// Draws debug visualisation of the curve in the editor.
	/// Uses gizmos, thus only active if you have gizmos enabled in the editor. Works for both runtime calls as editor calls (in OnDrawGizmos())
	/// </summary>
	/// <param name="density">The amount of lines used to visualize the curve, higher density means smoother debug visuals.</param>
	void DrawGizmos(int density, Color? color = null);
}
