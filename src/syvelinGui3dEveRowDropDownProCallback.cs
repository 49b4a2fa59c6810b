/// <summary>
/// Syvelin gui 3d row pro callback.
/// </summary>
public delegate void syvelinGui3dEveRowDropDownProEvent(syvelinIGui3dEveRowDropDownProController sender);
