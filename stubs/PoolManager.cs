// Stand-in for the PoolManager plug-in: pools registered by name; a pool hands back a despawned
// instance of the asked prefab where it has one, else instantiates a new one, and Despawn hides an
// instance for reuse.
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
	public static Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool> ();
}

public class SpawnPool
{
	Dictionary<Transform, Transform> prefabs = new Dictionary<Transform, Transform> ();
	List<Transform> despawned = new List<Transform> ();

	public Transform Spawn (Transform prefab, Vector3 position, Quaternion rotation)
	{
		Transform instance = despawned.Find (t => prefabs [t] == prefab);
		if (instance == null) {
			instance = ((GameObject)Object.Instantiate (prefab.gameObject, position, rotation)).transform;
			prefabs [instance] = prefab;
		} else {
			despawned.Remove (instance);
			instance.position = position;
			instance.gameObject.SetActive (true);
		}
		return instance;
	}

	public void Despawn (Transform instance)
	{
		instance.gameObject.SetActive (false);
		despawned.Add (instance);
	}
}
