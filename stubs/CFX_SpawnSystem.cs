// Plain stand-in for the Cartoon FX spawn system (a pool of effect objects): GetNextObject hands out
// an inactive copy of the prefab made earlier, or makes a new copy with Object.Instantiate.
using System.Collections.Generic;
using UnityEngine;

public class CFX_SpawnSystem
{
	static Dictionary<GameObject, List<GameObject>> m_copies = new Dictionary<GameObject, List<GameObject>>();

	public static GameObject GetNextObject(GameObject prefab, bool activate)
	{
		List<GameObject> copies;
		if (!m_copies.TryGetValue(prefab, out copies))
		{
			copies = new List<GameObject>();
			m_copies[prefab] = copies;
		}
		// Copies destroyed with their scene are dropped.
		copies.RemoveAll(delegate(GameObject go) { return go == null; });

		GameObject copy = copies.Find(delegate(GameObject go) { return !go.active; });
		if (copy == null)
		{
			copy = (GameObject)Object.Instantiate(prefab);
			copies.Add(copy);
		}
		copy.SetActiveRecursively(activate);
		return copy;
	}
}
