/// <summary>
/// Syvelin gui 3d row pro callback.
/// </summary>
public delegate void syvelinGui3dEveEditUIActionProEvent(syvelinIGui3dEveEditUIProController sender);

/// <summary>
/// Syvelin gui 3d row pro callback.
/// </summary>
public delegate void syvelinGui3dEveEditUIIconProEvent(syvelinIGui3dEveEditUIProController sender, syvelin.Eden.SceneGraph.Icon newIcons, int id);

/// <summary>
/// Syvelin gui 3d row pro callback.
/// </summary>
public delegate void syvelinGui3dEveEditUITextProEvent(syvelinIGui3dEveEditUIProController sender, string text);
