// Stand-in for PathologicalGames.SpawnPoolsDict (Path-o-logical PoolManager plug-in, not available here): pools by
// name; a destroyed pool (its GameObject gone, e.g. with its scene) counts as absent.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> _pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string key]
		{
			get
			{
				if (!ContainsKey(key))
					throw new KeyNotFoundException(string.Format("A Pool with the name '{0}' not found.", key));
				return _pools[key];
			}
		}

		public bool ContainsKey(string poolName)
		{
			SpawnPool pool;
			if (!_pools.TryGetValue(poolName, out pool)) return false;
			if (pool == null) { _pools.Remove(poolName); return false; }
			return true;
		}

		// Creates a GameObject "<poolName>Pool" holding a new SpawnPool, registered under poolName.
		public SpawnPool Create(string poolName)
		{
			GameObject owner = new GameObject(poolName + "Pool");
			SpawnPool pool = owner.AddComponent<SpawnPool>();
			pool.poolName = poolName;
			Add(pool);
			return pool;
		}

		internal void Add(SpawnPool pool)
		{
			if (ContainsKey(pool.poolName) && _pools[pool.poolName] != pool)
			{
				Debug.LogError(string.Format("A pool with the name '{0}' already exists.", pool.poolName));
				return;
			}
			_pools[pool.poolName] = pool;
		}

		internal void Remove(SpawnPool pool)
		{
			SpawnPool cur;
			if (pool.poolName != null && _pools.TryGetValue(pool.poolName, out cur) && ReferenceEquals(cur, pool))
				_pools.Remove(pool.poolName);
		}
	}
}
