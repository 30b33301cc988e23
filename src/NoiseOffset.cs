/*
 * Every frameUpdateRate seconds, writes a fresh random vector to the global shader property
 * _Custom, so all shaders reading it get the same jitter. X adds elapsed time to a 0 to 1 random
 * value, and y is random.
 */
using UnityEngine;
using System.Collections;

public class NoiseOffset : MonoBehaviour 
{
    [SerializeField]
    float           frameUpdateRate = 0.2f;

    System.Random   rand;

	void Start () 
    {
        rand = new System.Random();

        StartCoroutine("SlowUpdate");
	}

    protected IEnumerator SlowUpdate ()
    {
        while(true)
        {
            Vector4 offset = new Vector4((float)rand.NextDouble() + Time.time, (float)rand.NextDouble(), 0f, 0f);

            Shader.SetGlobalVector("_Custom", offset);

            yield return new WaitForSeconds(frameUpdateRate);
        }
    }
}
