/// <summary>
/// Event signature for the web page controller, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveRowWebPageProEvent(syvelinIGui3dEveWebPageProController sender);
