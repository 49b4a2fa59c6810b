/// <summary>
/// Event signature for a time interval row, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveRowTimeIntervalProEvent(syvelinIGui3dEveRowTimeIntervalProController sender);
