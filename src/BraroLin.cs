using System;
using UnityEngine;

public static class BraroLin {
    public static void IsLoggedIn(Action<bool> callback) {
#if UNITY_WEBPLAYER
        Application.ExternalCall("BraroLin.isLoggedIn", callback);
#endif
    }

    public static void DoLogIn(Action<bool> callback) {
#if UNITY_WEBPLAYER
        Application.ExternalCall("BraroLin.doLogin", callback);
#endif
    }

    // all badges given to a user should be post at the same time. 
    // Using multiple call will generate multiple notification and a lot of frustration from the user's part.
    public static void LevelUp(params string[] badgeGroups) {
        if (badgeGroups == null || badgeGroups.Length == 0) {
            return;
        }

#if UNITY_WEBPLAYER
        foreach( string badgeGroup in badgeGroups) {
			Application.ExternalCall ("BraroLin.addProgressionEvent", "levelUp", badgeGroup);
		}
#endif
    }

    // This is a permanent record of the user in all the desired leaderboderd.
    // If a user get a better score, his highscore will be update to the new record
    public static void PostScore(string challengeId, int score) {
#if UNITY_WEBPLAYER
        Application.ExternalCall("BraroLin" + ".addScore", challengeId, score);
#endif
    }
}
