/*
 * Declares a camera contract with a background image, the Unity Camera, world view min, max and
 * delta, a pixel size and Update.
 */
using UnityEngine;

public interface syvelinIGui3dOrthogonalCameraProController
{
    syvelinIGui3dImageProController background { get; }
    Camera camera { get; }
    //---
    Vector3 worldViewMin { get; }
    Vector3 worldViewMax { get; }
    Vector3 worldViewDelta { get; }
    Vector2 pixelSize { get; }
    //---
    void Update();
}
