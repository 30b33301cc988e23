/*
 * Draws a line between two transforms with a LineRenderer that Awake adds and configures from the
 * serialized color, widths, material and space. Update moves both ends to the transforms' current
 * positions every frame.
 */
using UnityEngine;

public class UILine : MonoBehaviour {
	
	[SerializeField]
	Transform from;
	[SerializeField]
	Transform to;
	
	[SerializeField]
	Material mat;
	[SerializeField]
	Color color;
	[SerializeField]
	float start_width;
	[SerializeField]
	float end_width;
	
	[SerializeField]
	bool use_worldspace;
	
	LineRenderer line;
	
	// Use this for initialization
	void Awake () {
		line = gameObject.AddComponent<LineRenderer>();
		line.SetColors(color, color);
		// The ends are set here too, so the line is already placed before the first Update.
		line.SetPosition(0, from.position);
		line.SetPosition(1, to.position);
		line.SetWidth(start_width, end_width);
		line.useWorldSpace = use_worldspace;
		
		line.material = mat;
	}
	
	// Update is called once per frame
	void Update () {
		if(line != null){
			line.SetPosition(0, from.position);
			line.SetPosition(1, to.position);
		}
	}
	
}
