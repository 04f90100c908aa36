/*
 * Holds arrays of far and near lightmap textures as an asset.
 */
using UnityEngine;

public class LightMapAsset : ScriptableObject
{
	public Texture2D[] lightmapFar;
	public Texture2D[] lightmapNear;
}
