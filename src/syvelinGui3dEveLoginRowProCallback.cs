/// <summary>
/// Syvelin gui 3d row pro callback.
/// </summary>
public delegate void syvelinGui3dEveLoginRowProEvent(syvelinIGui3dEveLoginRowProController sender);

/// <summary>
/// Syvelin gui 3d row pro callback.
/// </summary>
public delegate void syvelinGui3dEveLoginRowFavoriteProEvent(syvelinIGui3dEveLoginRowProController sender, bool value);
