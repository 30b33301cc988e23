/*
 * Shows the current journey as a centered row of boxes, one per system, joined by arrows, with the
 * current entry filled green and the others gray. Boxes and arrows are drawn with immediate-mode
 * GL through a shared material, and labels use the two inspector styles. Each GUI pass reads
 * JourneyManager's journey and current entry afresh. Enabling the component starts a timed wait.
 * After the wait, it either raises the black-hole minigame event or starts exploring the current
 * entry's solar system.
 */
using UnityEngine;
using Swizzle;
using P31RestKit;
using System;
using System.Collections;

public class JourneyOverview : MonoBehaviour {

    /// <summary>
    /// Inline shader source that draws vertex colors with alpha blending, with depth writing off
    /// and depth testing always passing, so GL shapes land on top of whatever is already drawn.
    /// </summary>
    private const string shaderText = "\nShader \"Hidden/GUIVTX\" \n{\n\tSubShader \n\t{\n\t\tZWrite Off\n\t\tZTest Always\n\t\tBindChannels { Bind \"Vertex\", vertex Bind \"Color\", color } \n\t\tBlend SrcAlpha OneMinusSrcAlpha\n\t\tPass { SetTexture [_] { combine primary } }\n\t}\n}";

    private static Material _mat;
    /// <summary>
    /// The material is built on first access and held statically, so all instances share one. The
    /// null check also rebuilds it if the material has been destroyed.
    /// </summary>
    public static Material mat {
        get {
            if (_mat == null) {
                _mat = new Material(shaderText);
            }
            return _mat;
        }
    }

    #region Editor fields

    #pragma warning disable 0649

    [SerializeField]
    private GUIStyle labelStyle;

    [SerializeField]
    private GUIStyle titleStyle;

    #pragma warning restore 0649

    #endregion

    void OnEnable() {
        StartCoroutine(WaitAndStartGame());
    }

    /// <summary>
    /// Yields one frame at a time while the timer is truthy. It then reads the current entry once
    /// and branches on isBlackHole: a black-hole entry raises the condition event on the main GUI
    /// node machine, and any other entry is explored.
    /// </summary>
    IEnumerator WaitAndStartGame() {
        Timer t = new Timer(5f, true);
        while(t) yield return null;
        if(JourneyManager.currentJourneyEntry.Value.isBlackHole) {
            UnitySingleton<GUINodes.GUINodesMachineEventSystem>.Instance.InvokeUIEvent<GUINodes.MainBlackholeMinigameConditionEvent>(GUINodes.GUINodesMachineType.MAIN, new GUINodes.MainBlackholeMinigameConditionEvent());
        } else {
            ExploreManager.Explore(JourneyManager.currentJourneyEntry.Value.solarSystemData);
        }
    }

    #pragma warning disable 0612

    void OnGUI() {
        GUIScaler.ScaleGUI(new Vector2(Screen.width / 2f, Screen.height / 2f));

        if(JourneyManager.currentJourney == null) {
            GUI.Label(new Rect(0f, 0f, Screen.width, Screen.height), "-You currently have no active journey-", labelStyle);
        } else {
            GUI.Label(new Rect(0f, Screen.height / 2f - 150f, Screen.width, 50f), "-Journey overview-", titleStyle);

            int count = JourneyManager.currentJourney.NumberOfSystems;

            float middleX = Screen.width / 2f;
            float addX = 45f;

            // This is the total row width for count boxes of 90 with 20-unit gaps. For example,
            // count 3 gives 270 + 40 = 310.
            float rowWidth = (90f * count) + (20f * (count - 1));

            for(int i = 0; i < count; ++i) {
                // Box i is centered at middleX + 110*i - rowWidth/2 + 45. For example, with count
                // 3 and middleX 400 the centers are 290, 400 and 510, so the row sits centered on
                // the screen.
                Rect rect = new Rect(0f, 0f, 90f, 90f).SetCenter(new Vector2(middleX + 110f * i - (rowWidth / 2f) + addX, Screen.height / 2f));
                DrawMission(rect, JourneyManager.currentJourney.GetEntry(i).Value);
                
                if(i < count - 1) {
                    // Each arrow starts at the midpoint of the box's right edge and runs 20 units
                    // right, exactly spanning the gap to the next box. No arrow follows the last
                    // box.
                    DrawArrow(new Vector2(rect.x + rect.width, rect.y + (rect.height / 2f)), Vector2.right, 20f);
                }
            }
        }
    }

    void DrawMission(Rect rect, JourneyData.JourneyEntry entry) {
        bool current = JourneyManager.currentJourneyEntry.Value.Equals(entry);
        DrawSquare(rect, current ? Color.green : Color.gray);

        if(entry.isBlackHole) {
            GUI.Label(rect, "BLACKHOLE", labelStyle);
        } else {
            // When SystemData is null, the loading text is shown instead of the system name.
            GUI.Label(rect, entry.solarSystemData.SystemData == null ? "-Loading..-" : entry.solarSystemData.SystemData.Name, labelStyle);
        }
    }

    void DrawArrow(Vector2 point, Vector2 direction, float lenght) {
        // The tip sits lenght units from point along the normalized direction.
        Vector2 center = point + direction.normalized * lenght;

        mat.SetPass(0);
        // GL.LINES takes the vertices in pairs.
        GL.Begin(GL.LINES);
        GL.Color(Color.gray);
        GL.Vertex3(point.x, point.y, 0f);
        GL.Vertex3(center.x, center.y, 0f);
        // Each barb runs from a point 10 units back from the tip, along the direction turned by
        // +45 or -45 degrees with Math2D.Rotate, to the tip.
        GL.Vertex((center - Math2D.Rotate(direction, 45f) * 10f).xy0());
        GL.Vertex3(center.x, center.y, 0f);
        GL.Vertex((center - Math2D.Rotate(direction, -45f) * 10f).xy0());
        GL.Vertex3(center.x, center.y, 0f);
        GL.End();
    }

    void DrawSquare(Rect rect, Color color) {
        // SetPass has to come before GL.Begin so that both the quad and the outline lines use this
        // material's vertex-color blending.
        mat.SetPass(0);
        // A filled square first, then a white outline drawn as four line pairs over it.
        GL.Begin(GL.QUADS);
        GL.Color(color);
        GL.Vertex3(rect.x, rect.y, 0f);
        GL.Vertex3(rect.x + rect.width, rect.y, 0f);
        GL.Vertex3(rect.x + rect.width, rect.y + rect.height, 0f);
        GL.Vertex3(rect.x, rect.y + rect.height, 0f);
        GL.End();

        GL.Begin(GL.LINES);
        GL.Color(Color.white);
        GL.Vertex3(rect.x, rect.y, 0f);
        GL.Vertex3(rect.x + rect.width, rect.y, 0f);

        GL.Vertex3(rect.x + rect.width, rect.y, 0f);
        GL.Vertex3(rect.x + rect.width, rect.y + rect.height, 0f);

        GL.Vertex3(rect.x + rect.width, rect.y + rect.height, 0f);
        GL.Vertex3(rect.x, rect.y + rect.height, 0f);

        GL.Vertex3(rect.x, rect.y + rect.height, 0f);
        GL.Vertex3(rect.x, rect.y, 0f);
        GL.End();
    }

    #pragma warning restore 0612
}
