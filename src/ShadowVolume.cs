using UnityEngine;
using System.Collections.Generic;

// Class that does the main shadow rendering, attached to the camera.
public class ShadowVolume : MonoBehaviour {
	// List of transforms that cast the shadows
	[SerializeField] private List<Transform> shadowCasters;
	// The light that does the shadow map
	[SerializeField] private Light shadowLight;
	// This is the main shader, placed on the overbright mesh (See Start())
	[SerializeField] private Shader shadowVolumeExtrusionShader;
	// The secondary shader, for setting the alpha of the amount of light
	[SerializeField] private Shader shadowVolumeSetAlphaShader;
	// Amount to extrude the meshes by. Should be relative to object size.
	[SerializeField] private float extrusionDistance = 20.0f; 

	// Our materials
	private Material setAlphaMaterial;
	/// <summary>
	/// Both materials are created in Start with HideAndDontSave, so they are kept out of the scene
	/// and not saved with it.
	/// </summary>
	private Material extrusionMaterial;
	// The renormalized light position
	private Vector4 lightPosition;

	/// <summary>
	/// A missing shader disables the script and ends Start there; the other failed checks only set
	/// enabled to false.
	/// </summary>
	void Start()	{
		// Run sanity checks - If all of our scripts/shaders are available
		if( !shadowVolumeExtrusionShader )	{
			Debug.LogWarning( "No shadow casting shader set, disabling script" );
			enabled = false;
			return;
		}
		if( !shadowVolumeExtrusionShader.isSupported )		{
			Debug.LogWarning( "Volume shadows not supported on device, disabling script" );
			enabled = false;
		}
		if( !shadowVolumeSetAlphaShader )	{
			Debug.LogWarning( "No shadow casting shader set, disabling script" );
			enabled = false;
			return;
		}
		if( !shadowVolumeSetAlphaShader.isSupported )		{
			Debug.LogWarning( "Volume shadows not supported on device, disabling script" );
			enabled = false;
		}
		if( !camera )	{
			Debug.LogWarning( "Script not attached to camera, disabling script" );
			enabled = false;
		}

		// Create our materials
		if( !setAlphaMaterial )	{
			setAlphaMaterial = new Material( shadowVolumeSetAlphaShader );
			setAlphaMaterial.hideFlags = HideFlags.HideAndDontSave;
		}
		if( !extrusionMaterial )	{
			extrusionMaterial = new Material( shadowVolumeExtrusionShader );
			extrusionMaterial.hideFlags = HideFlags.HideAndDontSave;
		}
	}

	/// <summary>
	/// Both handlers are subscribed to the same event type, so one ShadowVolumeEvents can register
	/// a caster, a light, or both.
	/// </summary>
	void OnEnable() {
		GameEvents.Subscribe<ShadowVolumeEvents> (AddToList);
		GameEvents.Subscribe<ShadowVolumeEvents> (AddLight);
	}

	void OnDisable() {
		GameEvents.Unsubscribe<ShadowVolumeEvents> (AddToList);
		GameEvents.Unsubscribe<ShadowVolumeEvents> (AddLight);
	}

	// Add a transform to our list
	void AddToList(ShadowVolumeEvents evt) {
		if(evt.shadowCaster != null) {
			shadowCasters.Add (evt.shadowCaster);
		}
	}

	// Remove a transform
	void RemoveFromList(ShadowVolumeEvents evt) {
		shadowCasters.Remove (evt.shadowCaster);
	}

	// Set the light that casts the shadows
	void AddLight(ShadowVolumeEvents evt) {
		if(evt.shadowLight != null) {
			shadowLight = evt.shadowLight;
		}
	}

