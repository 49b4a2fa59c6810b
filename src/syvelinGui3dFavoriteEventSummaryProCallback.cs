/// <summary>
/// Syvelin gui 3d event summary pro controller event.
/// </summary>
public delegate void syvelinGui3dFavoriteEventSummaryProControllerEvent(syvelinIGui3dFavoriteEventSummaryProController sender);
