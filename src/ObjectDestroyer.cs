/*
 * Other threads add objects to the shared static queue under a lock. The one persistent instance
 * made by Create empties the queue each frame in Update. Queued objects are destroyed only once
 * Create has run.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Destroys objects handed over from finalizers, which run off the main thread, on the next frame.
/// </summary>
public class ObjectDestroyer : MonoBehaviour
{
    private static ObjectDestroyer instance;
    private static readonly Queue<Object> pending = new Queue<Object>();

    public static void Create()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("ObjectDestroyer");
            // Keeps the instance alive across scene loads, so the queue is still emptied after a
            // scene change.
            DontDestroyOnLoad(go);
            instance = go.AddComponent<ObjectDestroyer>();
        }
    }

    public static void DestroyObj(Object obj)
    {
        lock (pending)
        {
            pending.Enqueue(obj);
        }
    }

    private void Update()
    {
        lock (pending)
        {
            while (pending.Count > 0)
            {
                Object obj = pending.Dequeue();
                // Unity's null check also skips objects already destroyed elsewhere.
                if (obj != null)
                {
                    Destroy(obj);
                }
            }
        }
    }
}
