using UnityEngine;

/// <summary>
/// This scales the GUI when on an HD screen to make it bigger.
/// </summary>
public static class GUIScaler
{
	private const float baseDPI = 163;

	public static float dpiMultiplier
	{
		get
		{
			// Screen.dpi is 0 when unknown, which gives no scaling. For example, 326 dpi gives 2×.
			return Screen.dpi > 0 ? Screen.dpi / baseDPI : 1;
		}
	}

	public static void ScaleGUI(Vector2 pivot)
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
		{
			return;
		}

		Vector2 scale = Vector2.one * dpiMultiplier;
		// Resetting first keeps repeated calls from compounding the scale.
		GUI.matrix = Matrix4x4.identity;
		GUIUtility.ScaleAroundPivot(scale, pivot);
	}
}
