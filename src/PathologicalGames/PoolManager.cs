using UnityEngine;

using PathologicalGames;

namespace PathologicalGames
{
	// MARK: PoolManager class
/// <summary>
/// The main workhorse of PoolManager. It will be used in script to store new pools of resources and is the
/// main interface to prespawn and spawn objects. It is a static class, so accessible throughout the program
/// without being a part of the scene hierarchy.
/// </summary>
public static class PoolManager
{
	/// <summary>
	/// Single global registry of pools, looked up by name as in Pools[name].
	/// </summary>
	public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

}	// END class PoolManager



// MARK: InstanceHandler class
/// <summary>
/// OPTIONAL global control for instantiating/destroying prefab instances. The PoolManager is big and manages
/// a lot. It's nice to have all the logic and handle related to instantiating and destroying objects
/// centralized so the use of non Poolng systems will be able to make use of this system.
/// </summary>
public static class InstanceHandler
{
	// MARK: Instantiate Hooks
	public delegate GameObject InstantiateDelegate(GameObject prefab, Vector3 pos, Quaternion rot);
	/// <summary>
	/// When set, replaces Object.Instantiate for every pooled instance; with several subscribers
	/// only the last one's return value is used.
	/// </summary>
	public static InstantiateDelegate InstantiateDelegates;

	public delegate void DestroyDelegate(GameObject instance);
	/// <summary>
	/// When set, replaces Object.Destroy; every subscriber runs.
	/// </summary>
	public static DestroyDelegate DestroyDelegates;

	
	// MARK: Instantiate methods
	internal static GameObject InstantiatePrefab(GameObject prefab, Vector3 pos, Quaternion rot)
	{
		// Checked on every call, so hooks can be attached or removed at runtime.
		if (InstantiateDelegates != null)
			return InstantiateDelegates(prefab, pos, rot);
		else
			return Object.Instantiate(prefab, pos, rot) as GameObject;
	}
	
	
	// MARK: Destroy methods
	internal static void DestroyInstance(GameObject instance)
	{
		if (DestroyDelegates != null)
			DestroyDelegates(instance);
		else
			Object.Destroy(instance);
	}

}	// END InstanceHandler

}   // end namespace
