/// <summary>
/// Event signature for a timer editor row, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveRowTimerEditorProEvent(syvelinIGui3dEveRowTimerEditorProController sender);
