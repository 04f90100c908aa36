/*
 * Small helpers of the hall screens: emptying a list's parent before it is filled again, and the
 * screens' log line.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZentezaTools
{
    /// <summary>Destroys every child of parent; they leave it at once, so it can be filled again now.</summary>
    public static void ClearChildren(Transform parent)
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in parent)
        {
            children.Add(child);
        }
        foreach (Transform child in children)
        {
            child.parent = null;
            Object.Destroy(child.gameObject);
        }
    }

    public static void Log(string message)
    {
        Altelix.Debuger.Debuger.Log(message);
    }
}
