/*
 * One track of a Cutscene: from startTime, for duration seconds, it carries its object (a path's
 * fish node) along the points of path, given in the parent's space, at an even pace along their
 * length, turned to face the way it goes. Before its span it stands at the first point, after it
 * at the last.
 */
using UnityEngine;

public class CutsceneAction : MonoBehaviour
{
    public float startTime;
    public float duration;
    public Vector3[] path;

    /// <summary>
    /// Places the object where the path puts it at this timeline time.
    /// </summary>
    public void Sample(float time)
    {
        if (path == null || path.Length == 0)
        {
            return;
        }
        if (path.Length == 1)
        {
            transform.localPosition = path[0];
            return;
        }
        float t = duration > 0f ? Mathf.Clamp01((time - startTime) / duration) : 1f;

        float length = 0f;
        for (int i = 1; i < path.Length; i++)
        {
            length += Vector3.Distance(path[i - 1], path[i]);
        }
        float along = t * length;
        for (int i = 1; i < path.Length; i++)
        {
            Vector3 from = path[i - 1];
            Vector3 to = path[i];
            float segment = Vector3.Distance(from, to);
            if (along <= segment || i == path.Length - 1)
            {
                float k = segment > 0f ? Mathf.Clamp01(along / segment) : 1f;
                transform.localPosition = Vector3.Lerp(from, to, k);
                if (segment > 0f)
                {
                    transform.localRotation = Quaternion.LookRotation(to - from);
                }
                return;
            }
            along -= segment;
        }
    }
}
