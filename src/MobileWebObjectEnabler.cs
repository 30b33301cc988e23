/*
 * Chooses once, in Awake, between a mobile and a web variant: on WP8, iPhone, BlackBerry 10 and
 * Android players the mobile object is activated and the web one deactivated, and on any other
 * platform the reverse. The platform comes from PlatformEnabler with simulateInEditor passed
 * through, and unassigned objects are skipped.
 */
using UnityEngine;

public class MobileWebObjectEnabler : MonoBehaviour
{
        [SerializeField]
        private GameObject mobile;
        
        [SerializeField]
        private GameObject web;
        
        [SerializeField]
        private bool simulateInEditor = true;
    
        private void Awake()
        {
                var platform = PlatformEnabler.GetCurrentPlatform(simulateInEditor);
                
                if(platform == RuntimePlatform.WP8Player || platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.BB10Player || platform == RuntimePlatform.Android)
                {
                        if(web != null)web.SetActive(false);
                        if(mobile != null)mobile.SetActive(true);
                }
                else
                {
                        if(mobile != null)mobile.SetActive(false);
                        if(web != null)web.SetActive(true);
                }
        }
}
