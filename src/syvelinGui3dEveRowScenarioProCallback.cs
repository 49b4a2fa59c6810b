/// <summary>
/// Event signature for a scenario row, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveRowScenarioProEvent(syvelinIGui3dEveRowScenarioProController sender);
