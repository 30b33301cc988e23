/*
 * Finds the tagged ShipMenuViewer on the first Viewer access and caches it; a null result is
 * looked up again on the next access.
 */
using UnityEngine;

public abstract class ScreenMainShipMenuBase : ScreenInterstellar
{
    #region Fields
	ShipMenuViewer viewer;
    #endregion

	#region Getters & Setters	
    protected ShipMenuViewer Viewer
	{
		get { return viewer ?? (viewer = Hierarchy.GetComponentWithTag<ShipMenuViewer>()); }
	}
    #endregion
}
