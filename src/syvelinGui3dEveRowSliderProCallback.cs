/// <summary>
/// Event signature for a slider row, passing only the sender.
/// </summary>
public delegate void syvelinGui3dEveRowSliderProEvent(syvelinIGui3dEveRowSliderProController sender);
