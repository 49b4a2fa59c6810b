

/// <summary>
/// Event signature for the event list view, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveEventListViewProEvent(syvelinIGui3dEveEventListViewProController sender);
