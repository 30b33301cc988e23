// Stand-in for NGUI's UISlider: keeps a value from 0 to 1 and runs its onChange delegates when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();

	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set
		{
			float clamped = Mathf.Clamp01(value);
			if (mValue == clamped) return;
			mValue = clamped;
			EventDelegate.Execute(onChange);
		}
	}
}
