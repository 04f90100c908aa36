/*
 * Places one-shot effects (nets, explosions, hit flashes, boss effects). SpwanEffect takes the
 * effect from the object pool, so it goes back there when it recycles itself (Effect_waitRecycle)
 * or its caller recycles it; InstantiateEffect makes a copy outside the pool, where the prefab
 * stands.
 */
using UnityEngine;

public static class EffectMananger
{
    /// <summary>
    /// At a world position, turned as the prefab is.
    /// </summary>
    public static GameObject SpwanEffect(GameObject prefab, Vector3 position)
    {
        if (prefab == null)
        {
            return null;
        }
        return ObjectPool.Spawn(prefab, position, prefab.transform.rotation);
    }

    public static GameObject SpwanEffect(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return ObjectPool.Spawn(prefab, position, rotation);
    }

    /// <summary>
    /// As a child of parent, at its origin; the caller sets the local placement it needs.
    /// </summary>
    public static GameObject SpwanEffect(GameObject prefab, Transform parent)
    {
        return ObjectPool.Spawn(prefab, parent);
    }

    public static GameObject InstantiateEffect(GameObject prefab)
    {
        if (prefab == null)
        {
            return null;
        }
        GameObject effect = (GameObject)Object.Instantiate(prefab, prefab.transform.position, prefab.transform.rotation);
        effect.SetActive(true);
        return effect;
    }
}
