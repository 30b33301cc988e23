/*
 * Draws each ring of the active solar system as a dashed ellipse after the main camera renders.
 * Meshes are cached per ring, rebuilt when the ring's radius, ellipseness or angle changes, drawn
 * at the owning body's interpolated position, and destroyed once their ring leaves the system. The
 * selected ring also gets a band of width ring.BodyWidth.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Swizzle;

public class SystemRingLines : MonoBehaviour
{
    private CameraEvents _cameraEvents;

	[SerializeField]
	private Material lineMaterial;
    [SerializeField]
    private Color bandColor = new Color(0.9f, 0.9f, 0.9f, 0.15f);
    [SerializeField]
    private Color ringColor = new Color(0.9f, 0.9f, 0.9f, 0.3f);

    private CameraEvents cameraEvents { get {
            return _cameraEvents ?? (_cameraEvents = Hierarchy.GetComponentWithTag<CameraEvents>("MainCamera"));
        } }

    private struct RingLineCacheData
    {
        public readonly SystemRingData ring;
        public readonly Mesh mesh;
        public readonly float radius;
        public readonly float ellipseness;
        public readonly float ellipseAngle;

        RingLineCacheData(SystemRingData ring, Mesh mesh, float radius, float ellipseness, float ellipseAngle)
        {
            this.ring = ring;
            this.mesh = mesh;
            this.radius = radius;
            this.ellipseness = ellipseness;
            this.ellipseAngle = ellipseAngle;
        }
        /// <summary>
        /// Compares the values captured at build time with the ring's current ones; the mesh itself
        /// is built from RadiusMin and RadiusMax.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return !Mathf.Approximately(ring.Radius, radius) || 
                       !Mathf.Approximately(ring.Ellipseness, ellipseness) ||
                       !Mathf.Approximately(ring.EllipseAngle, ellipseAngle);
            }
        }

        public static RingLineCacheData Create(SystemRingData ring, Color color)
        {
            var mesh = BuildLinesMesh(ring, color);
            return new RingLineCacheData(ring, mesh, ring.Radius, ring.Ellipseness, ring.EllipseAngle);
        }
        static Mesh BuildLinesMesh(SystemRingData ring, Color color)
        {
            var ellipse = new Math2D.Ellipse(Vector2.zero, ring.RadiusMin, ring.RadiusMax, ring.EllipseAngle);

            float circumferance = ellipse.circumferance;
            // Gives about 0.3 dashes per unit of circumference.
            int pointCount = Mathf.RoundToInt(circumferance * 0.3f);
            var mesh = new Mesh();
            var vertices = new Vector3[pointCount*4];
            var indices = new int[pointCount*4];
            var uvs      = new Vector2[pointCount*4];
            var colors = new Color[pointCount*4];
            // Each dash is 2 units long, and the rest of the circumference is split into equal
            // gaps: a circumference of 100 gives 30 dashes with gaps of (100 - 60) / 30 ≈ 1.33.
            float stepLength = (circumferance - pointCount*2) / pointCount;
            float width = 1;
            float toggle = -1;
            float dist = 0;

            for (int i=0; i<pointCount*2; i++)
            {
                // Steps alternate, gap then dash, so the vertex pairs written on two consecutive
                // iterations form the start and end edges of one quad.
                dist += toggle>0 ? 2 : stepLength;
                float d = dist/circumferance;

                var origin   = Math2D.PointOnEllipse(ellipse, d);
                var normal = Math2D.NormalOfEllipse(ellipse, d);
                // Across a quad this gives UVs (0,0), (1,0), (1,1), (0,1).
                float a = toggle >0 ? 1 : 0;
                float b = toggle*-1 > 0 ? 1 : 0;
                {
                    // Offsets by width on each side of the curve; flipping the sign on each pair
                    // keeps the quad's four corners in order around it.
                    var p = origin - normal*toggle*width;
                    uvs[i*2]     = new Vector2(a, a);
                    vertices[i*2] = new Vector3(p.x, 0, p.y);
                }

                {
                    var p = origin + normal*toggle*width;
                    uvs[i*2+1]     = new Vector2(b,a);
                    vertices[i*2+1] = new Vector3(p.x, 0, p.y);
                }

                toggle*=-1;
            }

            for (int i=0; i<pointCount*4; i++)
            {
                indices[i] = i;
                colors[i] = color;
            }

            mesh.vertices = vertices;
            mesh.colors = colors;
            mesh.uv = uvs;
            mesh.SetIndices(indices, MeshTopology.Quads, 0);
            return mesh;
        }

    }
    /// <summary>
    /// Keyed by ring; entries are structs, so any change replaces the whole entry.
    /// </summary>
    Dictionary<SystemRingData, RingLineCacheData> lineCache = new Dictionary<SystemRingData, RingLineCacheData>();

    void OnEnable()
    {
        cameraEvents.onPostRender += OnPostRender;
    }

    void OnDisable()
    {
        if (cameraEvents != null)
            cameraEvents.onPostRender -= OnPostRender;
    }

    void OnPostRender()
    {
        if (Hub.SolarSystem.Spawner.SolarSystemInstance == null)
            return;
        if (!Hub.SolarSystem.Spawner.SolarSystemInstance.solarSystemObject.activeInHierarchy)
            return;
        var rings = Hub.SolarSystem.Spawner.SolarSystemInstance.data.GetAllRings();

        foreach (var ring in rings)
        {
            if (!lineCache.ContainsKey(ring))
                lineCache.Add(ring, RingLineCacheData.Create(ring, ringColor));
            // The old mesh is destroyed before it is replaced so that it is not left allocated.
            if (lineCache[ring].IsDirty)
            {
                if (lineCache[ring].mesh != null)
                    Object.Destroy(lineCache[ring].mesh);
                lineCache[ring] = RingLineCacheData.Create(ring, ringColor);
            }
            var body = ring.Owner;
            var bodyInstance = Hub.SolarSystem.Spawner.GetInstance(body);
            lineMaterial.SetPass(0);
            // The ring mesh is built around the origin, so it is moved to the owner's interpolated
            // position on the x-z plane.
            Graphics.DrawMeshNow(lineCache[ring].mesh, Matrix4x4.TRS(bodyInstance.positionInterpolated.x0y(), Quaternion.identity, Vector3.one));
           
            if (SolarSystemBuilderSelection.selectedRing == ring)
            {
                GLMat.vertexColorMat.SetPass(0);

                GLUtils.DrawEllipseBand(new Math2D.Ellipse(bodyInstance.positionInterpolated, ring.Ellipse.radiusA, ring.Ellipse.radiusB, ring.Ellipse.angle), ring.BodyWidth, 0.01f, bandColor);
            }
        }
        // This is a lazy query over the keys; it is copied with ToArray before removal because the
        // dictionary cannot change while it is being enumerated.
        var removeKeys = lineCache.Keys.Where(r => !rings.Contains(r));
        if (removeKeys.Any())
        {
            // delete lines that have been removed
            foreach(var r in removeKeys.ToArray())
            {
                Object.Destroy(lineCache[r].mesh);
                lineCache.Remove(r);
            }
        }
    }
}
