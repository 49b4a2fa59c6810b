/// <summary>
/// Event signature for the map template, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveMapTemplateProEvent(syvelinIGui3dEveMapTemplateProController sender);
