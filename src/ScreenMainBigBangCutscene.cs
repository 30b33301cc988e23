/*
 * Shows the player's own solar system behind a start button, waits for any key, then plays the
 * big-bang cutscene and enables the spawned system partway through. Run sets the camera layer,
 * hides the gravity grid, instantiates the game from the profile's SolarSystemId and starts
 * ShowHint, which reveals the hint after hintDelay seconds. OnDisable stops Run and the cutscene,
 * hides the button, restores grid alpha to 1 and clears the cross-fade.
 */
using GUINodes;
using System.Collections;
using P31RestKit;
using UnityEngine;
using UnityEngine.Serialization;

public class ScreenMainBigBangCutscene : ScreenInterstellar
{
	[SerializeField]
	private GenericCutscene cutscene;

	[SerializeField]
	private GameObject hintObject;

	[SerializeField]
	private GameObject startBigBangButton;

	[SerializeField]
	private CameraBehaviour cameraBehaviour;

	private GravityGridVisualizer gridVisualizer;

	[SerializeField]
	private float solarSystemSpawnDelay = 1f;

	[SerializeField]
	private float hintDelay = 5f;

	private CutsceneCameraLayer camLayer;

	protected override void Awake()
	{
		base.Awake();
		startBigBangButton.SetActive(false);
		hintObject.SetActive(false);
	}

	protected override void OnEnable()
	{
		gridVisualizer = Hierarchy.GetComponentWithTag<GravityGridVisualizer>();
		camLayer = Hierarchy.GetComponentWithTag<CutsceneCameraLayer>("CameraSystem");
		StartCoroutine("Run");
	}

	private void OnDisable()
	{
		StopCoroutine("Run");
		StopCoroutine("FadeGrid");
		cutscene.Stop();
		startBigBangButton.SetActive(false);
		gridVisualizer.Alpha = 1f;
		camLayer.CrossFade(null, 0f);
	}

	private IEnumerator Run()
	{
		yield return null;
		camLayer.CrossFade(cameraBehaviour, 0f);
		gridVisualizer.Alpha = 0f;
		SpawnSolarSystem();
		startBigBangButton.SetActive(true);
		StartCoroutine("ShowHint");
		// Any key press, not only the start button, starts the cutscene.
		while (!Input.anyKeyDown)
		{
			yield return null;
		}
		startBigBangButton.SetActive(false);
		StopCoroutine("ShowHint");
		hintObject.SetActive(false);
		cutscene.Play(camFadeFirst: true);
		Timer t = new Timer(solarSystemSpawnDelay);
		// Exits when the timer runs out or the cutscene ends, whichever comes first, so
		// ShowSolarSystem still runs for a cutscene shorter than the delay; with the default 1 the
		// system appears one second in.
		while (t && cutscene.IsPlaying)
		{
			yield return null;
		}
		ShowSolarSystem();
		while (cutscene.IsPlaying)
		{
			yield return null;
		}
		SendUIEvent(GUINodesMachineType.MAIN, new NextScreenEvent());
	}

	private IEnumerator ShowHint()
	{
		Timer t = new Timer(hintDelay);
		while (t)
		{
			yield return null;
		}
		hintObject.SetActive(true);
	}

	private void SpawnSolarSystem()
	{
		string solarSystemId = InterstellarProfileManager.CurrentSaveGame.Profile.SolarSystemId;
		BasicSolarSystemData data = SolarSystemDataManager.GetBasicSolarSystemData(solarSystemId);
		Hub.Game.InstantiateGame(data, GameManager.Mode.MySolarSystem);
	}

	private void ShowSolarSystem()
	{
		Hub.SolarSystem.Spawner.EnableSolarSystem();
	}
}
