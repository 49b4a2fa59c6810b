/// <summary>
/// Event signature for a switch row, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveRowSwitchProEvent(syvelinIGui3dEveRowSwitchProController sender);
