/// <summary>
/// Event signature for a form row, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveRowFormProEvent(syvelinIGui3dEveRowFormProController sender);
