/*
 * Upgrade sub-screen of the ship menu. Its back button, wired in Awake, pans the shared viewer
 * back to its main view instead of sending a screen event.
 */
using UnityEngine;
using SpaghettiMachine.GUINodes;

public class ScreenMainShipUpgrade : ScreenMainShipMenuBase 
{
    #region Editor	
    [SerializeField]
    private UIButton backButton;
    #endregion

    #region Fields
    #endregion

    #region Getters & Setters
    #endregion
	
    #region Unity callbacks    
    protected override void Awake()
    {
		base.Awake();

		backButton.onClick += delegate
		{
			Viewer.PanToMain();
		};
	}
    #endregion

    #region Methods
    #endregion
}
