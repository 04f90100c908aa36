/*
 * Extension helpers for walking GameObject hierarchies, getting or adding a component, and
 * converting a camera viewport x to world space.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public static class UnityUtil
{
    /// <summary>
    /// Tests the object itself first, then searches children depth-first in transform order,
    /// returning the first match or null.
    /// </summary>
    public static GameObject FindChild(this GameObject gameObject, Func<GameObject,bool> callback)
    {
        if(callback(gameObject))
        {
            return gameObject;
        }

        GameObject _child = null;

        foreach (Transform child in gameObject.transform)
        {
            _child = FindChild(child.gameObject, callback);
            if(_child != null)
            {
                return _child;
            }
        }
        return _child;
    }

    /// <summary>
    /// Includes the starting object and appends to the caller's list without clearing it.
    /// </summary>
    public static void FindChildren(this GameObject gameObject,ref List<GameObject> goList, Func<GameObject, bool> predicate)
    {
        if (predicate(gameObject))
            goList.Add(gameObject);
        foreach (Transform child in gameObject.transform)
        {
            FindChildren(child.gameObject,ref goList,predicate);
        }        
    }

    public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();

        if (component != null)
            return component;
        return gameObject.AddComponent<T>();
    }


    /// <summary>
    /// Skips the starting object; each parent is visited before its own children.
    /// </summary>
    public static void ProcessChildren(this GameObject gameObject,Action<GameObject> callback)
    {
        foreach (Transform child in gameObject.transform)
        {
            GameObject _child = child.gameObject;
            callback(_child);
            ProcessChildren(_child, callback);
        }
    }


    /// <summary>
    /// Finds the viewport depth of a point at the camera's x and y with world z posZ, maps the
    /// viewport point back to the world at that depth, and returns only its x.
    /// </summary>
    public static float ViewportPointToWorld(this Camera camera,float viewportX,float viewportY,float posZ)
    {
        Vector3 cameraPos = camera.transform.position;
        Vector3 viewportPoint = camera.WorldToViewportPoint(new Vector3(cameraPos.x, cameraPos.y, posZ));
        return camera.ViewportToWorldPoint(new Vector3(viewportX, viewportY, viewportPoint.z)).x;
    }

}
