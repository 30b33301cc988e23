// Stand-in for NGUI's UIButton as this game's NGUI has it: the OnPress and OnClick messages reach its delegates while it is enabled.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public event System.Action onClick;
	public event System.Action<bool> onPressed;
	public event System.Action<bool> onEnabledChanged;

	bool mEnabled = true;

	public bool isEnabled
	{
		get { return mEnabled && enabled; }
		set
		{
			if (mEnabled == value) return;
			mEnabled = value;
			if (onEnabledChanged != null) onEnabledChanged(value);
		}
	}

	void OnPress(bool pressed)
	{
		if (isEnabled && onPressed != null) onPressed(pressed);
	}

	void OnClick()
	{
		if (isEnabled && onClick != null) onClick();
	}
}

public abstract class UIWidgetContainer : MonoBehaviour
{
}
