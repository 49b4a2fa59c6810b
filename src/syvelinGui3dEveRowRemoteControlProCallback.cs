/// <summary>
/// Syvelin gui 3d row remote control pro event.
/// </summary>
public delegate void syvelinGui3dEveRemoteControlRowProEvent(syvelinIGui3dEveRowRemoteControlProController sender);
