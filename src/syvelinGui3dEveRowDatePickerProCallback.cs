/// <summary>
/// Event signature for a date picker row, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveRowDatePickerProEvent(syvelinIGui3dEveRowDatePickerProController sender);
