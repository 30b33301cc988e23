/*
 * Shows the out-of-bounds warning while the game is out of bounds, labelled with the remaining
 * time rounded up, so 2.1 shows as 3.
 */
using UnityEngine;

public class OutOfBoundsUI : MonoBehaviour
{
    [SerializeField]
    private GameObject graphics;

    [SerializeField]
    private UILabel label;

    private void Awake()
    {
        graphics.SetActive(false);
    }

    private void Update()
    {
        graphics.SetActive(Hub.Game.GameManager.OutOfBounds);
        label.text = new UnlocalizedStringItem(Mathf.CeilToInt(Hub.Game.GameManager.OutOfBoundsTimer.remaining).ToString(), StringItem.Effect.NoEffect);
    }
}
