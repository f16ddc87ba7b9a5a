// Stand-in for PathologicalGames.PrefabPool (Path-o-logical PoolManager plug-in, not available here): the instances
// of one prefab in a SpawnPool, spawned and despawned; limitInstances caps their number at limitAmount.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public class PrefabPool
	{
		public Transform prefab;
		public int preloadAmount = 1;
		public bool limitInstances = false;
		public int limitAmount = 100;

		internal SpawnPool spawnPool;
		internal readonly List<Transform> spawned = new List<Transform>();
		internal readonly List<Transform> despawned = new List<Transform>();
		int _count;

		public PrefabPool(Transform prefab)
		{
			this.prefab = prefab;
		}

		internal int totalCount
		{
			get
			{
				spawned.RemoveAll(t => t == null);
				despawned.RemoveAll(t => t == null);
				return spawned.Count + despawned.Count;
			}
		}

		// Reuses a despawned instance or makes a new one; null when the limit is reached.
		internal Transform SpawnInstance(Vector3 pos, Quaternion rot)
		{
			int total = totalCount;
			Transform inst;
			if (despawned.Count > 0)
			{
				inst = despawned[0];
				despawned.RemoveAt(0);
				spawned.Add(inst);
				inst.position = pos;
				inst.rotation = rot;
				inst.gameObject.SetActive(true);
				return inst;
			}
			// Past limitAmount this stub always gives null, whereas PoolManager's PrefabPool has a
			// limitFIFO option that reuses its oldest spawned instance instead.
			if (limitInstances && total >= limitAmount) return null;
			inst = SpawnNew(pos, rot);
			spawned.Add(inst);
			return inst;
		}

		internal Transform SpawnNew(Vector3 pos, Quaternion rot)
		{
			Object clone = Object.Instantiate(prefab, pos, rot);
			Transform inst = clone as Transform;
			if (inst == null && clone is GameObject) inst = ((GameObject)clone).transform;
			_count++;
			inst.name = prefab.name + _count.ToString("000");
			inst.parent = spawnPool.transform;
			return inst;
		}

		internal bool DespawnInstance(Transform inst)
		{
			if (!spawned.Remove(inst)) return false;
			despawned.Add(inst);
			inst.gameObject.SendMessage("OnDespawned", null, SendMessageOptions.DontRequireReceiver);
			inst.gameObject.SetActive(false);
			return true;
		}

		internal void Preload()
		{
			while (totalCount < preloadAmount && !(limitInstances && totalCount >= limitAmount))
			{
				Transform inst = SpawnNew(prefab.position, prefab.rotation);
				inst.gameObject.SetActive(false);
				despawned.Add(inst);
			}
		}
	}
}
