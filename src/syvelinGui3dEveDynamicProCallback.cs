/// <summary>
/// Event signature for the dynamic controller, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveDynamicProEvent(syvelinIGui3dEveDynamicProController sender);
