/*
 * Event payloads: one marks that all tutorials are completed, the other carries the chapter
 * instance that was received.
 */
using UnityEngine;

public class AllTutorialsCompletedEvent
{
}

public class TutorialReceivedEvent
{
    public TutorialChapterBase Tutorial;
    public TutorialReceivedEvent(TutorialChapterBase tutorial)
    {
        Tutorial = tutorial;
    }
}
