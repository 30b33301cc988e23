using UnityEngine;

/// <summary>
/// The root of the NGUI interface, tagged "UICanvas"; converts between screen points and the world
/// space of its UI camera, the first camera below it.
/// </summary>
public class UICanvas : MonoBehaviour
{
	private Camera uiCamera;

	private Camera CanvasCamera
	{
		get
		{
			if (uiCamera == null)
				uiCamera = GetComponentInChildren<Camera>(true);
			return uiCamera;
		}
	}

	/// <summary>
	/// The point in UI space that shows at the given screen point; the screen depth is ignored.
	/// </summary>
	public Vector2 ScreenPosToCanvasPos(Vector3 screenPos)
	{
		return CanvasCamera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 0f));
	}

	public Vector2 WorldPosToScreenPos(Vector3 worldPos)
	{
		return CanvasCamera.WorldToScreenPoint(worldPos);
	}
}
