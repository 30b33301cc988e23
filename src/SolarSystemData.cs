/*
 * Models a system as a tree: a center body owns rings, and each ring holds bodies with rings of
 * their own. GetAllBodies and GetAllRings walk this tree lazily with a stack. CreateDefault builds
 * a system from a JSON template, then randomizes bodies and rings through those walks.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

public class SolarSystemData
{
    // Properties

    [JSON.JsonName("name")]
    public string Name;

    [JSON.JsonName("ctr")]
    public SystemBodyData CenterBody;

    // Public Methods

    public IEnumerable<SystemRingData> GetAllRings()
    {                                                     
        // Yields each of a popped body's rings in order and defers the child bodies until all of
        // that body's rings are out. The result is empty when CenterBody is null.
        Stack<SystemBodyData> bodiesToCheck = new Stack<SystemBodyData>(); 
                                                   
        if(CenterBody != null)                             
        {                                               
            bodiesToCheck.Push(CenterBody);            
        }
                                                      
        while(bodiesToCheck.Count > 0)                 
        {
            foreach(var ring in bodiesToCheck.Pop().rings)          
            {
                yield return ring; 

                foreach(var child in ring.Bodies)
                {
                    bodiesToCheck.Push(child);
                }
            }                                           
        }                                               
    }

    public IEnumerable<SystemBodyData> GetAllBodies()
    {
        // The center body comes first; after that, the last body pushed is visited next.
        Stack<SystemBodyData> bodies = new Stack<SystemBodyData>();

        if(CenterBody != null)
        {
            bodies.Push(CenterBody);
        }

        while(bodies.Count > 0)
        {
            SystemBodyData body = bodies.Pop();
            yield return body;

            foreach(var ring in body.rings)
            {
                foreach(var b in ring.Bodies)
                {
                    bodies.Push(b);
                }
            }
        }
    }

    public static SolarSystemData CreateDefault()
    {
        // If the picked asset is not a TextAsset, the cast yields null, and the check below
        // throws.
        var textAsset = UnityEngine.Resources.LoadAll("system_templates").Random() as TextAsset;
        if(textAsset == null){ throw new Exception("There should only be json files in the template path"); }

        var model = JSON.ToObject<SolarSystemData>(textAsset.text);
        foreach(var b in model.GetAllBodies())
        {
            // Reading metaInfo first resolves the template's id. It is then replaced by a library
            // entry with the same type and archType.
            b.metaInfo = SystemBodyLibrary.GetBodiesOfArchType(b.metaInfo.type, b.metaInfo.archType).Random();
            // Scale falls in 0 to 0.6.
            b.scale = UnityEngine.Random.value * (SystemBodyData.DEFAULT_SCALE * 1.2f);
        }
        foreach(var r in model.GetAllRings())
        {
            // Roughly half the rings get an ellipseness of up to 0.3. The stored base radius stays
            // the same, so their Radius grows by the ellipse width.
            if(UnityEngine.Random.value > 0.5f)
            {
                r.Ellipseness = UnityEngine.Random.value * 0.3f;
            }

            r.EllipseAngle = UnityEngine.Random.value;
        }
        
        return model;
    }
}
