/// <summary>
/// Event signature for a pin pad row, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveRowPinPadProEvent(syvelinIGui3dEveRowPinPadProController sender);
