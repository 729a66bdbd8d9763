/*
 * Instantiates a new copy of the named Resources prefab on every call.
 */
using UnityEngine;

public static class PoolManager
{
	public static GameObject make(string name)
	{
		return (GameObject)Object.Instantiate(Resources.Load(name, typeof(GameObject)));
	}
}
