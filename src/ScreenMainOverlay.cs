/*
 * Shows a loading overlay that fades in each time it is enabled. The spinner sprite goes to full
 * alpha, and the background rises to the alpha it had at Awake. A second coroutine steps the
 * spinner around in 45 degree turns. Both coroutines are started by name so they can be stopped by
 * the same string.
 */
using UnityEngine;
using System.Collections;

public class ScreenMainOverlay : ScreenInterstellar
{
    #region Editor
    [SerializeField]
    private float fadeInDuration;
    [SerializeField]
    private UISprite backgroundSprite;
    [SerializeField]
    private UISprite spinnerSprite;
    #endregion

    #region Fields
    float cachedBackgroundAlpha;
    #endregion

    #region Getters & Setters
    #endregion

    #region Unity callbacks
    protected override void Awake ()
	{
        base.Awake();
        // Read once, before any fade has changed it. FadeInGraphics scales to this value: for
        // example, a stored 0.6 at progress 0.5 gives 0.3.
        cachedBackgroundAlpha = backgroundSprite.alpha;
    }
	
    protected override void OnEnable ()
    {
        base.OnEnable();
        // Stopping before starting means a repeated enable never leaves two copies of a coroutine
        // running.
        StopCoroutine("AnimateDots");
        StartCoroutine("AnimateDots");

        StopCoroutine("FadeInGraphics");
        StartCoroutine("FadeInGraphics");
    }

    protected void OnDisable()
    {
        StopCoroutine("AnimateDots");
        StopCoroutine("FadeInGraphics");
    }
    #endregion

    #region Methods
    private IEnumerator FadeInGraphics()
    {
        Timer t = new Timer(fadeInDuration);
        while(t)
        {
            spinnerSprite.alpha = t.progress;
            backgroundSprite.alpha = t.progress * cachedBackgroundAlpha;
            yield return null;
        }
        // Snaps to the final values, because the last progress set inside the loop can still be
        // below 1.
        spinnerSprite.alpha = 1;
        backgroundSprite.alpha = cachedBackgroundAlpha;
    }

    private IEnumerator AnimateDots()
    {
        const float time = 0.05f;
        int dotNumber = 0;
        while(true)
        {
            // 45 degrees clockwise rotation is a dot
            spinnerSprite.transform.localRotation = Quaternion.AngleAxis(dotNumber * -45, Vector3.forward);
            // Holds each rotation step for the span of a 0.05 timer. Eight steps of -45 degrees
            // make one full turn.
            Timer t = new Timer(time); 
            while(t)
            {
                yield return null;
            }
            // maximum of 8 dots
            dotNumber = (dotNumber + 1) % 8;
        }
    }
    #endregion
}
