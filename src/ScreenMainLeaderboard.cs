/*
 * Declares an empty subclass of ScreenInterstellar that adds no behaviour.
 */
using UnityEngine;

public class ScreenMainLeaderboard : ScreenInterstellar 
{
}
