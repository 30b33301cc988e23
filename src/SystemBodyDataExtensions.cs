/*
 * Extension helpers over system body data. They count entries whose meta type or archetype is
 * among given values, for both arrays and lists, and find the SystemBody holding a given data
 * instance. The list overloads copy to an array and reuse the array versions.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public static class SystemBodyDataExtensions
{
    public static int TypeCount( this SystemBodyData[] orig, params SystemBodyLibrary.Type[] types )
    {
        int count = 0;

        for ( int i = 0; i < orig.Length; ++i )
        {
            // An entry is counted once even if its type is repeated in types; with no types given
            // the result is 0.
            if ( types.Contains( orig[i].metaInfo.type ) )
            {
                count++;
            }
        }

        return count;
    }

    public static int TypeCount( this List<SystemBodyData> orig, params SystemBodyLibrary.Type[] types )
    {
        return orig.ToArray().TypeCount( types );
    }

    public static int TypeCount( this SystemBodyData[] orig, params SystemBodyLibrary.ArchType[] types )
    {
        int count = 0;

        for ( int i = 0; i < orig.Length; ++i )
        {
            if ( types.Contains( orig[i].metaInfo.archType ) )
            {
                count++;
            }
        }

        return count;
    }

    public static int TypeCount( this List<SystemBodyData> orig, params SystemBodyLibrary.ArchType[] types )
    {
        return orig.ToArray().TypeCount( types );
    }

    /// <summary>
    /// Matches by reference and returns the first body whose data is this exact instance, or null
    /// if none is.
    /// </summary>
    public static SystemBody GetBodyWithData( this SystemBody[] orig, SystemBodyData data )
    {
        for ( int i = 0; i < orig.Length; ++i )
        {
            if ( (object)orig[i].data == (object)data ) // We don't want to use Equals() here as they are all equal for some silly reason.
            {
                return orig[i];
            }
        }

        return null;
    }
}
