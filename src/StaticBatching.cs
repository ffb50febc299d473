/*
 * On Awake, combines meshes under this object for static batching, skipping renderers whose
 * object's layer is in ExcludedLayers.
 */
using UnityEngine;
using System.Collections.Generic;

using Object = UnityEngine.Object;

public class StaticBatching : MonoBehaviour
{
	public LayerMask ExcludedLayers;

	public void Awake()
    {
		// An empty mask combines everything under this object in a single call.
		if(ExcludedLayers == 0)
		{
            StaticBatchingUtility.Combine(gameObject);
		}
		else
		{
			CombineStaticMeshes();
		}
	}

	private void CombineStaticMeshes()
	{
		Component[] renderers = GetComponentsInChildren(typeof(MeshRenderer));
		int excludedLayersValue = ExcludedLayers.value;

		List<GameObject> combineGameObjects = new List<GameObject>(renderers.Length);
        
		foreach(Component r in renderers)
		{
			GameObject g = r.gameObject;

			// Layer 8 becomes bit 256, and any overlap with the mask excludes that object.
			int gLayer = (1 << g.layer);
			if((gLayer & excludedLayersValue) != 0)
				continue;

			combineGameObjects.Add(g);
		}

		StaticBatchingUtility.Combine(combineGameObjects.ToArray(), gameObject);
	}

}
