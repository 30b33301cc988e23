/*
 * Holds the global selection for the solar system builder: either one body or one ring, never
 * both. Every Select or Unselect call sets both fields and raises both events, passing null for
 * the side that is cleared, even when nothing has changed.
 */
using System.Linq;
using UnityEngine;
public static class SolarSystemBuilderSelection
{
    public static SystemBodyData selectedBody {get; private set;}
    public static SystemRingData selectedRing {get; private set;}
    public static bool hasSelection {get {return selectedBody != null || selectedRing != null;}}
    /// <summary>
    /// The empty default handlers let the events be raised with no subscribers.
    /// </summary>
    public static event System.Action<SystemBodyData> BodySelectionChanged = delegate{};
    public static event System.Action<SystemRingData> RingSelectionChanged = delegate{};

    public static bool IsMoonSelected
    {
        // True when the body's ring belongs to a body that itself sits in a ring, so the body
        // orbits an orbiting body.
        get{return selectedBody!=null && selectedBody.parentRing!=null && selectedBody.parentRing.Owner.parentRing!=null;}
    }
    public static bool SelectionHasMoons
    {
        get{return selectedBody!=null && selectedBody.parentRing!=null && selectedBody.rings.Count() > 0;}
    }

    public static int SelectionSubBodyCount
    {
        get
        {
            // Counts the bodies in all rings of the selected body, or in the selected ring; the
            // count is 0 when nothing is selected.
            int count = 0;
            if (selectedBody != null)
            {
                foreach (var ring in selectedBody.rings)
                    count += ring.Bodies.Count();
            }
            else if (selectedRing != null)
            {
                count = selectedRing.Bodies.Count();
            }
            return count;
        }
    }

    public static void Select(SystemBodyData body)
    {
        selectedBody = body;
        selectedRing = null;
        BodySelectionChanged(selectedBody);
        RingSelectionChanged(selectedRing);
    }

    public static void Select(SystemRingData ring)
    {
        selectedBody = null;
        selectedRing = ring;
        BodySelectionChanged(selectedBody);
        RingSelectionChanged(selectedRing);
    }

    public static void Unselect()
    {
        selectedBody = null;
        selectedRing = null;
        BodySelectionChanged(selectedBody);
        RingSelectionChanged(selectedRing);
    }
}
