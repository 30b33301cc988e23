/*
 * Draws the gravity field as a grid of lines. CreateMesh builds a square of vertices, each joined
 * to its right and lower neighbours, with faded borders. UpdateMesh sinks each vertex in
 * proportion to the summed gravity of the solar system's bodies at that point. Update hides the
 * grid when no active solar system exists, recomputes the whole grid on the first active frame,
 * and afterwards updates one band of rows per frame. The grid size comes from the mobile or
 * low-end settings.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// Gravity grid visualizer.
/// Fancy background of the gravity grid.
/// </summary>
[ExecuteInEditMode]
public class GravityGridVisualizer : MonoBehaviour
{
	Transform _trans;
	Transform trans { get {
			if (_trans == null)
				_trans = transform;
			return _trans;
	}}

	[SerializeField]
	private Material material;
	// defines the total size of the grid in world space
	[SerializeField]
	private float gridSize = 1;


	// how deep into the z-axis does the grid go when at max gravity
	[SerializeField]
	private float visualisationDepth = 3;
	// how wide is the fade on the outer side of the grid
	[SerializeField]
	private int cellFadeCount = 5;
	[SerializeField]
	private int webCells = 160;
	[SerializeField]
	private int mobileCells = 90;
	[SerializeField]
	private int lowEndDeviceCells = 20;
	[SerializeField]
	private int webUpdateSteps = 4;
	[SerializeField]
	private int mobileUpdateSteps = 6;
	[SerializeField]
	private int lowEndDeviceUpdateSteps = 10;

	float _alpha;
	Mesh mesh;
	Vector3[] vertices;
	Color[] colors;
	Color[] orgColors;
	private int updateStep = 0;
	MeshRenderer renderer;

	public float Alpha
	{
		get{return _alpha;}
		set
		{
			// Only pushes the value to the material when it changes.
			if (!_alpha.Equals(value))
			{
				material.SetFloat("_Alpha", value);
				_alpha = value;
			}
		}
	}

	void Start()
	{
		if (Application.isPlaying)
			material = new Material(material);
		CreateMesh();
	}

	void CreateMesh()
	{
		var mf = GetComponent<MeshFilter>();
		renderer = GetComponent<MeshRenderer>();
		if (mf == null)
		{
			mf = gameObject.AddComponent<MeshFilter>();
		}
		if (renderer == null)
		{
			renderer = gameObject.AddComponent<MeshRenderer>();
		}
		var cells = 0;
        cells = mobileCells;
		if (!LowEndSettings.IsFeatureSupported(LowEndSettings.GraphicalFeature.ExcessiveGeometry))
			cells = lowEndDeviceCells;
		if (mesh != null)
			DestroyImmediate(mesh);
		mesh = new Mesh();
		mf.mesh = mesh;

		mesh.vertices = vertices = new Vector3[cells*cells];
		renderer.material = material;
		// build cells
		colors = new Color[cells*cells];
		orgColors = new Color[cells*cells];
		var indices = new int[cells*cells*4];
		for(int y = 0; y < cells-1; y++)
		{
			for (int x = 0; x < cells-1; x++)
			{
				int index = y*cells + x;
				indices[index*4] = index;
				indices[index*4+1] = index+1;
				indices[index*4+2] = index;
				indices[index*4+3] = index+cells;
				// Fades the grid edges over cellFadeCount cells: with 90 cells and a fade of 5, x
				// = 2 gives 0.4 and x = 45 gives 1.
				var s0 = Mathf.Clamp01((float)x/cellFadeCount) * Mathf.Clamp01((float)(cells-x)/cellFadeCount);
				var t0 = Mathf.Clamp01((float)y/cellFadeCount) * Mathf.Clamp01((float)(cells-y)/cellFadeCount);
				orgColors[index] = colors[index] = new Color(1, 1, 1, s0 * t0);
			}	
		}
		mesh.colors = colors;
		mesh.SetIndices(indices, MeshTopology.Lines, 0);
		// Uses very large bounds so the mesh is never culled while its vertices move.
		mesh.bounds = new Bounds(Vector3.zero, Vector3.one*10000000);
}

	private bool wasActive;
	void Update()
	{
		if (mesh == null)
			CreateMesh();

		var cells = 0;
		var updateSteps = 0;
		cells = mobileCells;
		updateSteps = mobileUpdateSteps;
		if (!LowEndSettings.IsFeatureSupported(LowEndSettings.GraphicalFeature.ExcessiveGeometry))
		{
			cells = lowEndDeviceCells;
			updateSteps = lowEndDeviceUpdateSteps;
		}
		var solarSystem = Hub.SolarSystem.Instance;
		if (solarSystem == null || solarSystem.solarSystemObject == null || !solarSystem.solarSystemObject.activeInHierarchy)
        {
            renderer.enabled = false;
            // Cleared so the grid is rebuilt in full when the system reappears.
            wasActive = false;
            Alpha = Hub.Navigation.GameMode == NavigationHub.Mode.BLACKHOLE ? 0 : 1;
			return;
        }
        renderer.enabled = true;

		if (Application.isPlaying)
		{
			if (wasActive)
			{
				var updateRows = cells/updateSteps;
				// Rotates through the steps: with 90 cells and 6 steps, 15 rows are updated per
				// frame at offsets 15, 30 and so on up to 75, then 0.
				var step = (updateStep = (updateStep+1)%updateSteps);
				var offset = updateRows*step;
				// update a subset of the vertices every frame
				UpdateMesh(solarSystem, offset, updateRows);
			}
			else // first frame 
			{
				UpdateMesh(solarSystem, 0, cells);
			}
		}
		else
		{
			// In the editor the cell count can change, so the mesh is rebuilt to match it.
			if (cells*cells != vertices.Length)
				CreateMesh();
			UpdateMesh(solarSystem, 0, cells);
		}
		wasActive = true;
		Alpha = Hub.Navigation.GameMode == NavigationHub.Mode.BLACKHOLE ? 0 : 1;
	}

	private void UpdateMesh(SolarSystemHandle solarSystem, int offset, int cellsToUpdate)
	{
		var cells = 0;
		cells = mobileCells;
		if (!LowEndSettings.IsFeatureSupported(LowEndSettings.GraphicalFeature.ExcessiveGeometry))
			cells = lowEndDeviceCells;
		// update vertices
		var cellDistance = gridSize/cells;
		// This is half of gridSize, so the grid is centred on the origin in the x-z plane.
		var hGrid = (cells*cellDistance)*0.5f;
		for (int y = offset; y < offset+cellsToUpdate; y++)
		{
			for (int x = 0; x < cells; x++)
			{
				// find world position
				var pos = new Vector2(x*cellDistance-hGrid, y*cellDistance-hGrid);
				float totalGrav = 0;
				for (int i = 0; i < solarSystem._gravBodies.Length; i++)
				{
					var body = solarSystem._gravBodies[i];
					var sqrDistance = (body.position-pos).sqrMagnitude;
					// Distance is clamped to the body radius, so gravity peaks at the surface
					// instead of growing without bound.
					float grav = (GravityUtils.GRAVITATIONALCONSTANT*body.mass)/Mathf.Max(sqrDistance, body.sqrRadius); // F = (G*m1*m2)/r^2
					const float mult = 1.2f;
					if (sqrDistance < body.sqrRadius)
						grav = Mathf.Lerp(grav*mult, grav, (body.position-pos).sqrMagnitude / body.sqrRadius);

					totalGrav += grav;
				}
					
				// move vertex
				int vertexIndex = y*cells+x;
				// Stronger gravity pulls the vertex further down the y axis.
				vertices[vertexIndex] = new Vector3(pos.x, -totalGrav*visualisationDepth, pos.y);
			}
		}
		mesh.vertices = vertices;
	}
}
