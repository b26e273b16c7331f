// Stand-in for PathologicalGames PoolManager (object pooling plug-in): a small working pool with
// the members the scripts use. Instances are named "<prefab>(Clone)" plus a three-digit count per
// prefab, as PoolManager names them.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

		static PoolManager()
		{
			Engine.Resetting += Pools.Clear;
		}
	}

	/// <summary>The registered pools by name.</summary>
	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string key]
		{
			get
			{
				if (pools.TryGetValue(key, out SpawnPool pool) && pool != null)
					return pool;
				throw new KeyNotFoundException("PoolManager: no SpawnPool named '" + key + "'");
			}
		}

		internal void Add(string key, SpawnPool pool) => pools[key] = pool;

		internal void Remove(string key, SpawnPool pool)
		{
			if (pools.TryGetValue(key, out SpawnPool current) && ReferenceEquals(current, pool))
				pools.Remove(key);
		}

		internal void Clear() => pools.Clear();
	}

	/// <summary>Preload options for one prefab of a pool.</summary>
	public class PrefabPool
	{
		public Transform prefab;

		public PrefabPool(Transform prefab)
		{
			this.prefab = prefab;
		}
	}

	public sealed class SpawnPool : MonoBehaviour
	{
		public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();

		string poolName;

		sealed class Entry
		{
			public GameObject prefab;
			public Transform instance;
		}

		readonly List<Entry> entries = new List<Entry>();
		readonly Dictionary<GameObject, int> madePerPrefab = new Dictionary<GameObject, int>();

		void Awake()
		{
			poolName = gameObject.name;
			PoolManager.Pools.Add(poolName, this);
		}

		void OnDestroy()
		{
			if (poolName != null)
				PoolManager.Pools.Remove(poolName, this);
		}

		/// <summary>The live instances that are currently spawned (active).</summary>
		public List<Transform> Spawned
		{
			get
			{
				Prune();
				List<Transform> list = new List<Transform>();
				foreach (Entry e in entries)
					if (e.instance.gameObject.activeSelf)
						list.Add(e.instance);
				return list;
			}
		}

		public Transform Spawn(GameObject prefab)
		{
			return Spawn(prefab.transform);
		}

		public Transform Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
		{
			return Spawn(prefab.transform, pos, rot);
		}

		public Transform Spawn(Transform prefab)
		{
			return Spawn(prefab, prefab.position, prefab.rotation);
		}

		public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot)
		{
			GameObject prefabObject = prefab.gameObject;
			Prune();
			Transform inst = null;
			foreach (Entry e in entries)
			{
				if (ReferenceEquals(e.prefab, prefabObject) && !e.instance.gameObject.activeSelf)
				{
					inst = e.instance;
					break;
				}
			}
			if (inst == null)
				inst = MakeInstance(prefabObject);

			inst.parent = transform;
			inst.position = pos;
			inst.rotation = rot;
			inst.gameObject.SetActive(true);
			return inst;
		}

		Transform MakeInstance(GameObject prefab)
		{
			// The clone is made inactive when the prefab can be switched off without waking or
			// disabling anything, so it is placed before its Awake/OnEnable run, as in Unity.
			bool parkPrefab = prefab.activeSelf && !prefab.activeInHierarchy;
			if (parkPrefab)
				prefab.SetActive(false);
			GameObject clone;
			try
			{
				clone = Object.Instantiate(prefab);
			}
			finally
			{
				if (parkPrefab)
					prefab.SetActive(true);
			}
			madePerPrefab.TryGetValue(prefab, out int made);
			made++;
			madePerPrefab[prefab] = made;
			clone.name = prefab.name + "(Clone)" + made.ToString("000");
			entries.Add(new Entry { prefab = prefab, instance = clone.transform });
			return clone.transform;
		}

		public void Despawn(Transform instance)
		{
			if (instance == null)
				return;
			Entry entry = Find(instance);
			if (entry == null)
			{
				Debug.Log("PoolManager: " + instance.name + " is not an instance of SpawnPool " + poolName + "; not despawned");
				return;
			}
			instance.gameObject.SetActive(false);
			instance.parent = transform;
		}

		public void DespawnAll()
		{
			foreach (Transform inst in Spawned)
				Despawn(inst);
		}

		Entry Find(Transform instance)
		{
			foreach (Entry e in entries)
				if (ReferenceEquals(e.instance, instance))
					return e;
			return null;
		}

		// Instances destroyed by a script leave the pool.
		void Prune()
		{
			entries.RemoveAll(e => e.instance == null);
		}
	}
}