	/// <summary>
	/// The first quad pass resets the alpha buffer before any volume is drawn; the four quad passes
	/// after the extrusions read what the volumes left there, so this order must stay.
	/// </summary>
	void OnPostRender() {
		// Is there anything to even draw?
		if( shadowCasters.Count <= 0 || !shadowLight )
			return;

		// Set up our graphics
		GL.PushMatrix();
		GL.LoadOrtho();				
		setAlphaMaterial.SetPass( 0 );
		DrawQuad();
		GL.PopMatrix();


		// Set up our shader
		extrusionMaterial.SetFloat( "_Extrusion", extrusionDistance );

		// Renormalize our light direction/position into world coordinates and get it into object space
		// (Need to renormalize all three so the vector maths works when they're all in the same coordinate 
		// frame. Unity doesn't want to give us object space lights.)
		if( shadowLight.type == LightType.Directional )	{
			Vector3 lightVector = -shadowLight.transform.forward;
			lightVector	= transform.InverseTransformDirection( lightVector );
			// The w of 0 marks a direction and z is negated into the shader's frame; a directional
			// light's vector must stay normalized for the shader.
			lightPosition = new Vector4( lightVector.x, lightVector.y, -lightVector.z, 0.0f );
		}	else	{ // also used for spots, which aren't supported since I use a single vec4 to represent the light type
			Vector3 lightVector = shadowLight.transform.position;
			lightVector = transform.InverseTransformPoint( lightVector ); // Should use the inverse of the model-view, but this is faster and works well enough
			// The w of 1 marks a position; spot lights take this branch too and are treated as
			// point lights.
			lightPosition = new Vector4( lightVector.x, lightVector.y, -lightVector.z, 1.0f );
		}

		// Set our params
		// Second arg is whether this is a point light or not - if not, it *must* be normalized for proper shader execution
		// (Don't want to use a branch so extra arithmetic op)
		extrusionMaterial.SetVector( "_LightPosition", lightPosition ); 


		// DRAW THE EXTRUSIONS
		for( int i = 0; i < shadowCasters.Count; i++ ) {
			// Get our info
			if( shadowCasters[i] == null )
				continue;
			// Each caster must have a MeshFilter; reading .mesh gives that renderer its own mesh
			// instance.
			Mesh m = shadowCasters[i].GetComponent<MeshFilter>().mesh;
			Transform mTransform = shadowCasters[i].transform;

			// Fore and aft volumes
			extrusionMaterial.SetPass( 0 );
			// Pass 0 and pass 1 draw the same mesh with the same matrix, one for the front faces
			// of the volume and one for the back.
			Graphics.DrawMeshNow( m, mTransform.localToWorldMatrix );
			extrusionMaterial.SetPass( 1 );
			Graphics.DrawMeshNow( m, mTransform.localToWorldMatrix );
		}


		// END EXTRUSIONS - SET UP FOR DRAWING THE QUADS
		GL.PushMatrix();
		GL.LoadOrtho();	
	
		// Run all the fullscreen quads - 4 passes correspond to anything in shadow 1,2,3,4+ times.
		// (Note that TRANSITIONING into the shadow buffer won't decrement, so the result will look odd
		// at the borders of the shadow.)
		for( int i = 0; i < 4; i++ )	{
			// Quad passes start at 1 because pass 0 is the reset pass drawn before the extrusions.
			setAlphaMaterial.SetPass( i + 1 );
			DrawQuad();
		}

		// AND DONE!
		GL.PopMatrix();
	}
	
	/// <summary>
	/// Draws a quad over the whole screen at depth 0.1; callers must load an ortho matrix first so
	/// 0..1 spans the screen.
	/// </summary>
	static void DrawQuad() {
		GL.Begin( GL.QUADS );
		GL.TexCoord3( 0, 0.0f, 0.1f );
		GL.Vertex3( 0.0f, 0.0f, 0.1f );
		GL.TexCoord3( 1, 0.0f, 0.1f );
		GL.Vertex3( 1.0f, 0.0f, 0.1f );
		GL.TexCoord3( 1, 1, 0.1f );
		GL.Vertex3( 1.0f, 1.0f, 0.1f );
		GL.TexCoord3( 0, 1, 0.1f );
		GL.Vertex3( 0.0f, 1.0f, 0.1f );
		GL.End();
	}
}
