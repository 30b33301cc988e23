using UnityEngine;

/// <summary>
/// Textures the game draws with.
/// </summary>
public static class Imaging
{
	private static Texture2D blank;

	/// <summary>
	/// One white pixel, made on first use, for drawing rectangles in a plain colour.
	/// </summary>
	public static Texture2D blankTexture
	{
		get
		{
			if (blank == null)
			{
				blank = new Texture2D(1, 1);
				blank.SetPixel(0, 0, Color.white);
				blank.Apply();
			}
			return blank;
		}
	}
}
