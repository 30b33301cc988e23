/// <summary>
/// Easing choices; none is zero and the others count up from one.
/// </summary>
public enum EasingFunction { none = 0, easeIn, easeOut, easeInOut, easeInOutMild };
