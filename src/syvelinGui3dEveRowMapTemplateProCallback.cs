/// <summary>
/// Event signature for a map template row, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveRowMapTemplateProEvent(syvelinIGui3dEveRowMapTemplateProController sender);
