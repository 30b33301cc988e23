/*
 * Moves its object to one of two configured local positions according to the bound Switchable's
 * value, including when it is first bound.
 */
using UnityEngine;

public class SwitchableObjectMover : SwitchableObjectBase 
{
    protected override void OnChanged( bool active )
    {
        if ( gameObject != null )
        {
            gameObject.transform.localPosition = active ? positionOnTrue : positionOnFalse;
        }
    }
    
    [SerializeField]
    private Vector3 positionOnTrue;
    
    [SerializeField]
    private Vector3 positionOnFalse;
}
