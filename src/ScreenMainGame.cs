/*
 * Declares a screen that adds nothing to ScreenInterstellar.
 */
using Core;
using UnityEngine;
using GUINodes;

public class ScreenMainGame : ScreenInterstellar
{
}
