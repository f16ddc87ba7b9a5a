// Stand-in for PathologicalGames.SpawnPool (Path-o-logical PoolManager plug-in, not available here): a component
// whose GameObject parents pooled instances. Spawn reuses a despawned instance of the prefab or instantiates one,
// activates it and sends "OnSpawned"; Despawn sends "OnDespawned" and deactivates it. A pool placed in a scene
// registers itself under poolName (default: its GameObject's name without "Pool").
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPool : MonoBehaviour
	{
		public string poolName = "";
		public bool dontDestroyOnLoad = false;

		readonly List<PrefabPool> _prefabPools = new List<PrefabPool>();

		void Awake()
		{
			if (dontDestroyOnLoad) DontDestroyOnLoad(gameObject);
			if (string.IsNullOrEmpty(poolName))
				poolName = gameObject.name.Replace("Pool", "").Replace("(Clone)", "");
			PoolManager.Pools.Add(this);
		}

		void OnDestroy()
		{
			PoolManager.Pools.Remove(this);
		}

		public void CreatePrefabPool(PrefabPool prefabPool)
		{
			if (GetPrefabPool(prefabPool.prefab) != null)
			{
				Debug.LogWarning(string.Format("SpawnPool {0}: prefab '{1}' already has a PrefabPool", poolName, prefabPool.prefab.name));
				return;
			}
			prefabPool.spawnPool = this;
			_prefabPools.Add(prefabPool);
			prefabPool.Preload();
		}

		public Transform Spawn(Transform prefab)
		{
			return Spawn(prefab, Vector3.zero, Quaternion.identity);
		}

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			PrefabPool prefabPool = GetPrefabPool(prefab);
			if (prefabPool == null)
			{
				prefabPool = new PrefabPool(prefab);
				prefabPool.preloadAmount = 0;
				CreatePrefabPool(prefabPool);
			}
			Transform inst = prefabPool.SpawnInstance(pos, rot);
			if (inst == null) return null;
			if (inst.parent != transform) inst.parent = transform;
			inst.gameObject.SendMessage("OnSpawned", null, SendMessageOptions.DontRequireReceiver);
			return inst;
		}

		public void Despawn(Transform instance)
		{
			foreach (PrefabPool prefabPool in _prefabPools)
				if (prefabPool.DespawnInstance(instance)) return;
			Debug.LogError(string.Format("SpawnPool {0}: can't despawn '{1}', it was not spawned by this pool", poolName,
				instance == null ? "null" : instance.name));
		}

		PrefabPool GetPrefabPool(Transform prefab)
		{
			foreach (PrefabPool prefabPool in _prefabPools)
				if (prefabPool.prefab == prefab) return prefabPool;
			return null;
		}
	}
}
