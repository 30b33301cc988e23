/*
 * Shows or hides its game object from a Switchable value, with the logic inverted when
 * hideWhenTrue is set. The object stays hidden if any other hider on the same object wants it
 * hidden.
 */
using UnityEngine;

public class SwitchableObjectHider : SwitchableObjectBase 
{
    public bool ShouldDisplay
    {
        // For example, with hideWhenTrue set, a true switch makes ShouldDisplay false.
        get { return Active == !hideWhenTrue; }
    }

    protected override void OnChanged( bool active )
    {
        if ( gameObject != null )
        {
			gameObject.SetActive( ShouldDisplay && !otherHidersWantDisable );
        }
    }

	[SerializeField]
	private bool hideWhenTrue;

	private bool otherHidersWantDisable
	{
		get
		{
			var hiders = GetComponents<SwitchableObjectHider>();

			foreach ( var hider in hiders )
			{
				if ( hider != this && !hider.ShouldDisplay )
				{
					return true;
				}
			}

			return false;
		}
	}
}
