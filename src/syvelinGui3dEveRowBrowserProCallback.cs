/// <summary>
/// Event signature for a browser row, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveRowBrowserProEvent(syvelinIGui3dEveRowBrowserProController sender);
