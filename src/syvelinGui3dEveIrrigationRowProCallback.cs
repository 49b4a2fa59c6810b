/// <summary>
/// Event signature for an irrigation row, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveIrrigationRowProEvent(syvelinIGui3dEveIrrigationRowProController sender);
