/*
 * Holds the tuning values that ShipPhysics and other ship components read through the public
 * getters. OnEnable replaces some of the serialized defaults with upgrade values, and a debug
 * window can change them live. Thruster forces are multiplied by the engine upgrade level on every
 * read, so they stay zero until OnEnable sets that level. Prediction time is static, so every
 * instance shares it and the last one enabled sets it.
 */
using UnityEngine;
using Swizzle;

/// <summary>
/// Adjustable ship settings.
/// </summary>
/// <seealso cref="UnityEngine.MonoBehaviour"/>
public class ShipConfiguration : MonoBehaviour {
	Transform trans;
	float engineUpgradeLevel;

	[SerializeField]
	float _powerConsumption = 2;

	[SerializeField]
	float _angularGravityForce = 50f;

	[SerializeField]
	float _thrusterForce = 12;

	[SerializeField]
	float _angularThrusterForce = 500;

	[SerializeField]
	float _shipRadius = 0.5f;

	[SerializeField]
	bool _enableCollision = true;

	[SerializeField]
	bool _deadOnImpact = true;

	/// <summary>
	/// Static and public, so the predictionTime getter, OnEnable and the debug slider all read and
	/// write this one shared value.
	/// </summary>
	public static float _predictionTime = 6;

	public float powerConsumption { get { return _powerConsumption; } }
	public float angularGravityForce { get { return _angularGravityForce; } }
	/// <summary>
	/// The serialized base is scaled at read time: a base of 12 at engine level 2 returns 24.
	/// </summary>
	public float thrusterForce { get { return _thrusterForce * engineUpgradeLevel; } }
	public float angularThrusterForce { get { return _angularThrusterForce * engineUpgradeLevel; } }
	public float shipRadius { get { return _shipRadius; } }
	public bool enableCollision { get { return _enableCollision; } }
	public bool deadOnImpact { get { return _deadOnImpact; } }
	public float predictionTime { get { return _predictionTime; } }
	public static bool showBodyPathLines { get; private set; }

	private void Awake() {
		trans = transform;
	}

	private void OnEnable() {
		engineUpgradeLevel = Hub.Ship.Upgrades.GetCurrentValue(ShipUpgradeType.Engine);
		_predictionTime = Hub.Ship.Upgrades.GetCurrentValue(ShipUpgradeType.Navigation);
		// Power consumption grows as the sixth power of engine level plus one: level 0 gives 1,
		// level 1 gives 2^6 = 64.
		_powerConsumption = Mathf.Pow(Hub.Ship.Upgrades.GetCurrentValue(ShipUpgradeType.Engine) + 1, 6);
	}

	private void OnGUI() {
		// A lower depth draws this window above GUI drawn at higher depths.
		GUI.depth = -100;
		if(DebugGUI.enabled) {
			var rect = new Rect(0, 0, 260, 300);
			var screenPos = Camera.main.WorldToScreenPoint(trans.position).xy();
			// WorldToScreenPoint measures y from the bottom of the screen and GUI rects from the
			// top, so y is flipped before the window is centred on the ship.
			rect = rect.SetCenter(new Vector2(screenPos.x, Screen.height - screenPos.y));
			GUIScaler.ScaleGUI(rect.center);
			GUILayout.BeginArea(rect, GUI.skin.window);

			GUILayout.BeginHorizontal();
			GUILayout.Label("Engine power consumption");
			GUILayout.FlexibleSpace();
			_powerConsumption = GUILayout.HorizontalSlider(_powerConsumption, 0, 10f, GUILayout.Width(50));
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.Label("Angular gravity force");
			GUILayout.FlexibleSpace();
			_angularGravityForce = GUILayout.HorizontalSlider(_angularGravityForce, 0, 50, GUILayout.Width(50));
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.Label("Translational thruster force");
			GUILayout.FlexibleSpace();
			// The slider edits the unscaled base, and the getter still multiplies it by the engine
			// level.
			_thrusterForce = GUILayout.HorizontalSlider(_thrusterForce, 5, 50, GUILayout.Width(50));
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();
			GUILayout.Label("Angular thruster force");
			GUILayout.FlexibleSpace();
			_angularThrusterForce = GUILayout.HorizontalSlider(_angularThrusterForce, 500, 1500, GUILayout.Width(50));
			GUILayout.EndHorizontal();


			GUILayout.BeginHorizontal();
			GUILayout.Label("Enable ship-collision");
			GUILayout.FlexibleSpace();
			_enableCollision = GUILayout.Toggle(_enableCollision, GUIContent.none, GUILayout.Width(50));
			GUILayout.EndHorizontal();

			// The dead-on-impact toggle appears only while collision is enabled; its value is kept
			// while it is hidden.
			if(enableCollision) {
				GUILayout.BeginHorizontal();
				GUILayout.Label("Dead on impact");
				GUILayout.FlexibleSpace();
				_deadOnImpact = GUILayout.Toggle(_deadOnImpact, GUIContent.none, GUILayout.Width(50));
				GUILayout.EndHorizontal();
			}

			GUILayout.BeginHorizontal();
			GUILayout.Label("Prediction time");
			GUILayout.FlexibleSpace();
			_predictionTime = GUILayout.HorizontalSlider(_predictionTime, 1, 10f, GUILayout.Width(50));
			GUILayout.EndHorizontal();

			GUILayout.EndArea();
		}
	}
}
