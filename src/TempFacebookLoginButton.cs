/*
 * Copies the login component's text and icon onto its label and texture every frame, and forwards
 * button clicks to toggle the login.
 */
using UnityEngine;
using UserData;

[RequireComponent(typeof(UIButton))]
public class TempFacebookLoginButton : MonoBehaviour {

    [SerializeField]
    TempFacebookLogin facebook;
    [SerializeField]
    UILabel label;
    [SerializeField]
    UITexture iconTexture;

    UnlocalizedStringItem labelValue = new UnlocalizedStringItem(string.Empty);

    void Start() {
        // This sets the frame-rate target for the whole application, not just for this button.
        Application.targetFrameRate = 60;
    }

    void Refresh() {
        labelValue.text = facebook.DisplayText;
        label.text = labelValue;

        iconTexture.mainTexture = facebook.CurrentIcon;
    }

    void OnClick() {
        facebook.ToggleLogin();
    }

    void Update() {
        Refresh();
    }
}
