using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Recycles copies of prefabs: Spawn reuses a recycled copy of the prefab or instantiates one, and
/// Recycle puts a copy back.
/// </summary>
public static class Pool {
	private static readonly Dictionary<GameObject, List<GameObject>> free = new Dictionary<GameObject, List<GameObject>>();
	private static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

	public static GameObject Spawn(this GameObject prefab) {
		return prefab.Spawn(prefab.transform.position);
	}

	/// <summary>
	/// The copy stands at position, with no parent, and is active.
	/// </summary>
	public static GameObject Spawn(this GameObject prefab, Vector3 position) {
		if (!free.ContainsKey(prefab)) {
			free[prefab] = new List<GameObject>();
		}

		GameObject obj;
		if (free[prefab].Count > 0) {
			obj = free[prefab][0];
			free[prefab].RemoveAt(0);
		}
		else {
			obj = Object.Instantiate(prefab);
			prefabOf[obj] = prefab;
		}

		obj.transform.position = position;
		obj.SetActive(true);
		return obj;
	}

	/// <summary>
	/// Deactivates the object and takes it off its parent, so the slot or holder it sat in is empty.
	/// </summary>
	public static void Recycle(this GameObject obj) {
		obj.SetActive(false);
		obj.transform.SetParent(null);
		free[prefabOf[obj]].Add(obj);
	}
}
