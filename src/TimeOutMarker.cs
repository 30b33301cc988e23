/*
 * Marks a timeout by turning the arrow widget white and the text widget red.
 */
using UnityEngine;

public class TimeOutMarker : MonoBehaviour
{
    [SerializeField] private UIWidget arrow;
    [SerializeField] private UIWidget text;

    public void TimeOut()
    {
        arrow.color = Color.white;
        text.color = Color.red;
    }

}
