/*
 * The game's object pool. Spawn hands out an instance of a prefab, taken from that prefab's pool
 * when a recycled one is waiting there, else newly instantiated (a prefab gets its pool on first
 * use, or up front with CreatePool). Recycle puts a spawned instance back, inactive, under the
 * pool's own object, which survives scene loads; an object the pool never spawned is destroyed
 * instead. ObjectPoolExtensions gives the same calls as extension methods on GameObject and on
 * components.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool : MonoBehaviour
{
    private static ObjectPool _instance;

    // prefab -> its recycled instances, waiting to be spawned again
    private Dictionary<GameObject, List<GameObject>> pooledObjects = new Dictionary<GameObject, List<GameObject>>(ReferenceEqualityComparer.Instance);
    // spawned instance -> the prefab it was made from
    private Dictionary<GameObject, GameObject> spawnedObjects = new Dictionary<GameObject, GameObject>(ReferenceEqualityComparer.Instance);
    // instances lying recycled in a pool, so a second Recycle leaves them alone
    private HashSet<GameObject> idleObjects = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);

    /// <summary>
    /// Made on first use, on an object kept across scene loads, which also holds the recycled
    /// instances.
    /// </summary>
    public static ObjectPool instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("ObjectPool");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<ObjectPool>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Gives the prefab a pool holding initialPoolSize inactive instances. A prefab that already
    /// has a pool keeps it.
    /// </summary>
    public static void CreatePool(GameObject prefab, int initialPoolSize)
    {
        if (prefab == null || instance.pooledObjects.ContainsKey(prefab))
        {
            return;
        }
        List<GameObject> list = new List<GameObject>();
        instance.pooledObjects.Add(prefab, list);
        for (int i = 0; i < initialPoolSize; i++)
        {
            GameObject obj = (GameObject)Object.Instantiate(prefab);
            obj.name = prefab.name;
            obj.transform.SetParent(instance.transform, false);
            obj.SetActive(false);
            list.Add(obj);
            instance.idleObjects.Add(obj);
        }
    }

    /// <summary>
    /// With a parent, position and rotation are local to it; without one they are world values.
    /// The instance is returned active.
    /// </summary>
    public static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
    {
        if (prefab == null)
        {
            return null;
        }
        List<GameObject> list;
        if (!instance.pooledObjects.TryGetValue(prefab, out list))
        {
            CreatePool(prefab, 0);
            list = instance.pooledObjects[prefab];
        }
        GameObject obj = null;
        // Instances destroyed while they lay in the pool (with a scene, say) are skipped.
        while (obj == null && list.Count > 0)
        {
            obj = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
            instance.idleObjects.Remove(obj);
        }
        if (obj == null)
        {
            // Made in its place, so its Awake and OnEnable already see where it is.
            obj = parent != null
                ? (GameObject)Object.Instantiate(prefab, parent.TransformPoint(position), parent.rotation * rotation, parent)
                : (GameObject)Object.Instantiate(prefab, position, rotation);
            obj.name = prefab.name;
        }
        Transform trans = obj.transform;
        trans.SetParent(parent, false);
        trans.localPosition = position;
        trans.localRotation = rotation;
        instance.spawnedObjects[obj] = prefab;
        obj.SetActive(true);
        return obj;
    }

    public static GameObject Spawn(GameObject prefab)
    {
        return Spawn(prefab, null, Vector3.zero, Quaternion.identity);
    }

    public static GameObject Spawn(GameObject prefab, Transform parent)
    {
        return Spawn(prefab, parent, Vector3.zero, Quaternion.identity);
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position)
    {
        return Spawn(prefab, null, position, Quaternion.identity);
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return Spawn(prefab, null, position, rotation);
    }

    /// <summary>
    /// A spawned instance goes back to its prefab's pool, inactive; one already lying there is left
    /// alone; any other object is destroyed.
    /// </summary>
    public static void Recycle(GameObject obj)
    {
        if (obj == null || instance.idleObjects.Contains(obj))
        {
            return;
        }
        GameObject prefab;
        if (instance.spawnedObjects.TryGetValue(obj, out prefab))
        {
            instance.spawnedObjects.Remove(obj);
            List<GameObject> list;
            if (prefab != null && instance.pooledObjects.TryGetValue(prefab, out list))
            {
                obj.SetActive(false);
                obj.transform.SetParent(instance.transform, false);
                list.Add(obj);
                instance.idleObjects.Add(obj);
                return;
            }
        }
        Object.Destroy(obj);
    }
}

public static class ObjectPoolExtensions
{
    public static GameObject Spawn(this GameObject prefab)
    {
        return ObjectPool.Spawn(prefab);
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent)
    {
        return ObjectPool.Spawn(prefab, parent);
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position)
    {
        return ObjectPool.Spawn(prefab, position);
    }

    public static GameObject Spawn(this GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return ObjectPool.Spawn(prefab, position, rotation);
    }

    /// <summary>
    /// Spawns the component's object and returns the same component on the new instance.
    /// </summary>
    public static T Spawn<T>(this T prefab, Vector3 position) where T : Component
    {
        GameObject obj = ObjectPool.Spawn(prefab.gameObject, position);
        return obj.GetComponent<T>();
    }

    public static T Spawn<T>(this T prefab, Transform parent) where T : Component
    {
        GameObject obj = ObjectPool.Spawn(prefab.gameObject, parent);
        return obj.GetComponent<T>();
    }

    public static void Recycle(this GameObject obj)
    {
        ObjectPool.Recycle(obj);
    }

    public static void Recycle<T>(this T obj) where T : Component
    {
        ObjectPool.Recycle(obj.gameObject);
    }
}
