using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Object pool keyed per prefab. Spawn reuses a despawned copy of the prefab, or makes a new one;
/// Despawn deactivates a copy and keeps it for the next Spawn of the same prefab.
/// </summary>
public class PoolManager
{
	// Keyed by GetInstanceID: free copies per prefab, the prefab of each copy, and the copies now
	// in a pool.
	private static Dictionary<int, Stack<GameObject>> m_pools = new Dictionary<int, Stack<GameObject>>();
	private static Dictionary<int, int> m_prefabOf = new Dictionary<int, int>();
	private static HashSet<int> m_despawned = new HashSet<int>();

	/// <summary>
	/// A reused copy is reactivated and gets AwakeEx then StartEx, so its pieces reset; a new copy
	/// wakes as any new object does.
	/// </summary>
	public static GameObject Spawn(GameObject prefab)
	{
		Stack<GameObject> pool;
		if (m_pools.TryGetValue(prefab.GetInstanceID(), out pool))
		{
			while (pool.Count > 0)
			{
				GameObject go = pool.Pop();
				m_despawned.Remove(go.GetInstanceID());

				// Copies destroyed meanwhile (a scene load) are dropped.
				if (go == null)
				{
					m_prefabOf.Remove(go.GetInstanceID());
					continue;
				}

				go.SetActiveRecursively(true);
				go.BroadcastMessage("AwakeEx", SendMessageOptions.DontRequireReceiver);
				go.BroadcastMessage("StartEx", SendMessageOptions.DontRequireReceiver);
				return go;
			}
		}

		GameObject copy = (GameObject)Object.Instantiate(prefab);
		m_prefabOf[copy.GetInstanceID()] = prefab.GetInstanceID();
		return copy;
	}

	/// <summary>
	/// Takes the object's actors out of GlobalActorList, deactivates it and keeps it for reuse.
	/// Despawning twice does nothing more; an object Spawn did not make is destroyed.
	/// </summary>
	public static void Despawn(GameObject go)
	{
		if (go == null)
			return;

		int id = go.GetInstanceID();
		if (m_despawned.Contains(id))
			return;

		foreach (Actor actor in go.GetComponentsInChildren<Actor>())
		{
			GlobalActorList.RemoveObject(actor.transform);
		}

		int prefabId;
		if (!m_prefabOf.TryGetValue(id, out prefabId))
		{
			Object.Destroy(go);
			return;
		}

		go.SetActiveRecursively(false);

		Stack<GameObject> pool;
		if (!m_pools.TryGetValue(prefabId, out pool))
		{
			pool = new Stack<GameObject>();
			m_pools.Add(prefabId, pool);
		}
		pool.Push(go);
		m_despawned.Add(id);
	}
}
