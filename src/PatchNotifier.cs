/*
 * Shows a notification animation for each unlocked patch, one after another in unlock order.
 * PatchUnlocked appends the id to patchQueue and starts Notify only when no run is in progress;
 * Notify drains the queue, filling whichever of title, description and sprite are assigned, and
 * waits for each animation before the next.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class PatchNotifier : MonoBehaviour
{
    [SerializeField] private CoroutineSequenceElement NotifyAnimation;
    [SerializeField] private UILabel Title;
    [SerializeField] private UILabel Description;
    [SerializeField] private UISprite Image;

    private bool isRunning;
    private List<string> patchQueue;

    private void Awake()
    {
        patchQueue = new List<string>();
        GameEvents.Subscribe<PatchUnlockedEvent>(this.PatchUnlocked);
    }

    private void OnDestroy()
    {
        GameEvents.Unsubscribe<PatchUnlockedEvent>(this.PatchUnlocked);
    }

    private void PatchUnlocked(PatchUnlockedEvent evt)
    {
        patchQueue.Add(evt.PatchId);
        // A patch arriving mid-run is only queued; the running loop picks it up.
        if (isRunning == false)
        {
            StartCoroutine("Notify");
        }
    }

    private IEnumerator Notify()
    {
        isRunning = true;
        while(patchQueue.Count > 0)
        {
            string id = patchQueue[0];
            patchQueue.RemoveAt(0);

            var data = PatchesLibrary.GetPatch(id);

            if (Title != null)
            {
                Title.text = data.Title;
                // The required amount is rounded to a whole number for the patch's parameter, e.g.
                // 2.6 becomes 3.
                Title.SetParameter(data.LocKeyToReplace,  new UnlocalizedStringItem(Mathf.RoundToInt(data.RequiredAmount).ToString(), StringItem.Effect.ForcedUpper));
            }

            if (Description != null)
            {
                Description.text = data.Description;
                Description.SetParameter(data.LocKeyToReplace,  new UnlocalizedStringItem(Mathf.RoundToInt(data.RequiredAmount).ToString(), StringItem.Effect.ForcedUpper));
            }

            if (Image != null)
            {
                Image.spriteName = data.SpriteName;
            }

            yield return NotifyAnimation.Run();
        }
        isRunning = false;
    }
}
