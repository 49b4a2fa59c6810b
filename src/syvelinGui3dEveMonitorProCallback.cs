/// <summary>
/// Event signature for the monitor controller, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveMonitorProEvent(syvelinIGui3dEveMonitorProController sender);
