/// <summary>
/// Syvelin gui 3d row radius button pro controller event.
/// </summary>
public delegate void syvelinGui3dEveRowRadiusButtonProSelectionEvent(syvelinIGui3dEveRowRadiusButtonProController sender, bool value);

/// <summary>
/// Syvelin gui 3d row radius button pro controller event.
/// </summary>
public delegate void syvelinGui3dEveRowRadiusButtonProTextEvent(syvelinIGui3dEveRowRadiusButtonProController sender, string value);
