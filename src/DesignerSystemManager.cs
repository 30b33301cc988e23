using System.Collections;
using SLinq;
using UnityEngine;

/// <summary>
/// The system designer: while the designer is shown, a tap selects a body or a ring, or clears
/// the selection; it adds, replaces and deletes bodies, gives the selected body its colour editors
/// and the selected ring its ellipse. It also holds the orbits still while a body is edited, finds
/// a body's instance and tells how elliptical a ring may get.
/// </summary>
public class DesignerSystemManager : MonoBehaviour
{
    [SerializeField] private CBS.CBSRoot bodyPanel;
    [SerializeField] private CBS.CBEditorElement colorEditor;
    [SerializeField] private Transform colorEditors;
    [SerializeField] private UISlider ellipseSlider;
    [SerializeField] private float newRingSpeed = 4f;

    private bool stopOrbits;
    // The body added last, until it is bought.
    private SystemBodyData unbought;
    // The selected body given another type, until it is bought.
    private SystemBodyData replaced;

    public bool StopOrbits
    {
        get { return stopOrbits; }
        set
        {
            stopOrbits = value;
            if (Hub.SolarSystem.Instance != null)
            {
                foreach (SystemBody body in Hub.SolarSystem.Instance.bodies)
                {
                    body.StopOrbit = value;
                }
            }
        }
    }

    private void Awake()
    {
        Hub.Input.TapDetected += OnTap;
        SolarSystemBuilderSelection.BodySelectionChanged += OnBodySelected;
        SolarSystemBuilderSelection.RingSelectionChanged += OnRingSelected;
    }

    private void OnDestroy()
    {
        SolarSystemBuilderSelection.BodySelectionChanged -= OnBodySelected;
        SolarSystemBuilderSelection.RingSelectionChanged -= OnRingSelected;
    }

    /// <summary>
    /// Called as the designer's state is entered, whatever the mode was before: it opens on the
    /// player's system with nothing selected and the body panel closed.
    /// </summary>
    public void Enter()
    {
        SolarSystemData system = InterstellarProfileManager.CurrentSaveGame.Profile.SolarSystem;
        Debug.Log("[Designer] " + system.Name + ", " + system.GetAllBodies().Count() + " bodies");
        StartCoroutine(UnselectOnceThePanelIsShown());
    }

    /// <summary>
    /// Called as the designer's state is left: the selected body's changes are cancelled, as a
    /// tap away does, and a new body not yet bought, which is always the one selected, goes as the
    /// selection leaves it.
    /// </summary>
    public void Leave()
    {
        if (SolarSystemBuilderSelection.selectedBody != null)
        {
            bodyPanel.CancelChanges();
        }
    }

    /// <summary>
    /// A quit leaves the designer too, before the game is saved.
    /// </summary>
    private void OnApplicationQuit()
    {
        Leave();
    }

    /// <summary>
    /// The body panel takes a change of the selection only while it is shown; a cancel on leaving
    /// came too late for it to close.
    /// </summary>
    private IEnumerator UnselectOnceThePanelIsShown()
    {
        while (!bodyPanel.gameObject.activeInHierarchy)
        {
            yield return null;
        }
        SolarSystemBuilderSelection.Unselect();
    }

    /// <summary>
    /// A body is hit within 1.5 of its radius, a ring within the width of its bodies. While a body
    /// is edited, a tap anywhere cancels its changes, as the body panel expects to be left by Apply
    /// or Cancel.
    /// </summary>
    private void OnTap(Vector2 position)
    {
        if (Hub.Navigation.GameMode != NavigationHub.Mode.CUSTOMIZER || Hub.SolarSystem.Instance == null || !bodyPanel.gameObject.activeInHierarchy)
        {
            return;
        }
        if (SolarSystemBuilderSelection.selectedBody != null)
        {
            bodyPanel.CancelChanges();
            return;
        }
        foreach (SystemBody body in Hub.SolarSystem.Instance.bodies)
        {
            if (Vector2.Distance(position, body.position) <= body.radius * 1.5f)
            {
                SolarSystemBuilderSelection.Select(body.data);
                return;
            }
        }
        SystemRingData ring = Hub.SolarSystem.Instance.data.GetAllRings().Best(r => DistanceToRing(r, position) <= r.BodyWidth ? DistanceToRing(r, position) : float.PositiveInfinity);
        if (ring != null)
        {
            SolarSystemBuilderSelection.Select(ring);
        }
        else
        {
            Debug.Log("[Designer] Nothing selected");
            SolarSystemBuilderSelection.Unselect();
        }
    }

