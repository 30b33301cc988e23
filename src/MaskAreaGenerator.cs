using UnityEngine;

/// <summary>
/// Lays the tutorial mask over the area between two corners: the mask sprite frames the area, and
/// the input blocker, a frame of colliders round a unit hole, is stretched so that only the area
/// takes touches.
/// </summary>
public class MaskAreaGenerator : MonoBehaviour
{
	[SerializeField] private UISprite maskSprite;
	[SerializeField] private GameObject inputBlocker;

	public void Generate(Transform topLeft, Transform bottomRight, bool blockInputPartially, string maskSpriteName)
	{
		Vector3 corner = transform.InverseTransformPoint(topLeft.position);
		Vector3 oppositeCorner = transform.InverseTransformPoint(bottomRight.position);
		Vector3 center = (corner + oppositeCorner) / 2f;
		Vector3 size = new Vector3(Mathf.Abs(oppositeCorner.x - corner.x), Mathf.Abs(oppositeCorner.y - corner.y), 1f);

		maskSprite.gameObject.SetActive(!string.IsNullOrEmpty(maskSpriteName));
		maskSprite.spriteName = maskSpriteName;
		maskSprite.transform.localPosition = center;
		maskSprite.width = Mathf.RoundToInt(size.x);
		maskSprite.height = Mathf.RoundToInt(size.y);

		inputBlocker.SetActive(blockInputPartially);
		inputBlocker.transform.localPosition = center;
		inputBlocker.transform.localScale = size;
	}
}
