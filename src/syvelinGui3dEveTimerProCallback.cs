
/// <summary>
/// Syvelin gui 3d event timer pro controller event.
/// </summary>
public delegate void syvelinGui3dEveTimerProControllerEvent(syvelinIGui3dEveTimerProController sender);

/// <summary>
/// Syvelin gui 3d event summary pro controller event.
/// </summary>
public delegate void syvelinGui3dEveTimerProControllerEventChange(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEveEventSummaryProController summary);

/// <summary>
/// Syvelin gui 3d event summary pro controller event.
/// </summary>
public delegate void syvelinGui3dEveTimerProControllerEventEdit(syvelinIGui3dEveTimerProController sender, syvelinIGui3dEventProController edit, syvelinIGui3dEveEventSummaryProController summary);
