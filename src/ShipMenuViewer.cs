/*
 * Shows and hides the ship menu scene and moves its camera between the main, upgrades and stylize
 * viewpoints. Start snaps the camera behaviour to the main point; the Pan methods make it glide.
 */
using UnityEngine;

public class ShipMenuViewer : MonoBehaviour
{
	[SerializeField] private GameObject graphics;
	[SerializeField] private ShipMenuViewerCameraBehaviour camBehaviour;
	[SerializeField] private Transform mainTransform;
	[SerializeField] private Transform upgradesTransform;
	[SerializeField] private Transform stylizeTransform;

	/// <summary>
	/// Follows the graphics object's own active flag.
	/// </summary>
	public bool InShipMenu {
		get { return graphics.activeSelf; }
	}
	
	public void Show()
	{
		// Set current perspective
		Hub.Camera.GameLayer.CrossFade(camBehaviour, 0f);
		
		// Show graphics
		graphics.SetActive(true);
		
		// Emission of every particle system under the graphics is turned off each time the menu is
		// shown.
		DisableParticleSystems();
	}
	
	public void Hide()
	{
		// Hide graphics
		graphics.SetActive(false);
	}
	
	public void PanToMain()
	{
		Debug.Log("[SHIPMENUVIEWER] PanToMain");
		camBehaviour.SetTransform(mainTransform, false);
	}
	
	public void PanToUpgrades()
	{
		Debug.Log("[SHIPMENUVIEWER] PanToUpgrades");
		camBehaviour.SetTransform(upgradesTransform, false);
	}
	
	public void PanToStylize()
	{
		Debug.Log("[SHIPMENUVIEWER] PanToStylize");
		camBehaviour.SetTransform(stylizeTransform, false);
	}

	protected void Start() {
		camBehaviour.SetTransform(mainTransform, true);
	}

    private void DisableParticleSystems()
    {
        ParticleSystem[] pss = graphics.GetComponentsInChildren<ParticleSystem>();
        for(int i = 0; i < pss.Length; i++) {
            pss[i].enableEmission = false;
        }
    }
}
