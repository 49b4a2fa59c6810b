/*
 * Declares a camera contract with a background image, manipulator callbacks, the Unity Camera, an
 * aspect ratio and a gesture animation flag. It also has world view min, max and delta, and
 * Update.
 */
using UnityEngine;

public interface syvelinIGui3dPerspectiveCameraProController
{
    syvelinIGui3dImageProController background { get; }
    syvelinPerspectiveCameraManipulatorCallbacks manipulatorCallbacks { get; }
    Camera camera { get; }
    //---
    float aspectRatio { get; }
    bool animateGesture { get; set; }
    //---
    Vector3 worldViewMin { get; }
    Vector3 worldViewMax { get; }
    Vector3 worldViewDelta { get; }
    //---
    void Update();
}
