/*
 * Keeps an icon and a button text in step with the Facebook session's state. On Awake it tries to
 * open the session, and ToggleLogin logs in or out on request. Each session call refreshes the
 * content immediately and again from its completion callback.
 */
using UnityEngine;
using UserData;

/// Class for logging into facebook.

public class TempFacebookLogin : MonoBehaviour {
    [SerializeField]
    Texture2D facebookIcon;

    Session facebook;

    public Texture2D CurrentIcon { get; private set; }
    public string DisplayText { get;private set; }

    void Awake() {
        facebook = SocialPlatformManager.GetPlatform(SocialPlatformId.facebook).Session;
        // The callback refreshes once TryOpen completes, while the direct call below covers the
        // state before that happens.
        facebook.TryOpen(c => UpdateContent());
        UpdateContent();
    }

    public void ToggleLogin() {
        // Requests made while the session is busy are ignored.
        if(!facebook.IsBusy) {
            if(facebook.IsActive) {
                facebook.Close(c => UpdateContent());
            } else {
                facebook.Open(c => UpdateContent());
            }
            UpdateContent();
        }
    }

    void UpdateContent() {
        if(facebook.IsBusy) {
            CurrentIcon = facebookIcon;
            DisplayText = "Contacting Facebook...";
        } else if(facebook.IsActive) {
            CurrentIcon = facebook.User.picture;
            DisplayText = string.Format("Logout {0}", facebook.User.name);
        } else {
            CurrentIcon = facebookIcon;
            DisplayText = "Login to Facebook";
        }
    }
}
