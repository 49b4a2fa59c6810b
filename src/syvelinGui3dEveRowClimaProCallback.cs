/// <summary>
/// Event signature for a clima row, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveRowClimaProEvent(syvelinIGui3dEveRowClimaProController sender);
