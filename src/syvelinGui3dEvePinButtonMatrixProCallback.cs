
/// <summary>
/// Event signature for the pin button matrix, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEvePinButtonMatrixProEvent(syvelinIGui3dEvePinButtonMatrixProController sender);
