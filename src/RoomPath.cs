/*
 * Target position, tint, scale and draw depth for one carousel slot.
 */
using UnityEngine;

public class RoomPath
{
    public int index;
    public Vector3 endPoint;
    public Color32 color;
    public Vector3 size;
    public int depth;
}
