/*
 * Initializer that calls the push service's request and marks itself finished in the same call,
 * without waiting for an outcome.
 */
using UnityEngine;

public class PushNotificationInitializer : Initializer 
{
    public override bool Finished 
    {
        get { return finished; }
    }
    
    public override void Initialize()
    {
        PushNotificationService.RequestPushNotifications ();
        finished = true;
    }
 
    private bool finished;
}
