/// <summary>
/// Nine anchor points, listed row by row from top-left to bottom-right.
/// </summary>
public enum UIPivot {
	TopLeft,
	Top,
	TopRight,
	Left,
	Center,
	Right,
	BottomLeft,
	Bottom,
	BottomRight,
}
