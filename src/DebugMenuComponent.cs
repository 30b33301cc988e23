using UnityEngine;


/// <summary>
/// Base class for a component of the DebugMenu. Basically just draws GUI.
/// </summary>
abstract public class DebugMenuComponent : MonoBehaviour {
    [SerializeField]
    private string tabName = string.Empty;

    /// <summary>
    /// Label shown on this component's tab in the DebugMenu.
    /// </summary>
    public string TabName {
        get {
            return tabName;
        }
    }

    /// <summary>
    /// Function that is called to draw this DebugMenuComponent.
    /// </summary>
    abstract public void DrawGUI();
}
