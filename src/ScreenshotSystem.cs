/*
 * TakeScreenshot points the camera at a temporary render texture with the given culling mask and
 * copies the pixels into a new texture. It then restores the camera and the active render texture.
 */
using UnityEngine;

/// <summary>
/// Renders a camera's view into a texture of the given size.
/// </summary>
public static class ScreenshotSystem
{
	public static bool IsAvailable
	{
		get { return SystemInfo.supportsRenderTextures; }
	}

	public static Texture2D TakeScreenshot(Camera camera, int width, int height, int cullingMask)
	{
		// 24 is the depth buffer's bit count.
		RenderTexture target = new RenderTexture(width, height, 24);
		RenderTexture previousTarget = camera.targetTexture;
		int previousMask = camera.cullingMask;
		camera.targetTexture = target;
		camera.cullingMask = cullingMask;
		camera.Render();

		RenderTexture previousActive = RenderTexture.active;
		// ReadPixels reads from the active render texture, so the target must be made active
		// first.
		RenderTexture.active = target;
		Texture2D screenshot = new Texture2D(width, height, TextureFormat.ARGB32, false);
		screenshot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
		// Apply uploads the read pixels so the texture can be drawn.
		screenshot.Apply();

		RenderTexture.active = previousActive;
		camera.targetTexture = previousTarget;
		camera.cullingMask = previousMask;
		Object.Destroy(target);
		return screenshot;
	}
}
