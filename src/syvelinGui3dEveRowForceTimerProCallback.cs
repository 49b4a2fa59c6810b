/// <summary>
/// Event signature for a force timer row, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveRowForceTimerProEvent(syvelinIGui3dEveRowForceTimerProController sender);
