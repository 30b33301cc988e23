using UnityEngine;
using System.Collections;

/// <summary>
/// Class to hold and manage various debug-style elements of the game.
/// </summary>
public class DebugMenu : UnitySingleton<DebugMenu> {
    
    //
    // Private Members
	private const float MENU_WIDTH = 0.95f;        // % width of the screen to take up.
	private const float MENU_HEIGHT = 0.95f;       // % height of the screen to take up.
	/// <summary>
	/// Seconds that three fingers must stay down; the timer restarts when the third touch begins.
	/// </summary>
	private const float HOLD_TIME = 3;            // Length of time to hold three fingers down to enable the DebugMenu.
	private const float baseDPI = 110.0f;          // iPhone 3GS @ 110 DPI.
    private const float editorDPI = 110.0f;        // We set the editor's DPI to be the same as a 3GS.

    [SerializeField]
    private bool enableFoldout = true;
    [SerializeField]
    private bool dontDestroyOnLoad = true;

	[SerializeField]
	private string version;
    [SerializeField]
    private DebugMenuComponent[] debugMenus;
	[SerializeField]
	private GUIStyle versionStyle;

    private int menuIndex = 0;          // Which menu we are viewing right now.
    private float startTime;            // For detecting when HOLD_TIME has passed.
	/// <summary>
	/// Set only through showMenu, so the pause modifier and the slide animation stay in step with
	/// it.
	/// </summary>
	private bool _showMenu = false;		// Are we displaying the DebugMenu?
    private float menuSlideTime = 0f;   // Used in animating the menu sliding up and down the screen.

    // Optimization because of OnGUI.
    private int prevFrame;


    //
    // Properties
    
    public bool showMenu {
        // The pause modifier is added and removed once per real change; setting the same value
        // again does nothing.
        get {
            return _showMenu;
        }
        set {
            if (value != _showMenu) {
                _showMenu = value;
                // A slide still running gives way to the new one, which goes on from where the menu is.
                StopAllCoroutines();
                if (_showMenu) {
                    TimeManager.AddPauseTimeModifier(this);
                    StartCoroutine(MoveTo(1.0f));
                } else {
                    TimeManager.RemoveTimeModifier(this);
                    StartCoroutine(MoveTo(0.0f));
                }
            }
        }
    }

    private float screenYPosOffset {
        get {
            // Goes from minus the screen height when closed (0) to 0 when open (1), so the menu
            // slides down from above.
            return -Screen.height + (Screen.height * Easing.EaseInOutQuad(0f, 1f, menuSlideTime));
        }
    }
    
    private float dpiMultiplier {
        get {
            return deviceDPI / baseDPI;
        }
    }

    private float deviceDPI {
        get {
            // Screen.dpi is 0 when the platform cannot report it, so a fallback keeps the
            // multiplier above zero.
            return (Screen.dpi > 0) ? Screen.dpi : Application.isEditor ? editorDPI : baseDPI;
        }
    }


    //
    // MonoBehaviour Methods

    override protected void Awake() {
        if (dontDestroyOnLoad) {
            DontDestroyOnLoad(gameObject);
        }
        // Scales the base 16 pt font by density, e.g. 326 DPI gives a multiplier of about 2.96 and
        // a font size of 47.
        versionStyle.fontSize = Mathf.FloorToInt(16 * dpiMultiplier);
        base.Awake();
    }


    protected void Update() {
        // Skips a second run within one rendered frame, so one key release never toggles twice.
        if (Time.renderedFrameCount == prevFrame) {
            return;
        }

        // Check for touch input, or keyboard input.
        if (enableFoldout && Input.GetKeyUp(KeyCode.I)) {
            showMenu = !showMenu;
        }
	    if (enableFoldout && Input.touchCount == 3) {
	        if (Input.GetTouch(2).phase == TouchPhase.Began) {
	            startTime = Time.realtimeSinceStartup;
	        } else if (Time.realtimeSinceStartup - startTime > HOLD_TIME) {
	            showMenu = true;
	            startTime = 0.0f;
	        }
	    }

        prevFrame = Time.renderedFrameCount;
    }


    protected void OnGUI() {
		// A very low depth draws this menu above the other OnGUI scripts, such as the FPS counter
		// at -3000.
		GUI.depth = -100000;
        if (menuSlideTime > 0) {
            float x = 0.5f - (MENU_WIDTH / 2.0f);
            float y = 0.5f - (MENU_HEIGHT / 2.0f);
            Rect menuRect = new Rect(Screen.width * x, Screen.height * y + screenYPosOffset, Screen.width * MENU_WIDTH, Screen.height * MENU_HEIGHT);

            // Three stacked boxes make the default translucent box background more solid.
            GUI.Box(menuRect, string.Empty);
            GUI.Box(menuRect, string.Empty);
            GUI.Box(menuRect, string.Empty);

            GUILayout.BeginArea(menuRect);

            // Draw the tabs
            GUILayout.BeginHorizontal();
            Color oldBgColor = GUI.backgroundColor;

            for (int i = 0; i < debugMenus.Length; ++i) {
                GUI.backgroundColor = menuIndex == i ? new Color(0.9f, 1.0f, 0.9f, 1.0f) : new Color(0.6f, 0.5f, 0.5f, 1.0f);
                if (GUILayout.Button(debugMenus[i].TabName, GUILayout.Height(0.1f * Screen.height))) {
                    menuIndex = i;
                }
            }

            // Exit button.
            GUI.backgroundColor = oldBgColor;
            if (GUILayout.Button("X", GUILayout.Width(0.1f * Screen.height), GUILayout.Height(0.1f * Screen.height))) {
                showMenu = false;
            }
            GUILayout.EndHorizontal();

            // Draw the GUI.
            debugMenus[menuIndex].DrawGUI();

            GUILayout.EndArea();

            // Eat any events input into our debug menu.
            if (Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint) {
                Event.current.Use();
            }
        }
		
		// Draw the version.
		DisplayVersion();
    }

    private System.Collections.IEnumerator MoveTo(float target) {
        // The slide always lasts half a second from the current value, so reversing midway carries
        // on from where the menu is.
        Timer t = new Timer(0.5f, true);
        float origValue = menuSlideTime;
        while(t) {
            menuSlideTime = Mathf.Lerp(origValue, target, t.progress);
            yield return null;
        }
        menuSlideTime = target;
    }
	
	private void DisplayVersion() {

		//If we have a version number and need to display it
		if(!string.IsNullOrEmpty(version) && Event.current.type == EventType.Repaint){

			//The i == 0 block needs to be drawn last so it can be on top in the case the shadow moves after more options are added to the version
			for(int i = 3; i >= 0; i--){
				
				// Passes 3 to 1 draw black shadow copies offset by up to one DPI-scaled pixel;
				// pass 0 draws the white text on top.
				GUI.color = i == 0? Color.white : Color.black;
				
				int x = Mathf.FloorToInt((i % 2f) * dpiMultiplier);
				int y = Mathf.FloorToInt((i / 2f) * dpiMultiplier);
				
				GUI.Label(new Rect(0f, 0f, Screen.width + x, Screen.height + y), version, versionStyle);
			}
			
		}
		
	}
}
