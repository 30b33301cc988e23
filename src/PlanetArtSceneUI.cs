/*
 * Moves its object between preset transforms that are picked with on-screen buttons, and draws a
 * HUD that a full-screen invisible button shows and hides. Each button press changes posIndex and
 * resets easeTimer. LateUpdate then eases position and rotation toward the chosen transform, with
 * a blend factor that grows from 0 to 1 over transitionTime. Leaving index 0 disables one given
 * script and resets that script's rotation.
 */
using UnityEngine;
using System;

public class PlanetArtSceneUI : MonoBehaviour
{
    [SerializeField]
    private Transform[] positionTransforms = null;
    [SerializeField, Range(0.001f, 10f)]
    private float transitionTime = 1f;
    [SerializeField]
    private MonoBehaviour disableScriptWhenNotZero;

    
    private bool drawHud = true;
    private int posIndex = 0;

    private float easeTimer = 0f;

    protected void Awake() {
        // Starting at transitionTime makes the factor 1 at once, so the first LateUpdate snaps to
        // transform 0.
        easeTimer = transitionTime;
    }


    protected void LateUpdate() {
        // The blend starts from the current pose each frame; for example, with a transitionTime of
        // 1, the factor is 0.25 after 0.25 s and reaches exactly 1 at the end.
        transform.position = Vector3.Lerp(transform.position, positionTransforms[posIndex].position, easeTimer / transitionTime);
        transform.rotation = Quaternion.Lerp(transform.rotation, positionTransforms[posIndex].rotation, easeTimer / transitionTime);
        easeTimer = Mathf.Min(transitionTime, easeTimer + Time.deltaTime);
    }

    protected void OnGUI() {
        if (drawHud) {
            GUILayout.Label("Tap the screen to hide the GUI");
            GUILayout.Space(10f);
            GUILayout.Label((posIndex + 1).ToString());
            DrawPosSwitcherButtons();

            if (GUI.Button(
                new Rect(Screen.width - (Screen.height / 5), 0, Screen.height / 5, Screen.height / 5), "Exit")
                ) {
                Application.LoadLevel(0);
            }
        }

        // GUI block to hide/unhide the HUD.
        if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, GUIStyle.none)) {
            // This button is drawn even while the HUD is hidden, so a tap can bring the HUD back.
            drawHud = !drawHud;
        }
    }

    private void DrawPosSwitcherButtons() {
        // For example, a height of 800 gives 400 × 200 buttons at y 600, in the bottom quarter of
        // the screen.
        int posBtnSize = Screen.height / 2;

        if (GUI.Button(
            new Rect(0, Screen.height / 2 + posBtnSize / 2, posBtnSize, posBtnSize / 2), "<<")) {
            posIndex--;
            // This wraps backward; with 3 transforms, going back from 0 lands on 2, while 442
            // sends 2 forward to 0.
            posIndex = posIndex < 0 ? positionTransforms.Length - 1 : posIndex;
            easeTimer = 0f;
        }

        if (GUI.Button(
            new Rect(Screen.width - posBtnSize, Screen.height / 2 + posBtnSize / 2, posBtnSize, posBtnSize / 2), ">>")) {
            posIndex++;
            posIndex = posIndex % positionTransforms.Length;
            easeTimer = 0f;
        }
        
        if( disableScriptWhenNotZero != null ) {
            if( posIndex != 0 ) {
                disableScriptWhenNotZero.transform.rotation = Quaternion.identity;
            }
            disableScriptWhenNotZero.enabled = posIndex == 0;
        }
    }
}
