/*
 * Debug menu tab for localization. It shows download progress, lists the available locales as
 * buttons that switch the language, and offers a forced web reload. Start runs as a coroutine and
 * waits until Localization reports that loading has finished before it looks up the Localization
 * object and, if asked, forces a reload. DebugMenu calls DrawGUI on each GUI pass, and DrawGUI
 * reads the static Localization flags to choose which controls to show.
 */
using UnityEngine;
using System.Collections;
using GameLocalizer;
public class DebugLocalizationComponent : DebugMenuComponent {
    [SerializeField]
    private bool LoadFromGLOnStart = false;

    private Localization localization;
    private Vector2 scroll = Vector2.zero;

    private LocalizationDownloader locDownloader;

    private IEnumerator Start() {
        while (!Localization.loadingFinished) {
            yield return null;
        }

        localization = FindObjectOfType<Localization>();

        if (localization != null) {
            if (LoadFromGLOnStart) {
                localization.ForceWebReload(null);
            }
        }
    }

    public override void DrawGUI () {
            if (!Localization.downloadFinished) {
                float progress = 0;
                string raport = string.Empty;
                if (locDownloader == null) {
                    // The downloader is looked up lazily, and the lookup is retried while it is
                    // still null; the first pass shows progress 0 and an empty report.
                    locDownloader = FindObjectOfType<LocalizationDownloader>();
                } else {
                    progress = locDownloader.Progress;
                    raport = locDownloader.ProgressRaport;
                }
                GUILayout.Label("Downloading localization " + progress.ToString("0.00") + " " + raport);
            }

            // The scroll offset is kept in a field so it survives from one GUI pass to the next.
            scroll = GUILayout.BeginScrollView(scroll);

            GUILayout.BeginVertical();
            // Locale buttons appear only once both downloading and loading have finished, because
            // they read currentIndex.
            if (Localization.loadingFinished && Localization.downloadFinished) {

                foreach (Locale locale in Localization.currentIndex.locales) {
                    if (GUILayout.Button(locale.language + " (" + locale.country + ")", GUILayout.MinHeight(80)))
                        localization.ChangeLanguage(locale);
                }
                if (GUILayout.Button("Revert to default (" + Localization.currentIndex.environmentLocale.language + " (" + Localization.currentIndex.environmentLocale.country + "))", GUILayout.MinHeight(80))) {
                    localization.ChangeLanguage(Localization.currentIndex.environmentLocale);
                }
            } else if (Localization.downloadFinished) {
                // The number of dots cycles from 0 to 3, one step each half second; for example,
                // at 1.3 s, 2.6 % 4 floors to 2 and gives "..".
                GUILayout.Label("Loading Localization" + "....".Remove(Mathf.FloorToInt(Time.realtimeSinceStartup * 2 % 4)));
            }
            GUILayout.EndVertical();

            GUILayout.EndScrollView();
            GUILayout.Space(10);

            if (Localization.loadingFinished && Localization.downloadFinished) {
                if (GUILayout.Button("Download from Game Localizer", GUILayout.MinHeight(60))) {
                    localization.ForceWebReload(null);
                }
            }
    }
}
