/// <summary>
/// Syvelin gui 3d IP camera pro controller event.
/// </summary>
public delegate void syvelinGui3dEveIPCameraProControllerEvent(syvelinIGui3dEveIPCameraProController sender);