    private float DistanceToRing(SystemRingData ring, Vector2 position)
    {
        Vector2 center = GetSystemBody(ring.Owner).position;
        float turn = Math2D.GetFullAngle(Vector2.right, position - center) / 360f + ring.EllipseAngle;
        return Vector2.Distance(position, Math2D.PointOnEllipse(ring.Ellipse.SetCenter(center), turn));
    }

    /// <summary>
    /// Tells what was selected, its cost and the bodies it may become, and gives it one colour
    /// editor per property of its look.
    /// </summary>
    private void OnBodySelected(SystemBodyData body)
    {
        foreach (Transform editor in colorEditors)
        {
            Destroy(editor.gameObject);
        }
        if (body != null)
        {
            string choices = "";
            foreach (SystemBodyLibrary.Info info in SystemBodyLibrary.GetBodiesOfType(body.metaInfo.type))
            {
                choices += " " + info.id + (info.Locked ? " (locked)" : "");
            }
            Debug.Log("[Designer] Selected " + body.metaInfoId + Cost(body.metaInfo) + ", can become" + choices);
            GetSystemBody(body).GetComponentInChildren<CBCustomizer>().CreateEditors(body.DesignValues, colorEditor, colorEditors);
        }
    }

    private static string Cost(SystemBodyLibrary.Info info)
    {
        string cost = "";
        foreach (SystemBodyCost price in info.cost)
        {
            cost += ", costs " + price.ResourceCount + " " + price.Resource;
        }
        return cost;
    }

    /// <summary>
    /// Raised last on each change of the selection: a new body that the selection has left unbought
    /// is removed again, and its ring once empty; a replaced body left is no longer to be bought.
    /// </summary>
    private void OnRingSelected(SystemRingData ring)
    {
        if (replaced != SolarSystemBuilderSelection.selectedBody)
        {
            replaced = null;
        }
        if (unbought != null && unbought != SolarSystemBuilderSelection.selectedBody)
        {
            SystemRingData parentRing = unbought.parentRing;
            Remove(unbought);
            unbought = null;
            if (ring == parentRing && !parentRing.Owner.rings.Contains(ring))
            {
                SolarSystemBuilderSelection.Unselect();
                return;
            }
        }
        if (ring != null)
        {
            Debug.Log("[Designer] Selected the ring at " + ring.RealRadius + " around " + ring.Owner.metaInfoId + ", ellipse " + ring.Ellipseness + " of at most " + MaxEllipseness(ring));
            ellipseSlider.value = ring.Ellipseness;
        }
    }

    /// <summary>
    /// The ellipse slider shapes the selected ring, up to the ring's maximum.
    /// </summary>
    private void EllipseChanged()
    {
        SystemRingData ring = SolarSystemBuilderSelection.selectedRing;
        if (ring != null && ring.Ellipseness != ellipseSlider.value)
        {
            ellipseSlider.value = ring.Ellipseness = Mathf.Min(ellipseSlider.value, MaxEllipseness(ring));
        }
    }

    /// <summary>
    /// A moon goes on the ring of the selected planet, or of the planet whose ring is selected; a
    /// planet or an asteroid goes on the selected ring around the centre, or on a new ring
    /// outside the others. The new body is selected to be bought; the designer's limits refuse it,
    /// and a moon waits until its new or replaced planet is bought.
    /// </summary>
    public void AddBody(string id)
    {
        SystemBodyLibrary.Info info = SystemBodyLibrary.GetBodyInfo(id);
        SolarSystemData system = Hub.SolarSystem.Instance.data;
        bool moon = info.type == SystemBodyLibrary.Type.Moon;
        SystemRingData selectedRing = SolarSystemBuilderSelection.selectedRing;
        SystemBodyData owner = !moon ? system.CenterBody : SolarSystemBuilderSelection.selectedBody ?? (selectedRing == null ? null : selectedRing.Owner);
        if (owner == null || owner == unbought || owner == replaced || moon && (owner.parentRing == null || owner.parentRing.Owner.parentRing != null))
        {
            Debug.Log("[Designer] A moon needs a planet");
            return;
        }
        SystemRingData ring = moon ? owner.rings.FirstOrDefault() : selectedRing != null && selectedRing.Owner == owner ? selectedRing : null;
        // A new ring goes outside the owner and its rings.
        float radius = owner.radiusWithMargin;
        foreach (SystemRingData r in owner.rings)
        {
            radius = Mathf.Max(radius, r.Radius + r.Width);
        }
        radius += info.maxRadius * GameSettings.MinBodySpacingFraction;
        float? position = ring == null ? Random.value : ring.FindFreePosition(moon ? GameSettings.FixedMoonWidth : GameSettings.FixedBodyWidth);
        if (position == null || info.Locked || Hub.SolarSystem.Spawner.TotalBodyCount >= GameSettings.MaxCelestialBodyCount
            || (ring == null ? owner.ringCount >= GameSettings.MaxOrbitCount || radius > GameSettings.MaxSolarSystemSize : ring.BodyCount >= (moon ? GameSettings.MaxMoonsAroundPlanetCount : GameSettings.MaxBodiesPerOrbit))
            || info.archType == SystemBodyLibrary.ArchType.Asteroid && system.GetAllBodies().Where(b => b.metaInfo.archType == SystemBodyLibrary.ArchType.Asteroid).Count() >= GameSettings.MaxAsteroidFieldCount)
        {
            Debug.Log("[Designer] No room for " + id);
            return;
        }
        SystemBodyData body = (ring ?? owner.AddRing(radius, newRingSpeed)).AddBody(info, position.Value);
        Hub.SolarSystem.Spawner.AddBody(body);
        GetSystemBody(body).StopOrbit = stopOrbits;
        GetSystemBody(body).DisplayCreationEffect();
        Debug.Log("[Designer] Added " + id);
        unbought = body;
        SolarSystemBuilderSelection.Select(body);
    }

