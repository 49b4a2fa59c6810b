/// <summary>
/// Event signature for an error row, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveErrorRowProEvent(syvelinIGui3dEveErrorRowProController sender);
