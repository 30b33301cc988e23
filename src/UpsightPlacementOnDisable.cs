/*
 * Tries to display the sibling Upsight placement whenever this component is disabled, optionally
 * skipping the first disable.
 */
using UnityEngine;

[RequireComponent(typeof(UpsightPlacementContainer))]
public class UpsightPlacementOnDisable : MonoBehaviour 
{
    [SerializeField]
    private bool ignoreFirstDisable = true;

    private bool isFirstDisable = true;
    
    private UpsightPlacementContainer placement;

    protected void Awake()
    {
        placement = GetComponent<UpsightPlacementContainer>();
    }

    protected void OnDisable()
    {
        // The first disable clears the flag whether or not it is skipped, so every later disable
        // displays.
        if( isFirstDisable )
        {
            isFirstDisable = false;
            if( ignoreFirstDisable ) return;
        }
        
        placement.TryDisplay();
    }
}
