/// <summary>
/// Syvelin gui 3d row pro callback.
/// </summary>
public delegate void syvelinGui3dEveIconProEvent(syvelinIGui3dEveIconProController sender);

/// <summary>
/// Also passes the edit mode that was active.
/// </summary>
public delegate void syvelinGui3dEveIconProEventOptions(syvelinIGui3dEveIconProController sender, EEditMode editMode);
