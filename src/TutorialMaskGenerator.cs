/*
 * For each chapter, blocks or dims the screen and cuts a mask between two looked-up corner
 * transforms. It then watches one button at the mask's centre to decide whether the chapter
 * continues or fails. ReceivedTutorial reads the mask settings and arms the button search, and
 * Update keeps trying to bind the button by a physics raycast. Update also reacts when the button
 * or the top-left transform goes inactive or the button is covered, calling Skip or
 * ExternalForceFail. CompletedTutorial undoes the blocker, mask, dimming and button hook.
 */
using UnityEngine;

public class TutorialMaskGenerator : TutorialSystemBase
{
	[SerializeField]
	private GameObject fullScreenInputBlocker;
	[SerializeField]
	private MaskAreaGenerator maskGenerator;
	[SerializeField]
	private ScreenDimmer dimmer;
	[SerializeField]
	private LayerMask buttonRayCastLayerMask;

	private TutorialMaskData maskData;

	private UIButton buttonToContinue;
	private bool shouldFindButton;

	/// <summary>
	/// Hides the blocker and the mask until a chapter asks for them.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		fullScreenInputBlocker.SetActive(false);
		maskGenerator.gameObject.SetActive(false);
	}

	protected override void ReceivedTutorial()
	{
		maskData = TutorialLibrary.GetTutorialAssetChapter(tutorial).MaskData;
		
		fullScreenInputBlocker.SetActive(maskData.BlockAllInput);
		DrawMask();
		dimmer.DimScreen(maskData.DimScreen);

		// Clearing the old button and re-arming the search makes Update bind a fresh button for
		// this chapter.
		shouldFindButton = true;
		buttonToContinue = null;
	}

	protected override void CompletedTutorial(bool success)
	{
		UnRegisterCenterButton();
		shouldFindButton = false;
		fullScreenInputBlocker.SetActive(false);
		maskGenerator.gameObject.SetActive(false);
		dimmer.DimScreen(0f);
	}

	private void DrawMask()
	{
		// The mask is drawn only when both corner transforms are known and there is something to
		// draw, either a partial input block or a sprite.
		if( transformLookup.ContainsKey(maskData.MaskTopLeftId) == true && transformLookup.ContainsKey(maskData.MaskBottomRightId) == true && 
			(maskData.BlockInputPartially == true || string.IsNullOrEmpty(maskData.MaskSpriteName) == false) )
		{
			maskGenerator.Generate( transformLookup[maskData.MaskTopLeftId], transformLookup[maskData.MaskBottomRightId],
				maskData.BlockInputPartially, maskData.MaskSpriteName);
			maskGenerator.gameObject.SetActive(true);
		}
		else
		{
			maskGenerator.gameObject.SetActive(false);
		}
	}

	private void RegisterButtonPress()
	{
		// Runs only until a button is bound, and only when some mask setting reacts to a button.
		if( shouldFindButton == true && buttonToContinue == null && maskData != null && 
			(maskData.ContinueTutorialOnButtonPressed == true || maskData.ContinueTutorialOnButtonHide == true || maskData.FailTutorialOnButtonHide == true) )
		{
			if( transformLookup.ContainsKey(maskData.MaskTopLeftId) == true && transformLookup.ContainsKey(maskData.MaskBottomRightId) == true )
			{
				// Midpoint of the two corners; for example, corners at (0,4,0) and (2,0,0) give
				// (1,2,0).
				Vector3 origin = transformLookup[maskData.MaskTopLeftId].position + (transformLookup[maskData.MaskBottomRightId].position - transformLookup[maskData.MaskTopLeftId].position) / 2f;
				// Casts forward for 20 units from 10 units behind the centre, so hits within 10
				// units on either side of the mask plane count.
				RaycastHit[] hits = Physics.RaycastAll(new Ray(origin + Vector3.back * 10f, Vector3.forward), 20f, buttonRayCastLayerMask.value);

				for( int i = 0; i < hits.Length; i++ )
				{
					UIButton button = hits[i].collider.GetComponent<UIButton>();
					// Skips buttons inside the tutorial's own notifier or mask UI, so the tutorial
					// does not bind its own controls.
					if( button != null && button.GetComponentInParents<TutorialNotifier>() == null && button.GetComponentInParents<TutorialMaskGenerator>() == null )
					{
						buttonToContinue = button;
						if( maskData.ContinueTutorialOnButtonPressed == true )
						{
							buttonToContinue.onClick += CenterButtonPressed;
						}
						shouldFindButton = false;
						break;
					}
				}
			}
		}
	}

	private void CenterButtonPressed()
	{
		UnRegisterCenterButton();
		tutorial.Skip();
	}

	private void UnRegisterCenterButton()
	{
		if( buttonToContinue != null )
		{
			buttonToContinue.onClick -= CenterButtonPressed;
		}
		buttonToContinue = null;
	}

	private void Update()
	{
		RegisterButtonPress();

		// Once a button is bound, its going inactive either continues or fails the chapter;
		// continuing wins when both settings are on.
		if( maskData != null && buttonToContinue != null && buttonToContinue.gameObject.activeInHierarchy == false )
		{
			if( maskData.ContinueTutorialOnButtonHide == true )
			{
				UnRegisterCenterButton();
				tutorial.Skip();
			}
			else if( maskData.FailTutorialOnButtonHide == true )
			{
				UnRegisterCenterButton();
				tutorial.ExternalForceFail();
			}
		}

		// Same test on the top-left mask transform; an entry removed from the lookup does not
		// trigger it.
		if( maskData != null && maskData.ContinueTutorialOnMaskLookupHide == true && transformLookup.ContainsKey(maskData.MaskTopLeftId) && transformLookup[maskData.MaskTopLeftId].gameObject.activeInHierarchy == false )
		{
			UnRegisterCenterButton();

			tutorial.Skip();
		}

		Collider coll;
		// Compares the topmost UI hit at the mask centre with the bound button; any other collider
		// there fails the chapter.
		if( maskData != null && maskData.FailTutorialOnButtonObstructed == true && buttonToContinue != null && TryGetCenterCollider(out coll) == true && coll != buttonToContinue.collider )
		{
			UnRegisterCenterButton();
			tutorial.ExternalForceFail();
		}

		if( maskData != null && maskData.FailTutorialOnMaskLookupHide == true && transformLookup.ContainsKey(maskData.MaskTopLeftId) && transformLookup[maskData.MaskTopLeftId].gameObject.activeInHierarchy == false )
		{
			UnRegisterCenterButton();
			tutorial.ExternalForceFail();
		}
	}

	private bool TryGetCenterCollider(out Collider coll)
	{
		coll = null;
		// Uses the same mask centre as the physics search, converted to screen space for the UI
		// camera raycast.
		Vector3 origin = transformLookup[maskData.MaskTopLeftId].position + (transformLookup[maskData.MaskBottomRightId].position - transformLookup[maskData.MaskTopLeftId].position) / 2f;
		UICanvas canvas = gameObject.GetComponentInParents<UICanvas>();
		Vector2 centerPos = canvas.WorldPosToScreenPos(origin);
		RaycastHit hit;
		if (UICamera.Raycast(centerPos, out hit) == true)
		{
			coll = hit.collider;
		}
		// Returns false when the UI raycast hits nothing, so an empty centre never counts as
		// obstructed.
		return coll != null;
	}

	private void OnDrawGizmosSelected()
	{
		// Editor view of the button search line through the mask centre, shown while the object is
		// selected.
		if( maskData != null && string.IsNullOrEmpty(maskData.MaskTopLeftId) == false && string.IsNullOrEmpty(maskData.MaskBottomRightId) == false &&
			transformLookup.ContainsKey(maskData.MaskTopLeftId) == true && transformLookup.ContainsKey(maskData.MaskBottomRightId) == true )
		{
			Vector3 origin = transformLookup[maskData.MaskTopLeftId].position + (transformLookup[maskData.MaskBottomRightId].position - transformLookup[maskData.MaskTopLeftId].position) / 2f;
			Vector3 rayStart = origin + Vector3.back * 10f;
			Vector3 rayEnd = origin + Vector3.forward * 20f;
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(rayStart, rayEnd);
		}
	}
}
