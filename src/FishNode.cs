/*
 * A slot on a fish path or fish array that names the fish it takes: FishPathManager puts a fish
 * of kind fishId under it (a slot without a FishNode takes the fish the caller asks for).
 */
using UnityEngine;

public class FishNode : MonoBehaviour
{
    public int fishId;
}
