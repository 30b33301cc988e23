/*
 * Declares a screen that adds nothing to ScreenInterstellar.
 */
using UnityEngine;

public class ScreenMainCustomizeSolarSystem : ScreenInterstellar
{
}
