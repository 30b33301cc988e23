using Core;
using UnityEngine;
using Hub;
using GUINodes;

/// <summary>
/// Has no behaviour beyond the base screen.
/// </summary>
public class ScreenMainGame : ScreenInterstellar
{
}
