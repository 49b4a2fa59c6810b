/// <summary>
/// Event signature for the square checkbox, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveCheckBoxSquareProControllerEvent(syvelinIGui3dEveCheckBoxSquareProController sender);
