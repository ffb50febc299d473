using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses despawned copies of a prefab instead of making new ones.
/// </summary>
public static class PoolManager
{
	private static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();
	private static readonly Dictionary<GameObject, GameObject> prefabs = new Dictionary<GameObject, GameObject>();

	public static GameObject Spawn(GameObject prefab)
	{
		List<GameObject> pool;
		if (!pools.TryGetValue(prefab, out pool))
		{
			pool = new List<GameObject>();
			pools[prefab] = pool;
		}
		// Copies destroyed by a scene load are dropped.
		pool.RemoveAll(pooled => !pooled);

		GameObject instance;
		if (pool.Count > 0)
		{
			instance = pool[pool.Count - 1];
			pool.RemoveAt(pool.Count - 1);
		}
		else
		{
			instance = (GameObject)Object.Instantiate(prefab);
			prefabs[instance] = prefab;
		}
		instance.SetActive(true);
		return instance;
	}

	public static void Despawn(GameObject instance)
	{
		instance.SetActive(false);
		pools[prefabs[instance]].Add(instance);
	}
}
