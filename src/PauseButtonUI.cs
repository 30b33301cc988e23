/*
 * On click, sends a next-screen event to the PAUSE machine of the GUI nodes event system.
 */
using GUINodes;
using UnityEngine;

public class PauseButtonUI : MonoBehaviour
{
    public void OnClick()
    {
        UnitySingleton<GUINodesMachineEventSystem>.Instance.InvokeUIEvent<NextScreenEvent>(GUINodesMachineType.PAUSE, new NextScreenEvent());
    }
}
