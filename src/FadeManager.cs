/*
 * Overlays the screen with a fading colour. RequestFade creates one persistent FadeManager on
 * first use, re-enables it, adds an InternalFadeHandle to a static list and hands back a
 * FadeHandle wrapper. Each OnGUI blends the live fades into one colour, removes those that have
 * finished fading out, and draws that colour over the screen. A fade rises while its timer runs
 * and falls after Release; a fade whose wrapper has been finalized is released with a 0.5 second
 * fade-out. When the blended alpha reaches zero, the component disables itself until the next
 * request.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class FadeManager : MonoBehaviour
{
	private static FadeManager _instance;
    private static List<InternalFadeHandle> fades = new List<InternalFadeHandle>();

    private List<InternalFadeHandle> finished = new List<InternalFadeHandle>();

    /// <summary>
    /// Created on first use and kept across scene loads.
    /// </summary>
    private static FadeManager instance {get {
            if (_instance == null)
            {
                var go = new GameObject("FadeManager");
                _instance = go.AddComponent<FadeManager>();
                DontDestroyOnLoad(go);
            }
            return _instance;
        }}

	public static FadeHandle RequestFade(Color col, float t)
	{
        instance.enabled = true;
        var handle = new InternalFadeHandle(col, t);
		fades.Add(handle);
		return new FadeHandle(handle);
	}

	private Color GetColor()
	{
        // Expired handles are collected here and removed after the loop, because fades cannot
        // change while it is being enumerated.
        finished.Clear();
		var baseCol = Color.clear;
		foreach(var f in fades)
		{
            // auto-cleanup handles that only the fademanager has a reference to
            if (f.orphan && !f.fadingOut)
                f.Release(0.5f);
			if (f.expired)
			{
                finished.Add(f);
				continue;
			}
			// Fades stack in list order: black at alpha 1, then red at alpha 0.5, gives (0.5, 0,
			// 0, 1).
			baseCol = Color.Lerp(baseCol, f.color, f.alpha);
		}

        foreach(var f in finished)
        {
            fades.Remove(f);
        }

		return baseCol;
	}

	private void OnGUI()
	{
		GUI.depth = -1000000;
		var col = GetColor();

		if (col.a <= 0f)
        {
            // A disabled component gets no OnGUI calls; RequestFade turns it back on.
            enabled = false;
            return;
        }
		GUI.color = col;
		GUI.DrawTexture(new Rect(-10, -10, Screen.width + 20, Screen.height + 20), Imaging.blankTexture);
	}

	public class InternalFadeHandle
	{
		private Color targetColor;
		private Timer timer;
		private float baseAlpha = 1;

		public InternalFadeHandle(Color c, float duration)
		{
			targetColor = c;
			timer = new Timer(duration, true);
		}

        public bool fadingOut {get; private set;}
        public bool orphan {get; set;}
		public Color color {
			get
			{
				return targetColor;
			}
		}

		public float alpha {
			get {
				return baseAlpha * Mathf.Clamp01(fadingOut ? (1 - timer.progress) : timer.progress);
			}
		}

		public void Release(float d)
		{
            orphan = false;
			// The fade-out starts from the opacity reached so far: if released at progress 0.4,
			// alpha falls from 0.4 to 0 over d seconds.
			baseAlpha = Mathf.Clamp01(timer.progress);
            fadingOut = true;
            timer = new Timer(d, true);
		}

        public bool expired {
            get
            {
                return fadingOut && timer.expired;
            }
        }

        public bool fadingIn {
            get
            {
                // Stays true until the fade-in timer expires or Release is called; WaitforFadeIn
                // waits on this.
                return !fadingOut && !timer.expired;
            }
        }
	}

	public class FadeHandle
	{
		private InternalFadeHandle fade;
		public FadeHandle(InternalFadeHandle handle)
		{
			fade=handle;
		}

		~FadeHandle()
		{
			// if you loose all the references to the handle it'll fade out
            // automatically. This is to protect people who fade out, but
            // don't keep the reference to the handle.
            fade.orphan = true;
		}

		public void Release(float d)
		{
			fade.Release(d);
		}

        public Coroutine WaitforFadeIn()
        {
            return Coroutines.Run(WaitforFadeInImpl());
        }

        public Coroutine WaitforFadeOut()
        {
            return Coroutines.Run(WaitforFadeOutImpl());
        }

        IEnumerator WaitforFadeInImpl()
        {
            while (fade.fadingIn)
            {
                yield return null;
            }
        }

        IEnumerator WaitforFadeOutImpl()
        {
            while (!fade.expired)
            {
                yield return null;
            }
        }
	}
}
