/// <summary>
/// Info color row events, one for the plain row and one for the text row.
/// </summary>
public delegate void syvelinGui3dEveRowInfoColorProEvent(syvelinIGui3dEveRowInfoColorProController sender);

public delegate void syvelinGui3dEveRowInfoColorTextProEvent(syvelinIGui3dEveRowInfoColorTextProController sender);
