/*
 * On every enable, calls RefreshGameMode on the mobile and web content enablers, skipping
 * whichever one is unassigned.
 */
using UnityEngine;
using System;
using SLinq;
using SLinq.Parallel;
using static Localization;
using Object = UnityEngine.Object;
using SpaghettiMachine.GUINodes;

public class ScreenPauseHowToPlay : ScreenInterstellar
{
    #region Editor
	[SerializeField]
	private HowToPlayContentEnabler mobileContent;
	[SerializeField]
	private HowToPlayContentEnabler webContent;
    #endregion
    
    #region Unity callbacks
    protected override void OnEnable()
    {
        base.OnEnable();

		// Each enabler is checked separately, so a screen with only one of them assigned still
		// refreshes that one.
		if(mobileContent != null)
		{
			mobileContent.RefreshGameMode.Invoke();
		}
		if(webContent != null)
		{
			webContent.RefreshGameMode.Invoke();
		}
    }
    #endregion
}
