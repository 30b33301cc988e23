/*
 * On start, gets the current Unity Android activity through the Java bridge and passes it as the
 * context to the static start method of the Crashlytics Java class.
 */
using UnityEngine;
public class CrashlyticsInitializer : MonoBehaviour 
{
    protected void Start()
    {
        InitAndroid();
    }

    private void InitAndroid()
    {
        AndroidJavaObject context = GetContext();
        AndroidJavaClass javaClass = GetJavaClass();
        javaClass.CallStatic("start", context);
    }

    private AndroidJavaObject GetContext()
    {
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // currentActivity is the static field UnityPlayer exposes for the running activity.
        return playerClass.GetStatic<AndroidJavaObject>("currentActivity");
    }

    private AndroidJavaClass GetJavaClass()
    {
        return new AndroidJavaClass("com.crashlytics.android.Crashlytics");
    }
}
