/*
 * Adds Renderer.IsVisibleFrom, which tests the renderer's world bounding box against the camera's
 * frustum planes.
 */
using UnityEngine;

public static class RendererExtensions {
    public static bool IsVisibleFrom(this Renderer renderer, Camera camera) {
        Plane[] frustumPlanes = GeometryUtility.CalculateFrustumPlanes(camera);
        return GeometryUtility.TestPlanesAABB(frustumPlanes, renderer.bounds);
    } 
}
