/// <summary>
/// Event signature for the days controller, passing only the sender.
/// </summary>
public delegate void syvelinGui3dDaysProControllerEvent(syvelinIGui3dDaysProController sender);
