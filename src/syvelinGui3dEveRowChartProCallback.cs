/// <summary>
/// Event signature for a chart row, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveRowChartProEvent(syvelinIGui3dEveRowChartProController sender);
