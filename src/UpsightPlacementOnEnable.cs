/*
 * Tries to display the sibling Upsight placement whenever this component is enabled, optionally
 * skipping the first enable.
 */
using UnityEngine;

[RequireComponent( typeof( UpsightPlacementContainer ) )]
public class UpsightPlacementOnEnable : MonoBehaviour
{
    [SerializeField]
    private bool ignoreFirstEnable = true;

    private bool isFirstEnable = true;

    private UpsightPlacementContainer placement;

    protected void Awake()
    {
        placement = GetComponent<UpsightPlacementContainer>();
    }

    protected void OnEnable()
    {
        // With ignoreFirstEnable set, the enable that follows Awake at activation is skipped and
        // every later enable displays.
        if ( isFirstEnable )
        {
            isFirstEnable = false;
            if ( ignoreFirstEnable )
            {
                return;
            }
        }

        placement.TryDisplay();
    }
}
