using UnityEngine;

/// <summary>
/// Fills an asteroid body with rocks: copies of the rock prefab scattered inside a unit sphere
/// (the body's graphics are scaled to its size), each spinning its own way.
/// </summary>
public class AsteroidFieldGenerator : MonoBehaviour
{
    [SerializeField]
    private GameObject rockPrefab;
    [SerializeField]
    private int rockCount = 8;

    public void Init(SystemBody body)
    {
        for (int i = 0; i < rockCount; i++)
        {
            GameObject rock = Instantiate(rockPrefab) as GameObject;
            rock.transform.parent = transform;
            rock.transform.localPosition = Random.insideUnitSphere * 0.5f;
        }
        body.FillRandomOrientations();
    }
}
