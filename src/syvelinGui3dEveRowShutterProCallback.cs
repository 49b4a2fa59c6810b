/// <summary>
/// Syvelin gui 3d row pro callback.
/// </summary>
public delegate void syvelinGui3dEveRowShutterProEvent(syvelinIGui3dEveRowShutterProController sender);
