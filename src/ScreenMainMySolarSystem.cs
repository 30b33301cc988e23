/*
 * Sends a MainCustomizeSolarSystemConditionEvent to the MAIN GUI node machine whenever the
 * customize button is clicked.
 */
using UnityEngine;
using GUINodes;

public class ScreenMainMySolarSystem : ScreenInterstellar 
{
    #region Editor
    [SerializeField]
    UIButton customizeButton;
    [SerializeField]
    UIAnchor accelerationAnchor;
    [SerializeField]
    UIAnchor deccelerationAnchor;
    #endregion
	
    #region Unity callbacks
    protected void Start()
    {
        // The handler is added in Start, so clicks before Start has run raise nothing.
        customizeButton.onClick += delegate { 	
            SendUIEvent<MainCustomizeSolarSystemConditionEvent>(GUINodesMachineType.MAIN, new MainCustomizeSolarSystemConditionEvent());            
        };
    }
    #endregion
}
