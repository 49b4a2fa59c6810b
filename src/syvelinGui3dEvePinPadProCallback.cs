/// <summary>
/// Syvelin gui 3d pad pro callback.
/// </summary>
public delegate void syvelinGui3dEvePinPadProEvent(syvelinIGui3dEvePinPadProController sender);
