/*
 * Shows one ship upgrade's current level as a fraction of its level cap, or with nextValue set,
 * the level after the next upgrade. On enable the slider jumps straight to the value. After an
 * upgrade button click it eases from the shown value to the new one, and the next-level bar waits
 * a short delay first.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UISlider))]
public class ResourceUpgradeValueSlider : MonoBehaviour
{
	[SerializeField]
	ShipUpgradeType upgradeType;

	[SerializeField]
	bool nextValue;

	UISlider progressBar;

	float animationTime = 0.25f;
	float nextDelay = 0.1f;

	void Awake()
	{
		progressBar = GetComponent<UISlider>();
	}

	void OnEnable()
	{
		GameEvents.Subscribe<ClickedUpgradeButtonEvent>(ClickedUpgradeButton);
		Refresh(false);
	}

	void OnDisable()
	{
		GameEvents.Unsubscribe<ClickedUpgradeButtonEvent>(ClickedUpgradeButton);
	}

	void ClickedUpgradeButton(ClickedUpgradeButtonEvent evt)
	{
		Refresh(true);
	}

	void Refresh(bool animated)
	{
		StopCoroutine("AnimateRefresh");

		if(animated)
		{
			StartCoroutine("AnimateRefresh");
		}
		else
		{
			progressBar.value = GetProgress(upgradeType, nextValue);
		}
	}

	IEnumerator AnimateRefresh()
	{
		float startValue = progressBar.value;
		float endValue = GetProgress(upgradeType, nextValue);

		Timer t;
		if(nextValue)
		{
			t = new Timer(nextDelay, true);
			while(t)
				yield return null;
		}

		t = new Timer(animationTime, true);
		while(t)
		{
			float easedProgress = EasingFunction.easeOut.Ease(t.progress);
			progressBar.value = Mathf.Lerp(startValue, endValue, easedProgress);
			yield return null;
		}

		progressBar.value = endValue;
	}

	float GetProgress(ShipUpgradeType type, bool nextProgress)
	{
		if(nextProgress)
			return Mathf.Clamp01((float)(Hub.Ship.Upgrades.GetCurrentLevel(type)+1)/Hub.Ship.Upgrades.GetLevelCap(type));

		return Mathf.Clamp01((float)Hub.Ship.Upgrades.GetCurrentLevel(type)/Hub.Ship.Upgrades.GetLevelCap(type));
	}
}
