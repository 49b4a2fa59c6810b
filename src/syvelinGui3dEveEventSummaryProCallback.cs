/// <summary>
/// Syvelin gui 3d event summary pro controller event.
/// </summary>
public delegate void syvelinGui3dEveEventSummaryProControllerEvent(syvelinIGui3dEveEventSummaryProController sender);
