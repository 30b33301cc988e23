/*
 * Lazily builds a box around the solar system, centred on the world origin, reports whether a ship
 * lies outside it, and draws the box as a gizmo.
 */
using UnityEngine;
using Swizzle;

public class FlightBounds : MonoBehaviour
{
    #region Serialized variables

    [SerializeField]
    private float offset;

    [SerializeField]
    private float height = 100f;
    #endregion

    #region Member variables

    private Bounds? bounds = null;

    #endregion
    #region Internal functions

    private void Init()
    {
        var maxSize = GameSettings.MaxSolarSystemSize + offset;
        // Bounds takes a full size, not a half size, so a max size of 500 plus an offset of 50
        // gives 1100, spanning -550 to 550 on x and z.
        maxSize *= 2f;
        bounds = new Bounds(Vector3.zero, new Vector3(maxSize, height, maxSize));
    }

    public bool IsOutOfBounds(ShipHandle ship)
    {
        if (!bounds.HasValue)
        {
            Init();
        }

        return !bounds.Value.Contains(ship.shipPhysics.position.x0y());
    }

    private void OnDrawGizmos()
    {
        if (!bounds.HasValue || Application.isEditor)
        {
            Init();
        }
        Gizmos.color = Color.blue;
        Gizmos.DrawWireCube(bounds.Value.center, bounds.Value.extents * 2);
    }

    #endregion
}
