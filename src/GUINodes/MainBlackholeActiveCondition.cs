/*
 * Node link condition that is valid only while the navigation hub's game mode is BLACKHOLE.
 */
using UnityEngine;

namespace GUINodes
{
    [Nodes.Classification( "GUINodes" )]
    public class MainBlackholeActiveCondition : Nodes.LinkCondition
    {
        protected override bool IsValid
        {
            get
            {
                return Hub.Navigation.GameMode == NavigationHub.Mode.BLACKHOLE;
            }
        }
    }
}
