/*
 * Shows a message for five seconds each time an ObjectivesCompletedEvent is raised while this
 * component is enabled.
 */
using UnityEngine;
using System.Collections;

public class ObjectivesCompletedUI : MonoBehaviour
{
    [SerializeField]
    private GameObject graphics;

    private void Awake()
    {
        // The message stays hidden until the first event arrives.
        graphics.SetActive(false);
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps events from reaching a disabled
        // component.
        GameEvents.Subscribe<ObjectivesCompletedEvent>(OnObjectivesCompleted);
    }

    private void OnDisable()
    {
        GameEvents.Unsubscribe<ObjectivesCompletedEvent>(OnObjectivesCompleted);
    }

    private void OnObjectivesCompleted(ObjectivesCompletedEvent evt)
    {
        // A second event during the 5 s starts the display again instead of running beside it.
        StopCoroutine("ShowMessage");
        StartCoroutine("ShowMessage");
    }

    private IEnumerator ShowMessage()
    {
        graphics.SetActive(true);
        yield return new WaitForSeconds(5);
        graphics.SetActive(false);
    }
}
