using UnityEngine;

/// <summary>
/// A marker that assigns the position of the mission selection rings around the target represented by the icon it's attached to.
/// </summary>
public class GalaxyMapLocator : MonoBehaviour
{
    /// <summary>
    /// The icon next to which the rings will appear.
    /// </summary>
    public GalaxyMapIconBase icon { get; set; }

    protected void OnDrawGizmosSelected()
    {
        Color currentColor = Gizmos.color;
        // In the editor, cyan marks a locator that has an icon and magenta marks one without; the
        // original gizmo colour is restored afterwards.
        Gizmos.color = currentColor * (icon != null ? Color.cyan : Color.magenta);
        Gizmos.DrawSphere(transform.position, 10.0f);
        Gizmos.color = currentColor;
    }
}
