/*
 * Each frame, shows the manager's exit spawn progress on the slider and shows the label once the
 * exit has spawned. The manager is fetched in Start.
 */
using UnityEngine;

public class WormholeCaluclationUI : MonoBehaviour {

    [SerializeField] UISlider slider;
	[SerializeField] GameObject openWormholeLabel;
	
	BlackholeGameManager gameManager;
	
	void Start () 
	{
		gameManager = Hierarchy.GetComponentWithTag<BlackholeGameManager>();
	}
	
	protected void Update () 
	{
		slider.value = gameManager.SpawnExitProgress;
		openWormholeLabel.SetActive(gameManager.ExitSpawned);
	}
}
