/// <summary>
/// Defines an object has a zoom level
/// </summary>
public interface IZoomBehaviour {

	/// <summary>
	/// Describes the bounds of the zoom (min = 0; max = 1)
	/// </summary>
	float ZoomLevel { get; }
}
