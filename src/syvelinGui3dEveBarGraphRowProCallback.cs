/// <summary>
/// Event signature for a bar graph row, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveBarGraphRowProEvent(syvelinIGui3dEveRowBarGraphProController sender);
