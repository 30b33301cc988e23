/*
 * The UITimedAnimation base calls SampleWithEffect with the progress t, and each sample blends
 * only the RGB of the two colors.
 */
using UnityEngine;

/// <summary>
/// Tweens a UILabel's color but retains its existing alpha value.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class UITextColorReatainAlphaAnimation : UITimedAnimation
{
	[SerializeField]
	private Color fromColor = Color.white;
	[SerializeField]
	private Color toColor = Color.white;

	private UILabel label;

	private void Awake()
	{
		label = GetComponent<UILabel>();
	}

	override protected void SampleWithEffect(float t)
	{
		// Alpha is read from the label on every sample, so fades done elsewhere are kept.
		// Color.Lerp clamps t to 0..1, so t of 0.5 from white to black gives mid grey at the
		// current alpha.
		var fromNewColor = new Color(fromColor.r, fromColor.g, fromColor.b, label.alpha);
		var toNewColor = new Color(toColor.r, toColor.g, toColor.b, label.alpha);
		label.color = Color.Lerp(fromNewColor, toNewColor, t);
	}
}
