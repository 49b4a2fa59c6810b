/// <summary>
/// Event signature for a lock row, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveRowLockProEvent(syvelinIGui3dEveRowLockProController sender);
