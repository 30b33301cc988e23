/*
 * Shows a share-screenshot button only when screenshots are available and the share platform is
 * supported. On click it renders the chosen camera at a fixed size and opens a share popup for the
 * current save's solar system link. Availability is checked in Awake and again on every
 * localization load, and the click handler is attached only while the component is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class ScreenshotButton : MonoBehaviour
{
        [SerializeField]
        private int width = 1920;
        [SerializeField]
        private int height = 1080;
        [SerializeField]
        private UserData.SocialPlatformId sharePlatform;
        [SerializeField]
        private string cameraTag;
        [SerializeField]
        private LayerMask cullingMask;
        
        private UIButton button;

        protected void Awake()
        {
                // Subscribed in Awake and released in OnDestroy, so a later localization load can
                // still reactivate the object after it has been hidden.
                Localization.onLocalizationLoaded += OnLocalizationLoaded;

                UpdateAvailability();
        }

        protected void OnEnable()
        {
                button = GetComponent<UIButton>();
                button.onClick += TakeScreenshot;
        }
        
        protected void OnDisable()
        {
                if (button != null)
                {
                        button.onClick -= TakeScreenshot;
                }
        }

        protected void OnDestroy()
        {
                Localization.onLocalizationLoaded -= OnLocalizationLoaded;
        }

        private void UpdateAvailability()
        {
                var newActive = ScreenshotSystem.IsAvailable
                        && UserData.SocialPlatformManager.IsPlatformSupported(sharePlatform, false);
                // SetActive is skipped when nothing changes; deactivating here also detaches the
                // click handler through OnDisable.
                if(gameObject.activeSelf != newActive)
                {
                        gameObject.SetActive(newActive);
                }
        }

        private void TakeScreenshot()
        {
                // An empty tag uses the main camera; otherwise the camera is looked up by its tag.
                var camera = string.IsNullOrEmpty(cameraTag)
                        ? Camera.main
                        : Hierarchy.GetComponentWithTag<Camera>(cameraTag);
                // Renders at the serialized size, 1920 by 1080 by default, and passes the culling
                // mask as its raw layer bits.
                var texture = ScreenshotSystem.TakeScreenshot(camera, width, height, cullingMask.value);
                var url = InterstellarProfileManager.CurrentSaveGame.Profile.BasicSolarSystem.Link;
                PopupRequest popupRequest = new ShareSolarSystemPopupRequest(texture, url, sharePlatform, null, 0);
                UnitySingleton<GUINodes.GUINodesMachineEventSystem>
                        .Instance.InvokePopupEvent(popupRequest);
        }

        private void OnLocalizationLoaded()
        {
                UpdateAvailability();
        }
}
