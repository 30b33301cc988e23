/*
 * Initializer whose Initialize starts a coroutine that waits on a three-second Timer until it no
 * longer tests true, then sets Finished.
 */
using System.Collections;
using UnityEngine;

public class DebugWaitInitializer : Initializer 
{
    public override bool Finished 
    {
        get { return finished; }
    }
    
    public override void Initialize()
    {
        base.StartCoroutine(Wait());
    }

    private bool finished;
    
    private IEnumerator Wait()
    {
        Timer t = new Timer( 3.0f, true );
        while( t )
        {
            yield return null;
        }
        finished = true;
    }
}
