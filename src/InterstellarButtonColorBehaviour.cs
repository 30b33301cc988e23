/*
 * Tints a target widget, renderer or light through TweenColor to follow the required UIButton's
 * enabled state: its own base color while enabled, the disabled color otherwise. Setup is lazy,
 * running on Start or on the first use of defaultColor or the enabled callback, and captures the
 * base color once. OnDisable snaps the target's TweenColor back to that base color and stops it.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class InterstellarButtonColorBehaviour : UIWidgetContainer {

	/// <summary>
	/// Falls back to this object in Init when left unassigned.
	/// </summary>
	public GameObject tweenTarget;
	public Color disabled = Color.grey;
	public float duration = 0.2f;
	
  private Color mColor;
	private bool mStarted = false;
	private bool mEnabled = true;
	private UIButton button;

  public Color defaultColor
  {
		get
		{
			Start();
            return mColor;
        }
		set
		{
			Start();
            mColor = value;
        }
    }

	void Start ()
	{
		// mStarted is set before the callback is hooked and fired, so the Start call inside
		// OnEnabledChanged does not run setup again.
		if (!mStarted)
		{
			Init();
			mStarted = true;
			button = GetComponent<UIButton>();
			button.onEnabledChanged += OnEnabledChanged;
			OnEnabledChanged(button.isEnabled); //need to set this once enable delegate has been initialized
		}
	}

	void OnDisable ()
	{
		if(mStarted && tweenTarget != null)
		{
			TweenColor tc = tweenTarget.GetComponent<TweenColor>();

			if (tc != null)
			{
				tc.color = mColor;
				tc.enabled = false;
			}
		}
	}

	void Init()
	{
		if (tweenTarget == null) tweenTarget = gameObject;

		UIWidget w = tweenTarget.GetComponent<UIWidget>();
        
		if (w != null)
		{
			// Alpha is forced to 1, so a widget that is faded at setup still gets an opaque base
			// color.
			mColor = new Color(w.color.r,w.color.g,w.color.b, 1f);
		}
		else
		{
			Renderer ren = tweenTarget.renderer;

			if (ren != null)
			{
				mColor = ren.material.color;
			}
			else
			{
				Light lt = tweenTarget.light;

				if (lt != null)
				{
					mColor = lt.color;
				}
				else
				{
					// With no widget, renderer or light, mColor stays at the default all-zero
					// color.
					Debug.LogWarning(NGUITools.GetHierarchy(gameObject) + " has nothing for UIButtonColor to color", this);
					return;
				}
			}
		}
	}

	void OnEnabledChanged (bool isEnabled)
	{
		if(mStarted == false){
			Start();
		}
		// The tween takes duration only when the state differs from the last one recorded, and a
		// repeated state snaps instantly. Since mEnabled starts true, a button enabled at setup
		// snaps to its base color, while a disabled one tweens to the disabled color.
		TweenColor.Begin(tweenTarget, mEnabled != isEnabled ? duration : 0f,isEnabled ? mColor : disabled);
		mEnabled = isEnabled;//Make sure color is set on start
	}
}
