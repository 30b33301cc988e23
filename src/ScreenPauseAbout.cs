/*
 * Pause-menu About screen with no behaviour beyond ScreenInterstellar.
 */
using UnityEngine;

public class ScreenPauseAbout : ScreenInterstellar
{
    #region MyRegion
    #endregion

    #region Unity callbacks
    #endregion
}
