/*
 * Builds GameObjects with SystemBody components for a SolarSystemData tree and keeps them editable
 * afterwards. SpawnSolarSystem first walks the tree with AssignOwners to set each ring's Owner and
 * each body's parentRing. Instantiate then creates bodies depth-first, parent before children, so
 * each body can find its orbit parent in instanceLookup. All body objects sit directly under the
 * one root object, whatever their orbit nesting. AddBody, ReplaceBody and DeleteBody edit both the
 * GameObjects and the handle's arrays, and they need a spawned system.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SolarSystemSpawner : MonoBehaviour
{
	Dictionary<SystemBodyData, SystemBody> instanceLookup;

	/// <summary>
	/// Counts bodies in the data tree, not spawned components.
	/// </summary>
	public int TotalBodyCount { get { return SolarSystemInstance == null ? 0 : SolarSystemInstance.data.GetAllBodies().Count(); } }
	public SolarSystemHandle SolarSystemInstance { get; private set; }
	public event System.Action<SolarSystemData, string> SolarSystemSpawned = (a, b) => { };

	public void SpawnSolarSystem(SolarSystemData systemData, string ownerID = "")
	{
		if (SolarSystemInstance != null)
		{
			// Only one system exists at a time; spawning replaces the previous one.
			DestroySolarSystem();
		}

		instanceLookup = new Dictionary<SystemBodyData, SystemBody>();
		GameObject solarSystemObject = new GameObject("SolarSystem");

		if (systemData.CenterBody != null)
		{
			AssignOwners(systemData.CenterBody);
			// With no center body, the handle ends up with no bodies.
			Instantiate(solarSystemObject.transform, systemData.CenterBody);
		}
		
		// SolarSystemInstance is null while the tree is built, so InstantiateGraphic does not add
		// bodies to a handle; the handle takes all of them from the lookup here instead.
		SolarSystemInstance = new SolarSystemHandle(solarSystemObject, systemData, instanceLookup.Values);
		SolarSystemSpawned(systemData, ownerID);		
	}

	public void DestroySolarSystem()
	{
		if (SolarSystemInstance != null)
		{
			Destroy(SolarSystemInstance.solarSystemObject);
			SolarSystemInstance = null;
		}
	}

	public void HideSolarSystem()
	{
		if (SolarSystemInstance != null && SolarSystemInstance.solarSystemObject != null)
		{
			SolarSystemInstance.solarSystemObject.SetActive(false);
		}
	}

	public void EnableSolarSystem()
	{
		if (SolarSystemInstance == null)
		{
			// Unlike HideSolarSystem, which quietly does nothing, this throws when no system is
			// present.
			throw new Exception("Cant show solarsystem: There is no solarsystem present");	
		}

		SolarSystemInstance.solarSystemObject.SetActive(true);
	}

	private void AssignOwners(SystemBodyData data)
	{
		foreach (var ring in data.rings)
		{
			ring.Owner = data;

			foreach(var body in ring.Bodies)
			{
				body.parentRing = ring;
				AssignOwners(body);
			}
		}
	}

	private SystemBody Instantiate(Transform parent, SystemBodyData data)
	{
		SystemBody body = InstantiateGraphic(parent, data);
		foreach (var ring in data.rings)
		{
			foreach (var childData in ring.Bodies)
			{
				// Children go under the same root transform as their parent, not under the parent
				// body.
				Instantiate(parent, childData);
			}
		}
		return body;
	}

	private SystemBody InstantiateGraphic(Transform parent, SystemBodyData data)
	{
		GameObject sysObj = new GameObject(data.metaInfo.id);
		sysObj.transform.parent = parent;

		SystemBody body = sysObj.AddComponent<SystemBody>();

		GameObject graphicsObj = new GameObject(data.metaInfo.id);
		graphicsObj.transform.parent = sysObj.transform;
		graphicsObj.transform.Reset();

		for (int i = 0; i < data.metaInfo.graphics.Length; i++)
		{
			GameObject gfxObject = Instantiate(data.metaInfo.graphics[i]) as GameObject;
			gfxObject.transform.parent = graphicsObj.transform;
			gfxObject.transform.Reset();

			// Only the first graphic of a comet gets the line renderer bound to this body.
			if (data.metaInfo.archType == SystemBodyLibrary.ArchType.Comet && i == 0)
			{
				CurveLineRenderer line = gfxObject.AddComponent<CurveLineRenderer>();
				line.Init(body);
			}
		}

		// A customizer that comes with the graphics is kept as it is; only a newly added one is
		// initialized with the design values.
		CBCustomizer customizer = graphicsObj.GetComponentInChildren<CBCustomizer>();
		if (customizer == null)
		{
			customizer = graphicsObj.AddComponent<CBCustomizer>();
			customizer.Init(data.DesignValues);
		}
		
		// Registered before Initialize, because a child's Initialize looks up its parent ring's
		// Owner here; depth-first order guarantees the parent is already present.
		instanceLookup[data] = body;
		body.Initialize(data, graphicsObj.transform, data.parentRing != null ? instanceLookup[data.parentRing.Owner] : null);

		foreach (var ring in data.rings)
		{
			ring.Owner = data;
			// After spawning, for example when ReplaceBody rebuilds a body, existing bodies
			// orbiting this one are found in the handle and repointed to the new component.
			if (SolarSystemInstance != null)
			{
				foreach (var subBody in ring.Bodies)
				{
					// Children added with this body come after it and find it as they are made.
					SystemBody systemBody = SolarSystemInstance.bodies.Where(b => b.data == subBody).FirstOrDefault();
					if (systemBody != null) systemBody.orbitParent = body;
				}
			}
		}

		if (SolarSystemInstance != null) SolarSystemInstance.AddBody(body);

		// Asteroid bodies hand themselves to the AsteroidFieldGenerator found among their
		// graphics.
		if (data.metaInfo.archType == SystemBodyLibrary.ArchType.Asteroid)
		{
			AsteroidFieldGenerator generator = body.GetComponentInChildren<AsteroidFieldGenerator>();
			generator.Init(body);
		}

		return body;
	}

	public SystemBody GetInstance(SystemBodyData data)
	{
		if (!instanceLookup.ContainsKey(data))
		{
			return null;
		}
		return instanceLookup[data];
	}

	/// <summary>
	/// InstantiateGraphic hands the new body and its moons to the handle.
	/// </summary>
	public void AddBody(SystemBodyData body)
	{
		// The body's parentRing must already be set, since InstantiateGraphic looks up the ring's
		// Owner in instanceLookup.
		Instantiate(SolarSystemInstance.solarSystemObject.transform, body);
	}

	public void ReplaceBody(SystemBodyData origBody, SystemBodyLibrary.Info newBodyInfo)
	{
		// First throws if no spawned body holds this data.
		SystemBody origSystemBody = SolarSystemInstance.bodies.Where(b => b.data == origBody).First();

		SolarSystemInstance.DeleteBody(origSystemBody);
		// Destroy is deferred until the end of the frame, while the handle forgets the body at
		// once.
		Destroy(instanceLookup[origBody].gameObject);

		// The same data object is kept, so the new component reuses the same lookup key, parent
		// ring and orbit progress.
		origBody.metaInfo = newBodyInfo;
		InstantiateGraphic(SolarSystemInstance.solarSystemObject.transform, origBody);
	}

	public void ReplaceBody(SystemBodyData origBody, SystemBodyData newBody)
	{
		SystemBody origSystemBody = SolarSystemInstance.bodies.Where(b => b.data == origBody).First();

		SolarSystemInstance.DeleteBody(origSystemBody);
		Destroy(instanceLookup[origBody].gameObject);

		origBody.metaInfo = newBody.metaInfo;
		origBody.DesignValues = newBody.DesignValues;

		InstantiateGraphic(SolarSystemInstance.solarSystemObject.transform, origBody);
	}

	public void DeleteBody(SystemBodyData body)
	{
		// A body without a parent ring, such as the center body, is never deleted.
		if (body.parentRing == null)
		{
			return;
		}

		SystemBody origSystemBody = SolarSystemInstance.bodies.Where(b => b.data == body).First();

		// DestroyImmediate removes the object at once, unlike the deferred Destroy used in
		// ReplaceBody.
		DestroyImmediate(origSystemBody.gameObject);
		SolarSystemInstance.DeleteBody(origSystemBody);
	}
}
