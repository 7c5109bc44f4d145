// Stand-in for Pool Manager (PathologicalGames): PoolManager.Pools, SpawnPoolsDict and SpawnPool, written for this project.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    /// <summary>The scene's pools by name; a SpawnPool adds itself when it wakes and leaves when destroyed.</summary>
    public class SpawnPoolsDict
    {
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                if (!pools.TryGetValue(poolName, out pool))
                {
                    throw new KeyNotFoundException("A SpawnPool with the name '" + poolName + "' is not in PoolManager.Pools");
                }
                return pool;
            }
        }

        public bool ContainsKey(string poolName)
        {
            return pools.ContainsKey(poolName);
        }

        /// <summary>Makes a GameObject named poolName holding a new SpawnPool, which registers under that name as it wakes.</summary>
        public SpawnPool Create(string poolName)
        {
            return new GameObject(poolName).AddComponent<SpawnPool>();
        }

        internal void Add(SpawnPool pool)
        {
            pools[pool.poolName] = pool;
        }

        internal void Remove(SpawnPool pool)
        {
            SpawnPool current;
            if (pools.TryGetValue(pool.poolName, out current) && current == pool)
            {
                pools.Remove(pool.poolName);
            }
        }
    }

    /// <summary>
    /// Instances of prefabs kept for reuse: Spawn takes a despawned instance of the same prefab (or
    /// instantiates one), Despawn deactivates it and puts it back under the pool's object.
    /// </summary>
    public class SpawnPool : MonoBehaviour
    {
        /// <summary>The name in PoolManager.Pools (empty: the GameObject's name).</summary>
        public string poolName = "";

        /// <summary>The prefabs Spawn(name) can make, by name (the host fills it).</summary>
        public Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

        readonly List<Transform> spawned = new List<Transform>();
        readonly Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>>();
        readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
        int instanceCount;

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName))
            {
                poolName = gameObject.name;
            }
            PoolManager.Pools.Add(this);
        }

        void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }

        /// <summary>Spawns the prefab registered under prefabName (unknown names: the Resources asset of that name).</summary>
        public Transform Spawn(string prefabName)
        {
            return Spawn(prefabName, true);
        }

        /// <summary>As Spawn(prefabName), leaving the instance active or inactive as setActive says.</summary>
        public Transform Spawn(string prefabName, bool setActive)
        {
            Transform prefab;
            if (!prefabs.TryGetValue(prefabName, out prefab))
            {
                GameObject asset = Resources.Load<GameObject>(prefabName);
                if (asset == null)
                {
                    Debug.LogError("SpawnPool " + poolName + ": no prefab named " + prefabName);
                    return null;
                }
                prefab = asset.transform;
                prefabs[prefabName] = prefab;
            }
            Transform inst = Take(prefab);
            inst.SetParent(transform, false);
            inst.position = Vector3.zero;
            inst.rotation = Quaternion.identity;
            inst.gameObject.SetActive(setActive);
            spawned.Add(inst);
            return inst;
        }

        Transform Take(Transform prefab)
        {
            List<Transform> free;
            if (despawned.TryGetValue(prefab, out free))
            {
                while (free.Count > 0)
                {
                    Transform inst = free[free.Count - 1];
                    free.RemoveAt(free.Count - 1);
                    if (inst != null)
                    {
                        return inst;
                    }
                }
            }
            instanceCount++;
            Transform made = Object.Instantiate(prefab);
            made.name = prefab.name + instanceCount.ToString("000");
            prefabOf[made] = prefab;
            return made;
        }

        /// <summary>Deactivates a spawned instance and keeps it under the pool for the next Spawn.</summary>
        public void Despawn(Transform instance)
        {
            if (!spawned.Remove(instance))
            {
                Debug.LogError("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " was not spawned by this pool");
                return;
            }
            instance.gameObject.SetActive(false);
            instance.SetParent(transform, false);
            Transform prefab = prefabOf[instance];
            List<Transform> free;
            if (!despawned.TryGetValue(prefab, out free))
            {
                free = new List<Transform>();
                despawned[prefab] = free;
            }
            free.Add(instance);
        }

        public bool IsSpawned(Transform instance)
        {
            return spawned.Contains(instance);
        }
    }
}
