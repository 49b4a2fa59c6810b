/// <summary>
/// Syvelin gui 3d row pro callback.
/// </summary>
public delegate void syvelinGui3dEveChronothermostatRowProEvent(syvelinIGui3dEveRowChronothermostatProController sender);
