/// <summary>
/// Syvelin gui 3d row pro callback.
/// </summary>
public delegate void syvelinGui3dEveCustomRowProEvent(syvelinIGui3dEveCustomRowProController sender);

/// <summary>
/// Syvelin gui 3d row pro callback.
/// </summary>
public delegate void syvelinGui3dEveCustomRowTextChangeProEvent(syvelinIGui3dEveCustomRowProController sender, string value);

/// <summary>
/// Syvelin gui 3d row pro callback.
/// </summary>
public delegate void syvelinGui3dEveCustomRowFlagProEvent(syvelinIGui3dEveCustomRowProController sender, bool value);
