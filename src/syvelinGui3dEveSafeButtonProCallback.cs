/// <summary>
/// Syvelin gui 3d safe button pro controller event.
/// </summary>
public delegate void syvelinGui3dEveSafeButtonProControllerEvent(syvelinIGui3dEveSafeButtonProController sender);
