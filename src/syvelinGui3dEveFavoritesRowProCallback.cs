/// <summary>
/// Event signature for a favorites row, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveFavoritesRowProEvent(syvelinIGui3dEveFavoritesRowProController sender);
