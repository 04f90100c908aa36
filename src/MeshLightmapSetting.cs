/*
 * Copies a renderer's lightmap index and scale-offset into serialized fields with SaveSettings.
 * Start then writes them back to the same Renderer through LoadSettings.
 */
using UnityEngine;

public class MeshLightmapSetting : MonoBehaviour
{
	[HideInInspector]
	public int lightmapIndex;
	[HideInInspector]
	public Vector4 lightmapScaleOffset;

	public void SaveSettings()
	{
		Renderer renderer = GetComponent<Renderer>();

		lightmapIndex = renderer.lightmapIndex;
		lightmapScaleOffset = renderer.lightmapScaleOffset;
	}

	public void LoadSettings()
	{
		Renderer renderer = GetComponent<Renderer>();

		renderer.lightmapIndex = lightmapIndex;
		renderer.lightmapScaleOffset = lightmapScaleOffset;
	}

	void Start()
	{
		LoadSettings();
	}
}
