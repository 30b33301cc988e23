/*
 * Pops a short floater over the ship's resource collector whenever research points are gathered.
 * FloatersUI hooks each spawned ship's ResourceGathered event. For research points it instantiates
 * the floater prefab under itself and gives it the collector's world position and the parent
 * canvas. Each FloaterUI keeps that point pinned on the canvas, plays its animation once, and then
 * destroys itself.
 */
using UnityEngine;

public class FloaterUI : MonoBehaviour
{
    [SerializeField]
    private GameObject graphics;

    [SerializeField]
    private UIAnimationPlayer player;

    [SerializeField]
    private UILabel label;

    [SerializeField]
    private string rewardParamter;

    private Transform _trans;

    private Transform trans
    {
        get
        {
            if(_trans == null)
                _trans = transform;

            return _trans;
        }
    }

    private Vector3 worldPosition;
    private UICanvas canvas;

    protected void Awake()
    {
        // The graphics stay hidden until Init has run and LateUpdate starts the animation.
        graphics.SetActive(false);
    }

    private bool initialized;

    public void Init(Vector3 worldPosition, UICanvas canvas)
    {
        this.worldPosition = worldPosition;
        this.canvas = canvas;

        initialized = true;
    }

    protected void LateUpdate()
    {
        if(initialized)
        {
            // The first idle frame finds the graphics off, so the animation starts. The next idle
            // frame means the animation has ended, and the floater is removed.
            if(!player.playing)
            {
                if(!graphics.activeSelf)
                {
                    graphics.SetActive(true);
                    player.Play();
                }
                else
                {
                    Destroy(gameObject);
                    return;
                }
            }
        }

        if(initialized)
        {
            // The point is projected every frame, so the floater stays over the place of gathering
            // even as the camera moves.
            Vector3 screenPosition = Camera.main.WorldToScreenPoint(worldPosition);

            Vector2 canvasPosition = canvas.ScreenPosToCanvasPos(screenPosition);

            trans.position = canvasPosition;
        }
    }
}

public class FloatersUI : MonoBehaviour
{
    [SerializeField]
    private GameObject researchPointFloaterPrefab;

    private UICanvas _canvas;

    private UICanvas canvas
    {
        get	{ return _canvas ?? (_canvas = GetComponentInParent<UICanvas>()); }
    }

    protected void Awake()
    {
        Hub.Ship.Spawner.onShipSpawned += OnShipSpawned;
    }

    protected void OnDestroy()
    {
        Hub.Ship.Spawner.onShipSpawned -= OnShipSpawned;
        if(Hub.Ship.Instance != null)
            Hub.Ship.Instance.shipResourceCollector.ResourceGathered -= OnResourceGathered;
    }

    private void OnShipSpawned()
    {
        // Added on every spawn and removed from the ship there is when this UI is destroyed.
        Hub.Ship.Instance.shipResourceCollector.ResourceGathered += OnResourceGathered;
    }

    private void OnResourceGathered(ResourceType type, float amount)
    {
        if(type == ResourceType.ResearchPoints)
        {
            SpawnResearchPointFloater();
        }
    }

    private void SpawnResearchPointFloater()
    {
        Vector3 resourceCollectorPosition = Hub.Ship.Instance.shipResourceCollector.transform.position;

        GameObject instanceObject = (GameObject)Instantiate(researchPointFloaterPrefab);
        // The floater is parented to this UI, and its scale is reset to one after reparenting.
        instanceObject.transform.parent = transform;
        instanceObject.transform.localScale = Vector3.one;
        FloaterUI instance = instanceObject.GetComponent<FloaterUI>();
        instance.Init(resourceCollectorPosition, canvas);
    }
}
