/*
 * Tests whether a renderer's world bounding box intersects the camera frustum; partial overlap
 * counts, and occlusion is ignored.
 */
using UnityEngine;

using Altelix.Debuger;

public static class RendererExtensions {
	
    /// <summary>
    /// 该相机是否能看到可视区域
    /// </summary>
	public static bool IsVisibleFrom(this Renderer renderer, Camera camera) {
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera); 
		return GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
	}
}
