/*
 * Splash screen that shows one set of objects when the current profile is registered and the other
 * set when it is not. While enabled, it keeps both sets in step through the profile-changed event.
 * The first enable in a run starts auto-login, and a login flow that ends logged in sends
 * NextScreenEvent. It also polls once per frame for the tagged ScreenLoading and animates itself
 * in when that screen reports it is hidden.
 */
using UnityEngine;
using System;
using System.Collections;
using GUINodes;
using Object = UnityEngine.Object;
public class ScreenMainSplash : ScreenInterstellar 
{
	#region Editor	
	[SerializeField]
	private GameObject[] loggedInObjects = new GameObject[0];
	[SerializeField]
	private GameObject[] loggedOutObjects = new GameObject[0];
    #endregion

    #region Fields
    ScreenLoading screenLoading;
    /// <summary>
    /// Static, so auto-login runs once per run across all instances and re-enables.
    /// </summary>
    static bool firstRun = true;
    #endregion
	
    #region Getters & Setters
    #endregion

    #region Unity callbacks
    protected void OnEnable()
    {
        base.OnEnable();
        SetLoggedIn(InterstellarProfileManager.CurrentSaveGame.Profile.IsRegistered);
        // Added on each enable and removed in OnDisable, so each handler is attached only while
        // the screen is enabled.
        InterstellarProfileManager.onUserProfileChanged += OnProfileChanged;
        GameEvents.Subscribe<LoginEndedEvent>(OnLoginFlowFinished);
		if(firstRun)
		{
			InterstellarProfileManager.AutoLogin();
			firstRun = false;
		}
		
        // Searched only while not yet found; the search attaches the hidden handler when it
        // succeeds.
        if(screenLoading == null)
        {
            StopCoroutine("FindScreenLoading");
            StartCoroutine("FindScreenLoading");
        }
    }

    protected void OnDisable()
    {
        InterstellarProfileManager.onUserProfileChanged -= OnProfileChanged;
        GameEvents.Unsubscribe<LoginEndedEvent>(OnLoginFlowFinished);
    }
	#endregion
	
    #region Methods
    private void SetLoggedIn(bool loggedIn)
    {
        foreach(var obj in loggedInObjects)
        {
            obj.SetActive(loggedIn);
        }

        foreach(var obj in loggedOutObjects)
        {
            obj.SetActive(!loggedIn);
        }
    }

    private IEnumerator FindScreenLoading()
    {
        // The handler is attached in the same pass that finds the component, so it is added once;
        // until then the loop yields one frame per try.
        while(screenLoading == null)
        {
            screenLoading = Hierarchy.GetComponentWithTag<ScreenLoading>();
            if(screenLoading != null)
            {
                screenLoading.LoadingScreenHidden += OnLoadingScreenHidden;
            }
            else
            {
                yield return null;
            }
        }
    }

    private void OnLoadingScreenHidden()
    {
        AnimateScreenIn();
    }

	public void OpenLogin()
	{
		ShowAccounts();
	}

    private void OnLoginFlowFinished(LoginEndedEvent evt)
    {
        // A flow that ends without logging in leaves the player on this screen.
        if(evt.LoggedIn)
        {
            SendUIEvent<NextScreenEvent>(GUINodesMachineType.MAIN, new NextScreenEvent());
        }
    }

	public void Logout()
	{
		InterstellarProfileManager.Logout(false);
	}

    private void OnProfileChanged(InterstellarProfile profile)
    {
        SetLoggedIn(profile.IsRegistered);
    }
    #endregion
}