    /// <summary>
    /// Called by the body panel when the selected body is bought: a new body is then kept and
    /// counted as added, a replaced one as replaced.
    /// </summary>
    public void Bought(SystemBodyData body)
    {
        if (body == unbought || body == replaced)
        {
            GameEvents.Invoke(new AddBodyEvent(body, body != unbought));
            unbought = null;
            replaced = null;
        }
    }

    /// <summary>
    /// The selected body becomes another body of its type; a locked one is refused.
    /// </summary>
    public void ReplaceSelectedBody(string id)
    {
        SystemBodyData body = SolarSystemBuilderSelection.selectedBody;
        SystemBodyLibrary.Info info = SystemBodyLibrary.GetBodyInfo(id);
        if (body == null || !SystemBodyLibrary.GetBodiesOfType(body.metaInfo.type).Contains(info) || info.Locked)
        {
            Debug.Log("[Designer] Refused " + id);
            return;
        }
        Hub.SolarSystem.Spawner.ReplaceBody(body, info);
        GetSystemBody(body).StopOrbit = stopOrbits;
        Debug.Log("[Designer] Replaced by " + id + Cost(info));
        replaced = body;
        OnBodySelected(body);
    }

    /// <summary>
    /// Deletes the selected body with its moons, and its ring once empty; the centre body stays,
    /// and so does the system's smallest number of bodies.
    /// </summary>
    public void DeleteSelectedBody()
    {
        SystemBodyData body = SolarSystemBuilderSelection.selectedBody;
        if (body == null || body.parentRing == null || Hub.SolarSystem.Spawner.TotalBodyCount - 1 - SolarSystemBuilderSelection.SelectionSubBodyCount < GameSettings.MinCelestialBodyCount)
        {
            Debug.Log("[Designer] Can't delete");
            return;
        }
        // A new body deleted goes here, as it goes unbought.
        unbought = null;
        SolarSystemBuilderSelection.Unselect();
        Remove(body);
    }

    private void Remove(SystemBodyData body)
    {
        foreach (SystemRingData ring in body.rings)
        {
            ring.Bodies.Foreach(Hub.SolarSystem.Spawner.DeleteBody);
        }
        Hub.SolarSystem.Spawner.DeleteBody(body);
        body.parentRing.DeleteBody(body);
        if (body.parentRing.BodyCount == 0)
        {
            body.parentRing.Owner.DeleteRing(body.parentRing);
        }
        Debug.Log("[Designer] Deleted " + body.metaInfoId);
    }

    public SystemBody GetSystemBody(SystemBodyData data)
    {
        return Hub.SolarSystem.Spawner.GetInstance(data);
    }

    /// <summary>
    /// The ellipseness at which the ring's outer edge, bodies included, reaches the inner edge of
    /// the next ring out; 1 when no ring lies outside.
    /// </summary>
    public float MaxEllipseness(SystemRingData ring)
    {
        SystemRingData outer = ring.GetNearestSiblingOutward();
        if (outer == null || ring.RealRadius <= 0f)
        {
            return 1f;
        }
        float gap = (outer.RadiusMin - outer.BodyWidth) - (ring.RealRadius + ring.BodyWidth);
        return Mathf.Clamp01(gap / (2f * ring.RealRadius * GameSettings.MaxEllipseFrac));
    }
}
